/*
 * Clears the UITexture's texture and material on Awake. Ticking bClick in the inspector clears it
 * again on the next gizmo pass and resets the tick.
 */
using UnityEngine;

public class InitMainView : MonoBehaviour {
	public bool bClick = false;
	void Awake()
	{
		Clear();
	}

	void Clear()
	{
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.mainTexture = null;
			texture.material = null;
		}
	}
	// Use this for initialization
	void Start () {
	}

	void OnDrawGizmos()
	{
		if (bClick)
		{
			bClick = false;
			Clear();
		}
	}
}
