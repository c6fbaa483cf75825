// Stand-in for the i-mobile ad SDK's Unity plugin (IMobileSdkAdsUnityPlugin, IMobileIconParams).
// No ad is shown: each call prints one line and is kept (registered spots, ad views and their
// visibility, full-screen shows), so a run or a test can see what the game asked for. The enum
// members are spelled exactly as the game spells them, both spellings where two files differ.
using System.Collections.Generic;

public class IMobileIconParams
{
	// The SDK's defaults: -1 lets the SDK choose.
	public int iconNumber = -1;
	public int iconSize = -1;
	public bool iconTitleEnable = true;

	public IMobileIconParams Copy()
	{
		return (IMobileIconParams)MemberwiseClone();
	}

	public override string ToString()
	{
		return "icons=" + iconNumber + " size=" + iconSize + " title=" + iconTitleEnable;
	}
}

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Native, BigRectangle, Inline }
	public enum AdAlignPosition { CENTER }
	public enum AdValignPosition { TOP, MIDDLE, BOTTOM }

	/// <summary>A registered spot.</summary>
	public class Spot
	{
		public string publisherId;
		public string mediaId;
		public string spotId;
		public bool fullScreen;       // registered with registerFullScreen, else registerInline
		public bool started;          // start(spot) was called
		public int fullScreenShows;   // show(spot) calls
	}

	/// <summary>An ad view made by a show call that returns an id.</summary>
	public class AdView
	{
		public int id;
		public string spotId;
		public AdType type;
		public bool aligned;          // placed by align/valign; else by left/top
		public AdAlignPosition align;
		public AdValignPosition valign;
		public int left;
		public int top;
		public IMobileIconParams iconParams;  // a copy, null when none was given
		public bool visible = true;
	}

	static readonly Dictionary<string, Spot> spots = new Dictionary<string, Spot>();
	static readonly Dictionary<int, AdView> views = new Dictionary<int, AdView>();
	static int lastViewId = 0;

	/// <summary>Screen density used by getDensitySizePub (pixels per density-independent unit).</summary>
	public static float density = 1f;

	public static IDictionary<string, Spot> Spots { get { return spots; } }
	public static IDictionary<int, AdView> Views { get { return views; } }

	/// <summary>Forgets every spot and view (for tests); ids start again at 1.</summary>
	public static void ClearRecords()
	{
		spots.Clear();
		views.Clear();
		lastViewId = 0;
	}

	/// <summary>Pixels to density-independent units.</summary>
	public static int getDensitySizePub(int px)
	{
		float d = density > 0f ? density : 1f;
		int result = (int)(px / d);
		UnityEngine.Engine.Print("[i-mobile] getDensitySizePub " + px + " -> " + result);
		return result;
	}

	public static void registerInline(string publisherId, string mediaId, string spotId)
	{
		Register(publisherId, mediaId, spotId, false);
		UnityEngine.Engine.Print("[i-mobile] registerInline publisher=" + publisherId + " media=" + mediaId + " spot=" + spotId);
	}

	public static void registerFullScreen(string publisherId, string mediaId, string spotId)
	{
		Register(publisherId, mediaId, spotId, true);
		UnityEngine.Engine.Print("[i-mobile] registerFullScreen publisher=" + publisherId + " media=" + mediaId + " spot=" + spotId);
	}

	static void Register(string publisherId, string mediaId, string spotId, bool fullScreen)
	{
		Spot s = new Spot();
		s.publisherId = publisherId;
		s.mediaId = mediaId;
		s.spotId = spotId;
		s.fullScreen = fullScreen;
		spots[spotId ?? ""] = s;
	}

	public static void start(string spotId)
	{
		Spot s = Find(spotId);
		if (s != null) s.started = true;
		UnityEngine.Engine.Print("[i-mobile] start spot=" + spotId + Note(s));
	}

	/// <summary>Shows a full-screen ad of the spot.</summary>
	public static void show(string spotId)
	{
		Spot s = Find(spotId);
		if (s != null) s.fullScreenShows++;
		UnityEngine.Engine.Print("[i-mobile] show full-screen spot=" + spotId + Note(s));
	}

	public static int show(string spotId, AdType type, int left, int top)
	{
		return show(spotId, type, left, top, null);
	}

	public static int show(string spotId, AdType type, int left, int top, IMobileIconParams iconParams)
	{
		AdView v = NewView(spotId, type, iconParams);
		v.left = left;
		v.top = top;
		UnityEngine.Engine.Print("[i-mobile] show spot=" + spotId + " type=" + type + " left=" + left + " top=" + top
			+ (iconParams != null ? " " + iconParams : "") + " -> view " + v.id + Note(Find(spotId)));
		return v.id;
	}

	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign)
	{
		return show(spotId, type, align, valign, null);
	}

	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, IMobileIconParams iconParams)
	{
		AdView v = NewView(spotId, type, iconParams);
		v.aligned = true;
		v.align = align;
		v.valign = valign;
		UnityEngine.Engine.Print("[i-mobile] show spot=" + spotId + " type=" + type + " align=" + align + " valign=" + valign
			+ (iconParams != null ? " " + iconParams : "") + " -> view " + v.id + Note(Find(spotId)));
		return v.id;
	}

	static AdView NewView(string spotId, AdType type, IMobileIconParams iconParams)
	{
		AdView v = new AdView();
		v.id = ++lastViewId;
		v.spotId = spotId;
		v.type = type;
		v.iconParams = iconParams != null ? iconParams.Copy() : null;
		views[v.id] = v;
		return v;
	}

	public static void setVisibility(int adViewId, bool visible)
	{
		AdView v;
		if (views.TryGetValue(adViewId, out v))
		{
			v.visible = visible;
			UnityEngine.Engine.Print("[i-mobile] setVisibility view=" + adViewId + " " + (visible ? "shown" : "hidden"));
		}
		else
		{
			UnityEngine.Engine.Print("[i-mobile] setVisibility view=" + adViewId + " " + (visible ? "shown" : "hidden") + " (no such view)");
		}
	}

	static Spot Find(string spotId)
	{
		Spot s;
		return spots.TryGetValue(spotId ?? "", out s) ? s : null;
	}

	static string Note(Spot s)
	{
		return s == null ? " (spot not registered)" : "";
	}
}
