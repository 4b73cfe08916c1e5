using UnityEngine;

public class AuroraMoving : MonoBehaviour {
	public float AuroraImageNumber = 0;
	public Texture[] AuroraImages;
	public UITexture AuroraFrame;
    float _activeTexture = -1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The float is truncated to pick an index, so it must stay within AuroraImages. The
		// texture is only swapped when the number changes.
		if (AuroraImageNumber != _activeTexture)
		{
			_activeTexture = AuroraImageNumber;
			AuroraFrame.mainTexture = AuroraImages[(int)_activeTexture];
		}
	}
}
