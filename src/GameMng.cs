/*
 * Drives the game scene: Start looks up the shared app, save and audio components, makes sure a
 * stage number is chosen, shows that stage's title, fades the scene in, starts drifting mist and
 * finally attaches the stage's own script. iChallengeStgNum in PPMng picks both the title prefab
 * and the StgN component, so it must be valid before those steps run. Mist puffs are prefabs whose
 * NGUI tweens carry them across goPanel1, and they are spawned on timers set with Invoke.
 */
using UnityEngine;


public class GameMng : MonoBehaviour {

	public string strNowZmItemName = string.Empty;

	private AdsManager gcAds = null;
	private AppMng gcApp = null;
	private PPMng gcPP = null;
	private AudioMng gcAudio = null;

	public string strGameResPath = "Game/";

	public GameObject goPanel1;

	public GameObject goPanel2;

	public GameObject goPanel3;

	public GameObject goPanel4;

	public GameObject goPanel5;
	
	public GameObject goAreaTop;

	public GameObject goAreaUnder;
	
	public GameObject goAreaLeft;

	public GameObject goAreaRight;

	public GameObject goBg;

	public MyLibrary.MyDataType.c_ViewChgType c_Footer;

	public GameObject goBg2MoveBtn;

	public GameObject goBg8MoveBtn;

	public GameObject goBg9MoveBtn;

	public GameObject goBg4MoveBtn;

	public GameObject goBg6MoveBtn;

	public bool bReishiInFlg = false;
	
	public GameObject goReishi;

	public GameObject goReishiEffect;
	
	public float fReishiTime = 0;
	

	[SerializeField]	//霧エフェクト用
	private bool bMistEffect = false;

	[SerializeField]	//霧エフェクト用
	private GameObject goPrefabMist; 
	
	[SerializeField]	//霧エフェクト用
	private float fMistInvoke;	//何秒後に霧を再生成するか
	
	public float fMistFrequency = 0.0f;	//霧が出現する確率
	
	[SerializeField]	//霧エフェクト用
	private float fMistMoveMin;
	
	[SerializeField]	//霧エフェクト用
	private float fMistMoveMax;
	
	[SerializeField]	//霧エフェクト用
	private float fMistScaleMin;
	
	[SerializeField]	//霧エフェクト用
	private float fMistScaleMax;

	public int[] iArrFirsrView = new int[7];
	
	public bool bZmView = false;
	
	[HideInInspector]
	public string strZmViewName;

	public bool bZmItem = false;

	public GameObject goAllNotActive;

	public GameObject goItemIconNotActive;

	[HideInInspector]
	public string strLastGalleryEffectName;

	private GameObject goTmp = null;

	public int iRoomNum = 0;

	public int iBg2MoveNum = 0;

	[HideInInspector]
	public int iYoukaiAppearFlushType = 1;

	void Awake () {

		
		// Ad icon settings change in Awake, before any Start: the general icon is turned off and
		// the game-scene icon on.
		gcAds = GameObject.FindGameObjectWithTag("AdsMng").gameObject.GetComponent< AdsManager >();
		gcAds.ImobileIconVIewSetting(false);
		gcAds.ImobileIconVIewSettingGameScene(true);

	}

	// Use this for initialization
	void Start () {
		goTmp = GameObject.FindGameObjectWithTag("AppManager");
		gcApp = goTmp.GetComponent< AppMng >();
		gcPP = goTmp.GetComponent< PPMng >();

		gcAudio = this.gameObject.GetComponent< AudioMng >();


		goTmp = null;

		gcPP.setPPSceneName(string.Empty);

		// A value of 0 means no stage was chosen; saving 1 keeps setStgTitle from loading a title
		// ending in 0 and lets addStgScript attach Stg1.
		if (gcPP.iChallengeStgNum == 0) gcPP.setPPChallengeStgNum(1);

		gcAudio.setBgm("bgm02", 0.2f);

		setStgTitle();	//ステージ数の選択演出

		gcApp.genSceneStartFadeout(ref goPanel5);	//シーン開始時のフェードアウト


		// Each call also schedules genMistEffect; the Invoke below cancels those first, so one
		// self-rescheduling spawn timer runs while bMistEffect is true.
		genFirstMistEffect(56, 247);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		genFirstMistEffect(-133, -229);


		if (bMistEffect == true) {
			CancelInvoke("genMistEffect");
			Invoke("genMistEffect", fMistInvoke);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
		}

		addStgScript();
	}
	
	// Update is called once per frame
	void Update () {


	}

	/// <summary>
	/// ステージスクリプトに合わせて適切なステージ用のスクリプトをアタッチする
	/// </summary>

