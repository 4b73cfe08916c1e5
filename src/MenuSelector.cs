/*
 * Slides the panel between the main menu and the credits along the CreditsPanelMovement curve, and
 * tracks whether the aurora animation has played. ShowMenu ignores requests while a slide is
 * running. Credits moves by the curve's offset and Main by its negative. Update drives the slide
 * from the recorded start time and notes when the aurora animation is seen playing, so
 * ResetAuroraPosition can later rewind it.
 */
using UnityEngine;

public class MenuSelector : MonoBehaviour {
	public AnimationCurve CreditsPanelMovement;
    public Animation AuroraMovement;

	bool bMoving = false;
	float StartTime = 0;
	float InitXPos = 0;
    bool AuroraMovementPlayed;

	int nDirectionForward = 1;
	public enum MenuTypes
	{
		Main,
		Credits,
		Buy
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (bMoving)
		{
			float DeltaTime = Time.time - StartTime;
            // The curve gives an offset from the starting x, and nDirectionForward picks the
            // direction.
            float MovementStep = CreditsPanelMovement.Evaluate(DeltaTime) * nDirectionForward;
            // With localScale 1 and a start x of 0, a curve value of 5 puts the panel at x 5 for
            // Credits and at x -5 for Main.
            transform.localPosition = Vector3.Scale(new Vector3(InitXPos + MovementStep, transform.localPosition.y, 
			                                      transform.localPosition.z), transform.localScale);
			// The slide ends once the time of the curve's last key has passed.
			if (CreditsPanelMovement.keys[CreditsPanelMovement.length-1].time <= DeltaTime)
			{
				bMoving = false;
			}
		}

		if (!AuroraMovementPlayed && AuroraMovement.isPlaying)
		{
			AuroraMovementPlayed = true;
		}
	}

	public void ShowMenu(MenuTypes SelectedMenu)
	{
		if (!bMoving)
		{
	        switch (SelectedMenu)
	        {
	            case MenuTypes.Credits:
	                	ResetAuroraPosition();
	                    nDirectionForward = 1;
	                    StartMovement();
	                break;
	            case MenuTypes.Main:
	                    nDirectionForward = -1;
	                    StartMovement();
	                break;
	        }
		}
	}

	void StartMovement()
	{
        bMoving = true;
        StartTime = Time.time;
		InitXPos = transform.localPosition.x * transform.localScale.x;
	}

	void PlayAuroraMovement()
	{
        Archangel.Managers.AnalyticsManager.ButtonPressed("PlayAuroraMovement");
		if (!AuroraMovementPlayed && !AuroraMovement.isPlaying)
		{
			AuroraMovement.Rewind();
			AuroraMovement.Play();
		}
	}

	public void ResetAuroraPosition()
	{
        // This runs only after the aurora animation was seen playing and has since stopped.
        // Sampling the clip at normalized time 0 with full weight poses the object at the first
        // frame. The state is then disabled so the clip does not keep playing.
        if (AuroraMovementPlayed && !AuroraMovement.isPlaying)
        {
            AuroraMovementPlayed = false;
            AnimationState animationState = AuroraMovement[AuroraMovement.clip.name];
            animationState.enabled = true;
            animationState.weight = 1.0f;
            animationState.normalizedTime = 0.0f;
            AuroraMovement.Sample();
            animationState.enabled = false;
        }
	}
}
