// Stand-in for the NGUI library: TweenColor, which blends the colour of the widget on its object
// from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = new Color(1f, 1f, 1f, 1f);
	public Color to = new Color(1f, 1f, 1f, 1f);

	Color mValue = new Color(1f, 1f, 1f, 1f);

	/// <summary>The current colour: the widget's, when the object has one.</summary>
	public Color value
	{
		get
		{
			UIWidget w = Widget();
			return w != null ? w.color : mValue;
		}
		set
		{
			mValue = value;
			UIWidget w = Widget();
			if (w != null) w.color = value;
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
		value = new Color(
			from.r + (to.r - from.r) * factor,
			from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor,
			from.a + (to.a - from.a) * factor);
	}
}
