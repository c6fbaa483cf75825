// Stand-in for the AdLantis ad SDK (AdLantis.AdSdk.AdlantisInterstitialNative, its interstitial
// ad). No ad is shown: each call prints one line and is kept, so a run or a test can see what the
// game asked for.

namespace AdLantis.AdSdk
{
	public class AdlantisInterstitialNative
	{
		static AdlantisInterstitialNative instance;

		/// <summary>The one interstitial; made on first use.</summary>
		public static AdlantisInterstitialNative Instance
		{
			get
			{
				if (instance == null) instance = new AdlantisInterstitialNative();
				return instance;
			}
		}

		/// <summary>Set by initWithPublisherId; null before it.</summary>
		public string publisherId { get; private set; }
		/// <summary>The object the native side would send its callbacks to.</summary>
		public string gameObjectName { get; private set; }
		/// <summary>Show() calls.</summary>
		public int showCount { get; private set; }

		public static void initWithPublisherId(string publisherId, string gameObjectName)
		{
			Instance.publisherId = publisherId;
			Instance.gameObjectName = gameObjectName;
			UnityEngine.Engine.Print("[AdLantis] initWithPublisherId id=" + publisherId + " object=" + gameObjectName);
		}

		public void Show()
		{
			showCount++;
			UnityEngine.Engine.Print("[AdLantis] Show interstitial id=" + publisherId
				+ (publisherId == null ? " (not initialised)" : ""));
		}

		/// <summary>Forgets the interstitial (for tests).</summary>
		public static void ClearRecords()
		{
			instance = null;
		}
	}
}
