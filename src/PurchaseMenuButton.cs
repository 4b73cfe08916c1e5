/*
 * Returns to the Intro scene with the menu shown directly, after a fade-out, when clicked or when
 * Escape is pressed.
 */
using UnityEngine;
using System.Collections;
using Archangel.Managers;

public class PurchaseMenuButton : MonoBehaviour
{

    bool goingAway;
    public FadeController Fading;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick();
        }
    }

    void OnClick()
	{
        AnalyticsManager.ButtonPressed("BackToMenu");
	    StartCoroutine(MoveAway());
	}

    IEnumerator MoveAway()
    {
        // Only the first trigger proceeds; later clicks or Escape presses during the fade are
        // ignored.
        if (goingAway)
        {
            yield break;
        }
        goingAway = true;
        yield return new WaitForSeconds(Fading.Fade(FadeController.FadeType.FadeOut,true));
        MenuGameControl.ShowMenuDirectly = true;
        Application.LoadLevel("Intro");
    }

}
