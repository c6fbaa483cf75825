/*
 * Runs the title scene: Awake turns the general ad icon on, starts the title BGM, fades in Panel
 * and shows the gallery button once the normal stages are cleared. Start schedules the move to the
 * opening and fills the screen with mist. The help panel toggles through setHelp, which rebinds
 * its own button each time so the next press does the opposite. Mist here has no flag to stop it,
 * so its timers keep running while this object lives.
 */
using UnityEngine;


public class TitleMng : MonoBehaviour {

	private AdsManager gcAds = null;

	private AppMng gcApp = null;
	private PPMng gcPP = null;
	private AudioMng gcAudio = null;

	private GameObject goPanel = null;
	
	[SerializeField]
	private GameObject goHelp;

	[SerializeField]
	private GameObject goGallery;

	private GameObject goTmp = null;

	public GameObject goAreaTop;

	public GameObject goAreaUnder;
	
	public GameObject goAreaLeft;
	
	public GameObject goAreaRight;


	[SerializeField]	//霧エフェクト用
	private GameObject goPrefabMist;
	
	[SerializeField]	//霧エフェクト用
	private float fMistInvoke;	//何秒後に霧を再生成するか
	
	public float fMistFrequency;	//霧が出現する確率
	
	[SerializeField]	//霧エフェクト用
	private float fMistMoveMin;
	
	[SerializeField]	//霧エフェクト用
	private float fMistMoveMax;
	
	[SerializeField]	//霧エフェクト用
	private float fMistScaleMin;
	
	[SerializeField]	//霧エフェクト用
	private float fMistScaleMax;

	void Awake() {
		
		gcAds = GameObject.FindGameObjectWithTag("AdsMng").gameObject.GetComponent< AdsManager >();
		gcAds.ImobileIconVIewSetting(true);
		gcAds.ImobileIconVIewSettingGameScene(false);

		goTmp = GameObject.FindGameObjectWithTag("AppManager");
		gcApp = goTmp.GetComponent< AppMng >();
		gcPP = goTmp.GetComponent< PPMng >();

		gcAudio = this.gameObject.GetComponent< AudioMng >();

		goTmp = null;

		gcPP.setPPSceneName(string.Empty);

		gcAudio.setBgm("bgm01", 0.5f);

		goPanel = GameObject.Find("Panel");

		gcApp.genSceneStartFadeout(ref goPanel);

		// Reads the in-memory iClearNormal, so the gallery shows only if that flag was loaded or
		// set before this Awake; nothing here hides it again.
		if (gcPP.iClearNormal == 1) {
			goGallery.SetActive(true);
		}


	}
	
	void Start () {

		///後ろで流れているBGMを途中で切らないようにオープニング出現時間と同時に画面移動
		Invoke("setGoToOpening", 62f);

		// Four on-screen puffs plus the Invoke below give five self-rescheduling spawn chains.
		genFirstMistEffect(56, 247);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		genFirstMistEffect(-133, -229);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		genFirstMistEffect(100, -50);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		genFirstMistEffect(80, -100);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
				
		Invoke("genMistEffect", fMistInvoke);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
	}

	public void setHelp(string[] strArrArg) {

		// An argument of "1" opens help, hides the general ad icon and rebinds the help button to
		// call setHelp with "0". Any other value closes help, restores the icon and rebinds the
		// button to "1".
		if (strArrArg[0] == "1") {
			gcAds.ImobileIconVIewSetting(false);
			goHelp.SetActive(true);
			MyLibrary.MyMethod.setBm(ref goHelp, "setHelp",MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{"0"}, false);
		} else {
			gcAds.ImobileIconVIewSetting(true);
			goHelp.SetActive(false);
			MyLibrary.MyMethod.setBm(ref goHelp, "setHelp",MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{"1"}, false);
		}
	}

	/// <summary>
	/// オープニングへの画面遷移
	/// </summary>
	public void setGoToOpening() {
		gcApp.setSceneMove(new string[] { "OpeningScene" });
	}

	/// <summary>
	/// 霧のエフェクト作成(初回用)
	/// （霧エフェクトの起動時に使用）
	/// </summary>
	public void genFirstMistEffect(float fPosX, float fPosY) {
		
		float fScaleX = Random.Range(fMistScaleMin, fMistScaleMax);
		float fScaleY = Random.Range(fMistScaleMin, fMistScaleMax);		
		float fMoveVal = Random.Range(fMistMoveMin, fMistMoveMax);

		goTmp = MyLibrary.MyMethod.setInstantiate(ref goPrefabMist);
		// Duration is the random move value, so larger fMistMoveMax values give slower puffs;
		// every initial puff moves from its given start to x 555.
		goTmp.GetComponent<TweenPosition>().duration = fMoveVal;
		goTmp.GetComponent<TweenPosition>().from = new Vector3(fPosX, fPosY, 0);
		goTmp.GetComponent<TweenPosition>().to = new Vector3(555, fPosY, 0);
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, new Vector3(fScaleX, fScaleY, 1), new Vector3(fPosX, fPosY, 0), "None");
		goTmp.GetComponent<TweenPosition>().Play();
		goTmp.GetComponent<TweenAlpha>().Play();
		
		Invoke("genMistEffect", fMistInvoke);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
	}

	
	/// <summary>
	/// 霧のエフェクト作成
	/// </summary>
	public void genMistEffect() {
		
		// A draw below fMistFrequency spawns a puff; for example, 0.2 spawns on about one tick in
		// five. The method reschedules itself every fMistInvoke seconds either way.
		float fFrequency = Random.Range(0.0f, 1.0f);

		if (fFrequency < fMistFrequency) {

			float fScaleX = Random.Range(fMistScaleMin, fMistScaleMax);
			float fScaleY = Random.Range(fMistScaleMin, fMistScaleMax);
			
			float fPosY = Random.Range(goAreaUnder.transform.localPosition.y, goAreaTop.transform.localPosition.y);
			float fMoveVal = Random.Range(fMistMoveMin, fMistMoveMax);

			goTmp = MyLibrary.MyMethod.setInstantiate(ref goPrefabMist);
			goTmp.GetComponent<TweenPosition>().duration = fMoveVal;
			goTmp.GetComponent<TweenPosition>().from = new Vector3(-555, fPosY, 0);
			goTmp.GetComponent<TweenPosition>().to = new Vector3(555, fPosY, 0);
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, new Vector3(fScaleX, fScaleY, 1), new Vector3(-555, fPosY, 0), "None");
			goTmp.GetComponent<TweenPosition>().Play();
			goTmp.GetComponent<TweenAlpha>().Play();
		}
		Invoke("genMistEffect", fMistInvoke);
	}

	/// <summary>
	/// アプリプロモーションの起動
	/// </summary>
	public void openWallAd () {
		gcAds.AdsShowAppliPromotion();
	}

}
