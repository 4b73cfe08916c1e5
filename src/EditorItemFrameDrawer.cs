/*
 * Draws two blue wire cubes, slightly larger and slightly smaller than the object's world scale,
 * and uses the gizmo pass to watch its local transform. The first pass only records position and
 * scale. Later passes snap a moved position to whole units and report it through PositionChanged,
 * and report scale changes through ScaleChanged. SetPosition and SetScale update the recorded
 * values too, so changes made through them raise no event.
 */
using UnityEngine;
using System;

public class EditorItemFrameDrawer : MonoBehaviour {
	public Action<Vector3> PositionChanged;
	public Action<Vector3> ScaleChanged;
	bool bInit = false;
	public float Offset = 0.05f;
	Vector3 _Pos = Vector3.zero;
    Vector3 _Scale = Vector3.zero;

    void OnDrawGizmos()
    {
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, transform.lossyScale * (1 + Offset));
		Gizmos.DrawWireCube (transform.position, transform.lossyScale * (1 - Offset));

		if (bInit)
		{
			//---Position Check
			if (_Pos != transform.localPosition)
			{
				// A local position of (1.4, 2.6, -0.7) is stored as (1, 3, -1). Writing it back
				// means the next pass sees no difference and does not report it again.
				_Pos = new Vector3(Mathf.RoundToInt(transform.localPosition.x), 
				              Mathf.RoundToInt(transform.localPosition.y), 
				              Mathf.RoundToInt(transform.localPosition.z));

				transform.localPosition = _Pos;
				if (PositionChanged != null)
				{
					PositionChanged(_Pos);
				}
			}

			//---Scale check
			if (_Scale != transform.localScale)
			{
				_Scale = transform.localScale;
				if (ScaleChanged != null)
				{
					ScaleChanged(_Scale);
				}
			}
		}
		else
		{
			bInit = true;
			_Pos = transform.localPosition;
			_Scale = transform.localScale;
		}
    }

	public void SetPosition(Vector3 NewPos)
	{
		_Pos = NewPos;
		transform.localPosition = NewPos;
	}

	public void SetScale(Vector3 NewScale)
	{
		_Scale = NewScale;
		transform.localScale = NewScale;
	}
}
