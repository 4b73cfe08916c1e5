using UnityEngine;

/// <summary>
/// Fades a black material in or out by reading alpha from an AnimationCurve each frame. Fade sets
/// local z to -100, picks the curve, records the start time and returns the time of the curve's
/// last key as the duration. Once that time has passed, Update stops fading and, unless Stay was
/// requested, sets local z to 100.
/// </summary>
public class FadeController : MonoBehaviour {

	public enum FadeType{
		FadeIn, FadeOut
	}
	const int MovePos = 100;
	public AnimationCurve FadeIn;
	public AnimationCurve FadeOut;
	AnimationCurve FadeCurve;

	float StartTime = 0;
	bool Fading = false;
	bool StayFadeState = false;
	public bool isFading {get { return Fading;}}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Fading)
		{
			float DeltaTime = Time.time - StartTime;
			// sharedMaterial is changed, so every renderer using this material fades along with
			// it.
			renderer.sharedMaterial.color = new Color(0,0,0, FadeCurve.Evaluate(DeltaTime));

			if (FadeCurve.keys[FadeCurve.keys.Length -1].time <= DeltaTime)
			{
				Fading = false;
				if (!StayFadeState)
				{
					transform.localPosition = Vector3.forward * MovePos;
				}
			}
		}
	}

	//Return opration time
	public float Fade(FadeType type, bool Stay = false)
	{
		float MaxTime = 0;
		StayFadeState = Stay;

		switch (type) {
		case FadeType.FadeIn:
			transform.localPosition = Vector3.back * MovePos;
			FadeCurve = FadeIn;
			StartTime = Time.time;
			Fading = true;
			MaxTime = FadeCurve.keys[FadeCurve.keys.Length -1].time;
			break;

		case FadeType.FadeOut:
			transform.localPosition = Vector3.back * MovePos;
			FadeCurve = FadeOut;
			StartTime = Time.time;
			Fading = true;
			MaxTime = FadeCurve.keys[FadeCurve.keys.Length -1].time;
			break;
		}
		return MaxTime;
	}
}