	private void addStgScript()
	{
		// Stages 1 to 7 map to Stg1 to Stg7; any other number adds no stage component.
		switch(gcPP.iChallengeStgNum)
		{
		case 1:
			this.gameObject.AddComponent (typeof(Stg1));
			break;
		case 2:
			this.gameObject.AddComponent (typeof(Stg2));
			break;
		case 3:
			this.gameObject.AddComponent (typeof(Stg3));
			break;
		case 4:
			this.gameObject.AddComponent (typeof(Stg4));
			break;
		case 5:
			this.gameObject.AddComponent (typeof(Stg5));
			break;
		case 6:
			this.gameObject.AddComponent (typeof(Stg6));
			break;
		case 7:
			this.gameObject.AddComponent (typeof(Stg7));
			break;
		}
	}

	/// <summary>
	/// ステージの数を表示(ステージ数の数字は仮に当てている)
	/// </summary>
	public void setStgTitle() {
		// For example, stage 3 with the default strGameResPath loads "Game/StgTitle/StgTitle3",
		// parented to goPanel5, the same panel used for the start fade.
		goTmp = MyLibrary.MyMethod.setInstantiate(strGameResPath + "StgTitle/StgTitle" + gcPP.iChallengeStgNum.ToString());
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel5, "None");
		goTmp = null;
	}

	/// <summary>
	/// 霧のエフェクト作成(初回用)
	/// （霧エフェクトの起動時に使用）
	/// </summary>
	public void genFirstMistEffect(float fPosX, float fPosY) {
		
		// X and Y scale are drawn separately, and the move value becomes the tween duration, so
		// larger values make slower puffs; every puff ends at x 555.
		float fScaleX = Random.Range(fMistScaleMin, fMistScaleMax);
		float fScaleY = Random.Range(fMistScaleMin, fMistScaleMax);		
		float fMoveVal = Random.Range(fMistMoveMin, fMistMoveMax);
		
		goTmp = MyLibrary.MyMethod.setInstantiate(ref goPrefabMist);
		goTmp.GetComponent<TweenPosition>().duration = fMoveVal;
		goTmp.GetComponent<TweenPosition>().from = new Vector3(fPosX, fPosY, 0);
		goTmp.GetComponent<TweenPosition>().to = new Vector3(555, fPosY, 0);
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel1, new Vector3(fScaleX, fScaleY, 1), new Vector3(fPosX, fPosY, 0), "None");
		goTmp.GetComponent<TweenPosition>().Play();
		goTmp.GetComponent<TweenAlpha>().Play();
		
		Invoke("genMistEffect", fMistInvoke);	//霧エフェクトの初回分（ループがないため手動で出す必要あり）
	}

	/// <summary>
	/// 霧のエフェクト作成
	/// </summary>
	public void genMistEffect() {

		// With bMistEffect false nothing spawns and no new Invoke is made, which ends that timer.
		if (bMistEffect == true) {

			float fFrequency = Random.Range(0.0f, 1.0f);

			// The spawn chance per tick is fMistFrequency; for example, 0.25 spawns on about one
			// tick in four, and 0 never spawns.
			if (fFrequency < fMistFrequency) {

				float fScaleX = Random.Range(fMistScaleMin, fMistScaleMax);
				float fScaleY = Random.Range(fMistScaleMin, fMistScaleMax);
	
				// Height is drawn between the goAreaUnder and goAreaTop markers, and the puff
				// crosses from x -555 to x 555 at that height.
				float fPosY = Random.Range(goAreaUnder.transform.localPosition.y, goAreaTop.transform.localPosition.y);
				float fMoveVal = Random.Range(fMistMoveMin, fMistMoveMax);

				goTmp = MyLibrary.MyMethod.setInstantiate(ref goPrefabMist);
				goTmp.GetComponent<TweenPosition>().duration = fMoveVal;
				goTmp.GetComponent<TweenPosition>().from = new Vector3(-555, fPosY, 0);
				goTmp.GetComponent<TweenPosition>().to = new Vector3(555, fPosY, 0);
				MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel1, new Vector3(fScaleX, fScaleY, 1), new Vector3(-555, fPosY, 0), "None");
				goTmp.GetComponent<TweenPosition>().Play();
				goTmp.GetComponent<TweenAlpha>().Play();
			}
			Invoke("genMistEffect", fMistInvoke);
		}
	}

	/// <summary>
	/// ゲーム画面とズンビー図鑑の使用ボタンを一時的にブロック
	/// </summary>
	public void setAllNotActive(bool bActive) {
		// Passing true turns both blockers on, stopping presses on the game screen and the item
		// icons; passing false turns them off.
		goAllNotActive.SetActive(bActive);
		goItemIconNotActive.SetActive(bActive);
	}

}
