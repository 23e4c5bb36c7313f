// Stand-in for the NGUI widget plug-in: the widgets' state that the game's scripts set and read,
// and the position tween that the stage picker plays. Nothing is drawn.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
	/// <summary>The camera of the first UICamera.</summary>
	public static Camera mainCamera {
		get {
			UICamera first = FindObjectOfType<UICamera> ();
			return first == null ? null : first.GetComponent<Camera> ();
		}
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = new Color (1f, 1f, 1f, 1f);
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
}

public class UISpriteAnimation : MonoBehaviour
{
}

public class TweenAlpha : MonoBehaviour
{
}

/// <summary>While enabled, moves localPosition from 'from' to 'to' over duration, then disables itself.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	float factor;

	void Update ()
	{
		factor += Time.deltaTime / duration;
		transform.localPosition = Vector3.Lerp (from, to, factor);
		if (factor >= 1f) {
			factor = 0f;
			enabled = false;
		}
	}
}
