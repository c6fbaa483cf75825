using UnityEngine;

public class ImBanner : MonoBehaviour
{
	[SerializeField]
	private string strAndroidMediaID;

	[SerializeField]
	private string strAndroidSpotID;

	[SerializeField]
	private string striOSMediaID;

	[SerializeField]
	private string striOSSpotID;

	[SerializeField]
	private string strPublisheId = "YOUR_PUBLISHER_ID";

	private int iBannerIssueId;
	private string strMediaID;
	private string strSpotID;
	
	void Awake() 
	{
		DontDestroyOnLoad(gameObject);
#if UNITY_IPHONE
		strMediaID = striOSMediaID;
		strSpotID = striOSSpotID;
#else
		strMediaID = strAndroidMediaID;
		strSpotID = strAndroidSpotID;
#endif
		setBannerData();
		setBannerShowActive(true);
	}

	void setBannerData()
	{
		// Registering needs all three IDs; with any empty, no banner is shown and the issue ID
		// stays 0.
		if (strPublisheId.Length > 0 && strMediaID.Length > 0 && strSpotID.Length > 0)
		{
			IMobileSdkAdsUnityPlugin.registerInline(strPublisheId, strMediaID, strSpotID);

            IMobileSdkAdsUnityPlugin.start(strSpotID);

			iBannerIssueId = IMobileSdkAdsUnityPlugin.show(
				strSpotID,
				IMobileSdkAdsUnityPlugin.AdType.Inline,
				IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
				IMobileSdkAdsUnityPlugin.AdValignPosition.TOP
				);
        }
	}

	public void setBannerShowActive(bool bActive)
	{
        // An issue ID of 0 means no banner was created, so visibility calls are skipped.
        if (iBannerIssueId != 0)
        {
            IMobileSdkAdsUnityPlugin.setVisibility(iBannerIssueId, bActive);
        }
	}
}
