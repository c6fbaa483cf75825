// Stand-in for the NGUI library: the widget classes the game touches (UIRect, UIWidget and the
// UISprite and UILabel widgets). A widget keeps its colour, depth, sprite name or text; nothing is
// drawn, so these values are the whole of what a widget shows.
using UnityEngine;

/// <summary>Base of everything NGUI draws. The alpha is what TweenAlpha drives.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

/// <summary>A drawable element: colour (alpha is its a component) and draw order.</summary>
public class UIWidget : UIRect
{
	[HideInInspector][SerializeField] protected Color mColor = new Color(1f, 1f, 1f, 1f);
	[HideInInspector][SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}

/// <summary>A widget showing one sprite of an atlas, named by spriteName.</summary>
public class UISprite : UIWidget
{
	[HideInInspector][SerializeField] string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

/// <summary>A widget showing a text.</summary>
public class UILabel : UIWidget
{
	[HideInInspector][SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}
