// Stand-in for the Adfurikun ad SDK (AdfurikunUtility, the component that shows its interstitial
// ads). No ad is shown: each call prints one line and is kept, so a run or a test can see what the
// game asked for.
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	/// <summary>The live utility, set when it wakes; it outlives scene loads, as the banner it serves does.</summary>
	public static AdfurikunUtility instance;

	/// <summary>One showIntersAd call.</summary>
	public class IntersAdRequest
	{
		public string objectName;
		public int adIndex;
	}

	static readonly List<IntersAdRequest> intersAdRequests = new List<IntersAdRequest>();

	public static IList<IntersAdRequest> IntersAdRequests { get { return intersAdRequests; } }

	/// <summary>Forgets the recorded calls (for tests).</summary>
	public static void ClearRecords()
	{
		intersAdRequests.Clear();
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>Shows interstitial number adIndex; callbacks would go to obj.</summary>
	public void showIntersAd(GameObject obj, int adIndex)
	{
		IntersAdRequest r = new IntersAdRequest();
		r.objectName = obj != null ? obj.name : null;
		r.adIndex = adIndex;
		intersAdRequests.Add(r);
		Engine.Print("[Adfurikun] showIntersAd index=" + adIndex + " object=" + r.objectName);
	}
}
