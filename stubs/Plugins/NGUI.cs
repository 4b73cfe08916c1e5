// Stand-in for the NGUI plug-in's widgets that the game's scripts use. NGUI's input (a click on an
// object whose collider is enabled sends it OnPress(true), OnPress(false) and OnClick) is the host's part.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public Material material;
	public Color color = new Color(1f, 1f, 1f);
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

/// <summary>Lays the active children out in one row, in name order.</summary>
public class UIGrid : MonoBehaviour
{
	const float CellWidth = 200f;
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		var children = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in transform) if (child.gameObject.activeSelf) children.Add(child);
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(i * CellWidth, 0f, 0f);
	}
}

/// <summary>A scrolled panel; ResetPosition scrolls it back to where it began.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	Vector3 start;

	void Awake() { start = transform.localPosition; }

	public void ResetPosition() { transform.localPosition = start; }
}

public class UISpriteAnimation : MonoBehaviour
{
}

/// <summary>On the matching event, sends functionName to target (its own object when null).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
		{
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
