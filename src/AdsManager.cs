/*
 * Keeps one persistent ad controller alive across scenes and drives every ad placement from it. On
 * the first Awake it picks and stages banner networks, measures screen density, then registers the
 * i-mobile icon, full-screen, wall and rectangle spots with the platform's IDs and initialises
 * AdLantis with its Android ID, each when its ID is non-empty; later copies destroy themselves.
 * setAdsBanner hands its banner choice to the scAdsBannerDispersion coroutine through the
 * strAdBannerDebug string. Icon and rectangle show calls return IDs that are kept in lists so
 * visibility can be toggled later, and IntersAdsViewFlg links Update, setIntersAd and the delayed
 * full-screen coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AdsManager : MonoBehaviour {
	// AndroidManifest.xmlからパブリッシャーをコードに移した =====
    private int iImobileIconIDGame;
    public GameObject Ads_MediumRectangleObj;
    /// <summary>
    /// The single prefab instance created under the main camera while the rectangle is enabled;
    /// null means none exists.
    /// </summary>
    private GameObject Ads_MediumRectangleObjTemp;

	private Camera MainCamera;

	public string imobile_publishe = "YOUR_IMOBILE_PUBLISHER_ID";

	// Android用
    public string Android_imobile_mediaID;
    public string Android_icon_imobile_spotID;
    public string Android_FullScreen_imobile_spotID;
    public string Android_Wall_imobile_spotID;
    public string Android_Rectangle_imobile_spotID;
    public string Android_AdlantisInterstitial_ID;

	// iOS用
	public string iOS_imobile_mediaID;
    public string iOS_icon_imobile_spotID;
    public string iOS_FullScreen_imobile_spotID;
    public string iOS_Wall_imobile_spotID;
    public string iOS_Rectangle_imobile_spotID;
    // ========================================================

    // バナー広告ローテ用
    public GameObject goAdfurikun;
    public GameObject goNendBanner;
	public GameObject goImBanner;
    /// <summary>
    /// Banner weights for the Japanese-language draw in setAdsBanner; each weight's share of their
    /// sum sets that network's chance.
    /// </summary>
    public int iBannerAdfuri;
    public int iBannerNend;
    public int iBannerIm;
    /// <summary>
    /// Holds the chosen network name and is the switch key read by scAdsBannerDispersion, so the
    /// strings assigned in setAdsBanner must match its case labels exactly.
    /// </summary>
    [HideInInspector]
    public string strAdBannerDebug;

    /// <summary>
    /// Awake fills these with the plugin's density-size width and height and the screen pixels per
    /// density unit derived from them. The icon and rectangle helpers multiply by them, so they
    /// must be set before those helpers run.
    /// </summary>
    private int iWDensity;
    private int iHDensity;
    private float WidthDPI;
    private float HeightDPI;

	// singleton
	private static AdsManager myInstance;
	private Camera myMainCamera;
	/// <summary>
	/// Finds the camera tagged MainCamera on first use and caches it; the rectangle prefab is
	/// parented to its transform.
	/// </summary>
	private Camera M_Camera {
        get {
            if(myMainCamera == null) {
                myMainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
            }
			return myMainCamera;
        }
        set{
			myMainCamera = value;
        }
	}
	/// <summary>
	/// Returns the instance registered in Awake, or searches the scene when none is registered yet,
	/// so it is null while no AdsManager exists.
	/// </summary>
	public static AdsManager Instance {
		get {
			if (myInstance == null) {
				myInstance = FindObjectOfType(typeof(AdsManager)) as AdsManager;
			}
			return myInstance;
		}
	}
	// ========================================

    private bool IntersAdsViewFlg;
    /// <summary>
    /// Holds the IDs returned by the show calls. Awake adds only index 0, and the VIewSetting
    /// methods look entries up by index.
    /// </summary>
    private List<int> mImobileIconID = new List<int>();
    private List<int> mImobileRectangleID = new List<int>();

	// ========== バナー広告管理 ==============
	private GameObject _ObjectInstanceRectangle(GameObject goInstObj, Transform ParentTransform) {
		// RectangleのPrefabを載せる
        GameObject goRectangle = Instantiate(goInstObj) as GameObject;
		// Scale and position are reset after reparenting so the prefab sits at the parent's origin
		// at unit scale, whatever its transform was.
		goRectangle.transform.parent = ParentTransform;
		goRectangle.transform.localScale = Vector3.one;
		goRectangle.transform.localPosition = Vector3.zero;
		return goRectangle;
	}

	/// <summary>
	/// On a Japanese-language device, draws an integer from 1 to the weight sum and maps it onto
	/// consecutive ranges. For example, weights Adfurikun 2, i-mobile 1 and nend 1 give a sum of 4:
	/// 1–2 pick Adfurikun, 3 picks i-mobile and 4 picks nend. Any other language sets "Kaigai".
	/// When the sum is zero or less, strAdBannerDebug keeps its previous value. Every path starts
	/// the coroutine by name, so renaming scAdsBannerDispersion breaks this without a compile
	/// error.
	/// </summary>
	public void setAdsBanner() {
		// 日本かどうかで、海外用バナーの配置に変わる処理 =================
		if (Application.systemLanguage == SystemLanguage.Japanese) {
            // このゲームの、アドファリ、i-mobile、nendの広告合計値
            int iTotalPower = iBannerAdfuri + iBannerIm + iBannerNend;
            if(iTotalPower <= 0) {
                // コルーチンにディスパージョン判断をまかせる
                StartCoroutine("scAdsBannerDispersion");
            }else {
                // Random.Range with int arguments excludes the upper bound, hence the +1.
                int iResultNum = UnityEngine.Random.Range(1, iTotalPower + 1);
                // ローテ決定
                if (iResultNum <= iBannerAdfuri) {
                    strAdBannerDebug = "Adfurikun";
                }else if (iResultNum <= iBannerAdfuri + iBannerIm) {
                    strAdBannerDebug = "i-mobile";
                }else if (iResultNum <= iBannerAdfuri + iBannerIm + iBannerNend) {
                    strAdBannerDebug = "nend";
                }
                // コルーチンにディスパージョン判断をまかせる
                StartCoroutine("scAdsBannerDispersion");
            }
		} else {
			// 海外の場合
            strAdBannerDebug = "Kaigai";
			// コルーチンにディスパージョン判断をまかせる
            StartCoroutine("scAdsBannerDispersion");
        }
		// 日本かどうかで、海外用バナーの配置に変わる処理 =================
	}

    /// <summary>
    /// Instantiates all three banner prefabs ten seconds apart, creating the chosen network's
    /// prefab last. Any other key, including "Kaigai", creates only the Adfurikun prefab after a
    /// zero-second wait. Each run creates new instances, so calling setAdsBanner again adds more
    /// banners.
    /// </summary>
    private IEnumerator scAdsBannerDispersion() {
        switch (strAdBannerDebug)
        {
            case "Adfurikun":
                // Nendhryじゃ。。
                Instantiate(goNendBanner);
                yield return new WaitForSeconds(10);
                // iMobileじゃ。。
                Instantiate(goImBanner);
                yield return new WaitForSeconds(10);
                // Adfurikunじゃ。。
                Instantiate(goAdfurikun);
                break;

            case "i-mobile":
                // Adfurikunじゃ。。
                Instantiate(goAdfurikun);
                yield return new WaitForSeconds(10);
                // nendじゃ。。
                Instantiate(goNendBanner);
                yield return new WaitForSeconds(10);
                // iMobileじゃ。。
                Instantiate(goImBanner);
                break;

            case "nend":
                // Adfurikunじゃ。。
                Instantiate(goAdfurikun);
                yield return new WaitForSeconds(10);
                // iMobileじゃ。。
                Instantiate(goImBanner);
                yield return new WaitForSeconds(10);
                // nendじゃ。。
                Instantiate(goNendBanner);
                break;

            default:
                yield return new WaitForSeconds(0);
                Instantiate(goAdfurikun);
                break;
        }
    }
    // ==========================================

	void Awake () {
		// singleton
		if (myInstance == null){
			// Only the first instance survives scene loads and runs the ad setup below; any later
			// AdsManager is destroyed, so its inspector values are never used.
			myInstance = this;
            DontDestroyOnLoad (gameObject);

			// =======  広告ローテ ====================
			setAdsBanner();
			// ====================================== 

            // ====== i-mobile ==============================
            // dpiサイズを取得※端末や使う位置によって変わる(ドキュメントより)
            this.iWDensity = IMobileSdkAdsUnityPlugin.getDensitySizePub(Screen.width);
            this.iHDensity = IMobileSdkAdsUnityPlugin.getDensitySizePub(Screen.height);
            this.WidthDPI = (float)Screen.width / (float)iWDensity;
            this.HeightDPI = (float)Screen.height / (float)iHDensity;

#if UNITY_IPHONE
			string publisherID = this.iOS_imobile_mediaID;
			string iconSpotID = this.iOS_icon_imobile_spotID;
			string fullscreenSpotID = this.iOS_FullScreen_imobile_spotID;
            string wallSpotID = this.iOS_Wall_imobile_spotID;
            string rectangleSpotID = this.iOS_Rectangle_imobile_spotID;
#else
			string publisherID = this.Android_imobile_mediaID;
			string iconSpotID = this.Android_icon_imobile_spotID;
			string fullscreenSpotID = this.Android_FullScreen_imobile_spotID;
            string wallSpotID = this.Android_Wall_imobile_spotID;
            string rectangleSpotID = this.Android_Rectangle_imobile_spotID;
#endif

            // アイコン獲得
            if (iconSpotID.Length > 0) {
                // アドアイコン
                mImobileIconID.Add(AwakeImobileIcon(imobile_publishe, publisherID, iconSpotID, 0, 0, 5));// 1
                // ゲーム画面用アドアイコン
                iImobileIconIDGame = AwakeImobileIconGameScene(imobile_publishe, publisherID, iconSpotID);
            }
            // フルスクリーン獲得
            if (fullscreenSpotID.Length > 0) {
                // アドフルスクリーン
                IMobileSdkAdsUnityPlugin.registerFullScreen(imobile_publishe, publisherID, fullscreenSpotID);
                // The full-screen and wall spots are both registered as full-screen spots and
                // started here; later they are shown only through show(spotID).
                IMobileSdkAdsUnityPlugin.start(fullscreenSpotID);
            }
            if (wallSpotID.Length > 0) {
                // アドウォール
                IMobileSdkAdsUnityPlugin.registerFullScreen(imobile_publishe, publisherID, wallSpotID);
                IMobileSdkAdsUnityPlugin.start(wallSpotID);
            }

            // レクタングル
            if (rectangleSpotID.Length > 0)
            {
                // Position (0,0) makes AwakeImobileRectangle centre the ad. The next call hides it
                // at once, so it stays invisible until ImobileRectangleVIewSetting(true) runs.
                mImobileRectangleID.Add(AwakeImobileRectangle(imobile_publishe, publisherID, rectangleSpotID, 0, 0));// 1
                ImobileRectangleVIewSetting (false);
            }

            // Adlantis初期化
            if(this.Android_AdlantisInterstitial_ID.Length > 0) {
                // AdlantisFullScreenVIew checks the same non-empty ID before calling Show, so Show
                // runs only after this initialisation.
                AdLantis.AdSdk.AdlantisInterstitialNative.initWithPublisherId(this.Android_AdlantisInterstitial_ID, "AdlantisInterstitial");
            }
            // ================================================
		}else {
			Destroy(gameObject);
		}
	}

	// ========== i-mobile =============================
    private int AwakeImobileIcon(string publisherId, string mediaid, string spotid, int left, int top, int iconNumber) {
        // left and top are density units scaled to pixels. Both zero selects centred-bottom
        // alignment instead, so an explicit (0,0) position cannot be requested. The show call's ID
        // is returned.
        int result = 0;
        // 表示位置（広告一辺が44dp表示のため、getDensitySizePubメソッド取得）
        int p_left = (int)(left * this.WidthDPI);
        int p_top = (int)(top * this.HeightDPI);
        
        
        // スポット登録
        IMobileSdkAdsUnityPlugin.registerInline(publisherId, mediaid, spotid);
        // バックグランドでの配信を開始
        IMobileSdkAdsUnityPlugin.start(spotid);
            
        IMobileIconParams iconParams = new IMobileIconParams();
        // タイトル指定
        iconParams.iconNumber = iconNumber;
        // タイトル表示
        iconParams.iconTitleEnable = false;
        if(left != 0 || top != 0)
            result = IMobileSdkAdsUnityPlugin.show(spotid, IMobileSdkAdsUnityPlugin.AdType.Native, p_left, p_top, iconParams);
        else
            result = IMobileSdkAdsUnityPlugin.show(spotid, IMobileSdkAdsUnityPlugin.AdType.Native,
                                                    IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
                                                    IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM, iconParams);

        iconParams = null;

        return result;
    }
    /// <summary>
    /// Shows one 47-unit icon near the top right. p_left is the density width minus the icon size
    /// and three times the truncated WidthDPI. For example, density width 360 with WidthDPI 3.0
    /// gives 360 − (47 + 9) = 304, and HeightDPI 3.0 gives p_top 6. Unlike AwakeImobileIcon, the
    /// result is passed without DPI scaling.
    /// </summary>
    private int AwakeImobileIconGameScene(string publisherId, string mediaid, string spotid) {
        int result = 0;
        // スポット登録
        IMobileSdkAdsUnityPlugin.registerInline(publisherId, mediaid, spotid);
        // バックグランドでの配信を開始
        IMobileSdkAdsUnityPlugin.start(spotid);
            
        IMobileIconParams iconParams = new IMobileIconParams();
        // 1つ広告を表示
        iconParams.iconNumber = 1;
        // アイコンＩ高さ
        iconParams.iconSize = 47;
        // タイトル表示
        iconParams.iconTitleEnable = false;
        
        // 表示位置（若干配置を変える）
        int p_left = this.iWDensity - (iconParams.iconSize + ((int)this.WidthDPI * 3));
        int p_top = ((int)this.HeightDPI * 2);
        
        result = IMobileSdkAdsUnityPlugin.show(spotid, IMobileSdkAdsUnityPlugin.AdType.Native, p_left, p_top, iconParams);

        iconParams = null;

        return result;
    }
    /// <summary>
    /// Uses the same placement rule as AwakeImobileIcon, but for a big-rectangle ad that is centred
    /// vertically when no position is given.
    /// </summary>
    private int AwakeImobileRectangle(string publisherId, string mediaid, string spotid, int left = 0, int top = 0) {
        int result = 0;
        // 表示位置（広告一辺が44dp表示のため、getDensitySizePubメソッド取得）
        int p_left = (int)(left * this.WidthDPI);
        int p_top = (int)(top * this.HeightDPI);
        
        // スポット登録
        IMobileSdkAdsUnityPlugin.registerInline(publisherId, mediaid, spotid);
        // バックグランドでの配信を開始
        IMobileSdkAdsUnityPlugin.start(spotid);

        if(left != 0 || top != 0)
            result = IMobileSdkAdsUnityPlugin.show(spotid, IMobileSdkAdsUnityPlugin.AdType.BigRectangle, p_left, p_top);
        else
            result = IMobileSdkAdsUnityPlugin.show(spotid, IMobileSdkAdsUnityPlugin.AdType.BigRectangle,
                                                    IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
                                                    IMobileSdkAdsUnityPlugin.AdValignPosition.MIDDLE);

        return result;
    }
    // ==================================================
	void Update () {
        // フルスクリーン表示
        if (IntersAdsViewFlg == false) {
            // GetKey is true on every frame a key is held; the flag stops a new coroutine each
            // frame until IntersAdsShowt clears it after its delay.
            if(Input.GetKey (KeyCode.Home) || Input.GetKey (KeyCode.Escape) || Input.GetKey (KeyCode.Menu)) {
                IntersAdsViewFlg = true;
                StartCoroutine ("IntersAdsShowt");
            }
        }
	}

	// ========= アドアイコン表示 =============
	// 秘匿の中からリストでindexを回す
	public void ImobileIconVIewSetting (bool enable , int Index = 0) {
		// Out-of-range indexes are ignored, and nothing happens before Awake has added an ID.
		int Count = mImobileIconID.Count;
		if (Count != 0 && Index < Count) {
			IMobileSdkAdsUnityPlugin.setVisibility (mImobileIconID [Index], enable);
		}
	}
    public void ImobileIconVIewSettingGameScene(bool enable , int Index = 0) {
        IMobileSdkAdsUnityPlugin.setVisibility(iImobileIconIDGame, enable);
    }
	// ========= アドアイコン表示 =============

	// ========= アドレクタングル表示 =============
	// 秘匿の中からリストでindexを回す
	public void ImobileRectangleVIewSetting (bool enable , int Index = 0) {
		// Enabling creates the camera-parented prefab only when none exists and a prefab is
		// assigned; disabling destroys it. Repeated calls with the same value change nothing. The
		// native rectangle's visibility is then set to match.
		if (enable) {
            if(null == this.Ads_MediumRectangleObjTemp) {
                if(null != this.Ads_MediumRectangleObj) {
                    // 広告用本体
                    this.Ads_MediumRectangleObjTemp = _ObjectInstanceRectangle(Ads_MediumRectangleObj, this.M_Camera.transform);
                }
            }
		} else {
            if(null != this.Ads_MediumRectangleObjTemp) {
                Destroy (Ads_MediumRectangleObjTemp);
                Ads_MediumRectangleObjTemp = null;
            }
		}
        
		int Count = mImobileRectangleID.Count;
		if (Count != 0 && Index < Count) {
			IMobileSdkAdsUnityPlugin.setVisibility (mImobileRectangleID[Index], enable);
		}
    }
	// ========= アドレクタングル表示 =============

	// ==========フルスクリーン広告=========
	public void ImobileFullScreenVIew() {
		// Awake must have registered the platform's full-screen spot.
#if UNITY_IPHONE
		IMobileSdkAdsUnityPlugin.show(iOS_FullScreen_imobile_spotID);
#else
		IMobileSdkAdsUnityPlugin.show(Android_FullScreen_imobile_spotID);
#endif
	}
	/// <summary>
	/// Depends on AdfurikunUtility.instance existing, and passes that instance's own GameObject
	/// with 0.
	/// </summary>
	public void AdfurikunFullScreenVIew() {
		// AdfurikunUtilityで呼んでる インスタンス
		AdfurikunUtility.instance.showIntersAd(AdfurikunUtility.instance.gameObject, 0);
	}
	public void AidFullScreenVIew() {
	}
    public void AdlantisFullScreenVIew() {
        if(this.Android_AdlantisInterstitial_ID.Length > 0) {
            AdLantis.AdSdk.AdlantisInterstitialNative.Instance.Show();
        }
    }
	// ==========フルスクリーン広告 e=========

	// ========= アドプロモーション表示 ==============
	public void AdsShowAppliPromotion() {
		// Calls the static showWall method of a Java plugin class through JNI, passing the current
		// activity read from UnityPlayer.currentActivity; AndroidJavaClass works only on Android.
		AndroidJavaClass AMoAd_uwp_java = new AndroidJavaClass ("com.amoad.amoadsdk.unity.WallPlugin");
		AndroidJavaClass player_java = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity_jobj = player_java.GetStatic<AndroidJavaObject>("currentActivity");
		AMoAd_uwp_java.CallStatic ("showWall", currentActivity_jobj);
		AMoAd_uwp_java = null;
		player_java = null;
		currentActivity_jobj = null;
    }
    // ========= アドプロモーション表示 ==============
    public void AdsShowImobileWallVIew() {
#if UNITY_IPHONE
        IMobileSdkAdsUnityPlugin.show(iOS_Wall_imobile_spotID);
#else
        IMobileSdkAdsUnityPlugin.show(Android_Wall_imobile_spotID);
#endif
    }

    /// <summary>
    /// Sets the same flag Update checks, so a hardware key cannot start a second ad while this one
    /// is pending; this method does not check the flag itself.
    /// </summary>
    public void setIntersAd() {
        // フルスクリーン広告予約
        IntersAdsViewFlg = true;
        StartCoroutine ("IntersAdsShowt");
    }

	// フルスクリーン広告の刹那に出るのを防止
	public IEnumerator IntersAdsShowt() {
		// The flag is cleared only after the ad call, so hardware keys are ignored for the whole
		// 1.55-second wait.
		float FirstStopTime = 1.55f;
		yield return new WaitForSeconds (FirstStopTime);

		// フルスクリーン広告表示
		ImobileFullScreenVIew();
		IntersAdsViewFlg = false;
		yield return 0;
	}
}
