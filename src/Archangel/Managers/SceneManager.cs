/*
 * Declares SceneManager with only an empty constructor and no state.
 */
using UnityEngine;

namespace Archangel.Managers
{
    public class SceneManager
    {


        public SceneManager()
        {
           
        }
    }
}
