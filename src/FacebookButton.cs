/*
 * Logs each click, then opens the URL set on this component.
 */
using UnityEngine;

public class FacebookButton : MonoBehaviour
{
    public string URL;

    void OnClick()
    {
        Debug.Log("Facebook Clicked");
        // URL is passed as stored, with no check for null or empty.
        Application.OpenURL(URL);
    }
}
