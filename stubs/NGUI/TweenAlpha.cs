// Stand-in for the NGUI library: TweenAlpha, which fades the alpha of the widget on its object
// from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	/// <summary>The current alpha: the widget's, when the object has one.</summary>
	public float value
	{
		get
		{
			UIWidget w = Widget();
			return w != null ? w.alpha : mValue;
		}
		set
		{
			mValue = value;
			UIWidget w = Widget();
			if (w != null) w.alpha = value;
		}
	}

	// The widget already on the object. GetComponents, unlike GetComponent, never makes one on a
	// blank placeholder, so a tween does not leave a stray widget beside the sprite the game asks for.
	UIWidget Widget()
	{
		UIWidget[] ws = gameObject.GetComponents<UIWidget>();
		return ws.Length > 0 ? ws[0] : null;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}
}
