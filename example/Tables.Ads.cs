// The ads: the AdsManager's inspector values (stand-in spot and media ids, so the ad code runs
// through the SDK stand-ins; the banner weights) and the prefabs it holds: the three rotating
// banners and the rectangle with its close button.
using UnityEngine;
using static Example.Host;
using Target = MyLibrary.MyDataType.EnumBtnTarget;

namespace Example
{
	public static partial class Tables
	{
		static partial void AddAds()
		{
			AdsManagerValues = ads =>
			{
				ads.Android_imobile_mediaID = "media-0001";
				ads.Android_icon_imobile_spotID = "spot-icon";
				ads.Android_FullScreen_imobile_spotID = "spot-fullscreen";
				ads.Android_Wall_imobile_spotID = "spot-wall";
				ads.Android_Rectangle_imobile_spotID = "spot-rectangle";
				ads.Android_AdlantisInterstitial_ID = "adlantis-0001";
				ads.goAdfurikun = Prefab("Ads/AdfurikunBanner");
				ads.goNendBanner = Prefab("Ads/NendBanner");
				ads.goImBanner = Prefab("Ads/ImBanner");
				ads.Ads_MediumRectangleObj = Prefab("Ads/MediumRectangle");
				ads.iBannerAdfuri = 2;
				ads.iBannerIm = 1;
				ads.iBannerNend = 1;
			};

			Prefabs["Ads/AdfurikunBanner"] = () =>
			{
				GameObject go = Blank("AdfurikunBanner");
				go.AddComponent<AdfurikunUtility>();
				return go;
			};
			Prefabs["Ads/NendBanner"] = () => Blank("NendBanner");
			Prefabs["Ads/ImBanner"] = () =>
			{
				GameObject go = Blank("ImBanner");
				ImBanner banner = go.AddComponent<ImBanner>();
				Set(banner, "strAndroidMediaID", "media-0001");
				Set(banner, "strAndroidSpotID", "spot-banner");
				return go;
			};
			// The rectangle's frame under the main camera; its close button calls Ads_MediumRectangleClose.
			Prefabs["Ads/MediumRectangle"] = () =>
			{
				GameObject go = Blank("MediumRectangle");
				go.AddComponent<Ads_MediumRectangle>();
				Button("CloseBtn", go, Target.Parrent, "Ads_MediumRectangleClose");
				return go;
			};
		}
	}
}
