/*
 * Runs the stage-clear scene: Awake turns the general ad icon on and the game-scene icon off,
 * clears the saved scene name, fades in the object named Panel, places four mist puffs and starts
 * the mist timer. Start then requests an interstitial ad. setNextStgMove advances the chosen stage
 * and moves to the game scene. Mist here has no on/off flag, so every timer chain keeps
 * rescheduling itself for as long as this object lives.
 */
using UnityEngine;

public class StgClearMng : MonoBehaviour {

	private AdsManager gcAds = null;
	private AppMng gcApp = null;
	private PPMng gcPP = null;
	private AudioMng gcAudio = null;

	private GameObject goPanel = null;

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

	void Awake () {

		gcAds = GameObject.FindGameObjectWithTag("AdsMng").gameObject.GetComponent< AdsManager >();
		gcAds.ImobileIconVIewSetting(true);
		gcAds.ImobileIconVIewSettingGameScene(false);

		goTmp = GameObject.FindGameObjectWithTag("AppManager");
		gcApp = goTmp.GetComponent< AppMng >();
		gcPP = goTmp.GetComponent< PPMng >();

		gcAudio = this.gameObject.GetComponent< AudioMng >();
		goTmp = null;
		

		gcPP.setPPSceneName(string.Empty);

		// The object named Panel is both the fade target and the parent for every mist puff.
		goPanel = GameObject.Find("Panel");

		gcApp.genSceneStartFadeout(ref goPanel);
		
		// Each of these four calls also schedules genMistEffect, and with the Invoke below five
		// timer chains run at once.
		genFirstMistEffect(56, 247);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		genFirstMistEffect(-133, -229);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		genFirstMistEffect(100, -50);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		genFirstMistEffect(80, -100);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
				
		Invoke("genMistEffect", fMistInvoke);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）

	}

	// Use this for initialization
	void Start () {
		gcAds.setIntersAd();
	}
	
	public void setNextStgMove () {

		// Advances one stage until iMaxStgNum is reached; at the last stage the same number is
		// saved again. For example, with 7 stages, clearing 6 moves to 7 and clearing 7 replays 7.
		if (gcPP.iChallengeStgNum < gcApp.iMaxStgNum) {
			gcPP.setPPChallengeStgNum(gcPP.iChallengeStgNum + 1);
		} else {
			gcPP.setPPChallengeStgNum(gcPP.iChallengeStgNum);
		}

		// Passes the target scene and the new stage number as strings to the scene move in AppMng.
		gcApp.setSceneMove(new string[] { "GameScene", gcPP.iChallengeStgNum.ToString() });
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
		
		// Every tick draws a chance and then reschedules itself; for example, an fMistFrequency of
		// 0.5 spawns on about half of the ticks.
		float fFrequency = Random.Range(0.0f, 1.0f);

		if (fFrequency < fMistFrequency) {

			float fScaleX = Random.Range(fMistScaleMin, fMistScaleMax);
			float fScaleY = Random.Range(fMistScaleMin, fMistScaleMax);
			
			// Height spans the goAreaUnder to goAreaTop markers; the puff starts at x -555 and
			// crosses to x 555.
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
}
