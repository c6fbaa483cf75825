/*
 * Runs the shared stage scene logic for a Unity/NGUI game: finding managers, switching
 * backgrounds, navigation buttons, zoom views, item zoom, dialogue boxes and timed effects. Awake
 * finds the managers by tag, collects the dialogue UI parts, shows the stage's first background
 * and loads the dialogue CSV tables. setBg swaps the background, rebuilds the footer buttons
 * through ctrlViewChgBtn, then adds per-background props through addSetBg; subclasses extend each
 * step through the empty virtual "Option" hooks. Buttons are bound with MyMethod.setBm to a
 * handler name and string arguments, so handlers such as setBg, setTalkNext and ctrlItemChoice
 * take string arrays. Cross-method state sits in gcGame flags (bZmView, bZmItem, bReishiInFlg,
 * strZmViewName, strNowZmItemName, iBg2MoveNum, iRoomNum) and in goTmp, a scratch reference many
 * methods reuse and then null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static MyLibrary.MyDataType;
using MyLibrary;

/// <summary>
/// Base MonoBehaviour for stage scripts: stage subclasses override the virtual hooks, while the
/// non-virtual methods hold the shared flow.
/// </summary>
public class StgBase : MonoBehaviour {
	protected AppMng gcApp;			//Appマネージャ
	protected PPMng gcPP;		//PlayerPrefsマネージャ
	protected AudioMng gcAudio;//Audioマネージャ
	protected GameMng gcGame;	//ゲームマネージャ
	protected Item gcItem;	//アイテムマネージャ

	/// <summary>
	/// Scratch reference reused by most methods that instantiate or look up objects. OnDestroy
	/// destroys whatever it still points at, so callers null it once the object is parented.
	/// </summary>
	protected GameObject goTmp;	//一時保存GameObject型
	protected GameObject goMonster;	//モンスターGameObject型
	/// <summary>
	/// Remembered by setBg so that ending a zoom, a talk or an item zoom can rebuild the footer
	/// buttons for the current background through ctrlViewChgBtn.
	/// </summary>
	protected int iNowBgNum;	//現在表示している背景
	/// <summary>
	/// Row index of the most recent setTalkCtrl call; setTalkCtrlNonTap does not update it.
	/// </summary>
	protected int iLastTalkNo;	//最後のセリフの番号

	//共通会話用
	public TextAsset taCommonCsvFile;
	/// <summary>
	/// Table returned by MyCSV.CSVLoad and indexed as [talk number, column]. Column 0 is the text,
	/// with '@' for a line break. Column 1 is the speaker ("0" means full-body mode; otherwise it
	/// is parsed as an int for the icon sprite). Column 2 is the face variant, column 3 is "1" to
	/// show the portrait, and column 4 is the follow-up action.
	/// </summary>
	public string[,] strCommonLoadText;
	//ステージ会話用
	public TextAsset taStgCsvFile;
	/// <summary>
	/// Same column layout as the common table, loaded from the current stage's own CSV file.
	/// </summary>
	public string[,] strStgLoadText;

	/// <summary>
	/// Found under goPanel3 in Awake. setTalkCtrl enables it when a line opens, and the talk-end
	/// handlers disable it again.
	/// </summary>
	public GameObject goTalkTapEmpty;	//会話のタップを有効化する用

	//障子戸用
protected	bool bBg4FusumaDoorOpen;	//障子戸の状態フラグ(開いている)
/// <summary>
/// Kept as a field rather than in goTmp so tapBg4Fusuma can drive its TweenPosition later. setBg
/// clears it, together with the open flag, when another background is shown, so the door is closed
/// again on the next visit to Bg4.
/// </summary>
protected	GameObject goBg4Fusuma;	//障子戸オブジェクト
/// <summary>
/// Tween that slides the door; tapBg4Fusuma plays it forward to open and in reverse to close.
/// </summary>
protected	TweenPosition twpBg4Fusuma;	//障子戸のTweenPosition

	//水槽用
protected	bool bBg7FutaOpen;	//水槽の蓋の状態フラグ(開いている)

	//オーブをセットするステージ用
	protected int iSetAubeNo;	//現在オーブをセット中のオーブNo.

	//会話ウィンドウ用
	protected c_TalkWindow C_TALKWINDOW = new c_TalkWindow();//会話ウィンドウのパーツ
	/// <summary>
	/// Icon-style speaker frame and face sprites; filled in Awake and shown by setTalkCtrl in icon
	/// mode.
	/// </summary>
	protected c_TalkIcon C_TALKICON = new c_TalkIcon();//会話アイコンのパーツ
	/// <summary>
	/// Full-body portrait and its face sprite; used when a row is in full-body mode with column 3
	/// set to "1".
	/// </summary>
	protected c_TalkFullBody C_TALKFULLBODY = new c_TalkFullBody();//立ち絵のパーツ

	/// <summary>
	/// Tears down in the reverse direction of Awake: it releases the three talk-part holders by
	/// ref, destroys any object still held in goTmp, drops the manager references, then asks Unity
	/// to unload assets nothing references any more.
	/// </summary>
	void OnDestroy(){
		//オブジェクト破棄
		MyMethod._InstantiateObjectSDestroy<c_TalkWindow >( ref C_TALKWINDOW );
		MyMethod._InstantiateObjectSDestroy<c_TalkIcon >( ref C_TALKICON );
		MyMethod._InstantiateObjectSDestroy<c_TalkFullBody >( ref C_TALKFULLBODY );

		if( goTmp != null ){	//goTmp破棄
			Destroy (goTmp);
			goTmp = null;
		}
		gcPP = null;
		gcAudio = null;
		gcGame = null;
		gcItem = null;
		gcApp = null;

		Resources.UnloadUnusedAssets ();	//未使用画像破棄
	}

	/// <summary>
	/// Order matters here. The managers are fetched first because everything after them uses gcGame
	/// or gcPP. StgAwake runs before the talk UI parts are looked up, so an override can use the
	/// managers but not C_TALKWINDOW and the others. The CSV tables load only after the first
	/// setBg, so they are still null while that background and its hooks are built.
	/// </summary>
	void Awake () {
		// The object tagged AppManager carries both AppMng and PPMng. goTmp is only borrowed for
		// the lookup and nulled right after.
		goTmp = GameObject.FindGameObjectWithTag ("AppManager");	//AppManagerのマネージャ取得
		gcApp = goTmp.GetComponent<AppMng> ();
		gcPP = goTmp.GetComponent<PPMng> ();
		goTmp = null;

		// The object tagged SceneManager is looked up once for each component: audio, game state
		// and items.
		gcAudio = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<AudioMng> ();	//SceneManagerのコンポ取得
		gcGame = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<GameMng>	();
		gcItem = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<Item>	();

		StgAwake ();	//StgAwake

		//ウィンドウ
		C_TALKWINDOW.goWindow = gcGame.goPanel3.transform.FindChild ("Window").gameObject;
		C_TALKWINDOW.goTap = C_TALKWINDOW.goWindow.transform.FindChild ("Tap").gameObject;
		C_TALKWINDOW.goIconLabel = C_TALKWINDOW.goWindow.transform.FindChild ("IconLabel").gameObject;
		C_TALKWINDOW.uilIconLabel = C_TALKWINDOW.goIconLabel.GetComponent<UILabel> ();
		C_TALKWINDOW.goFullLabel = C_TALKWINDOW.goWindow.transform.FindChild ("FullLabel").gameObject;
		C_TALKWINDOW.uilFullLabel = C_TALKWINDOW.goFullLabel.GetComponent<UILabel> ();

		//アイコン
		C_TALKICON.goIcon = gcGame.goPanel3.transform.FindChild ("Icon").gameObject;
		C_TALKICON.uisIcon = C_TALKICON.goIcon.GetComponent<UISprite> ();
		C_TALKICON.goIconFace = C_TALKICON.goIcon.transform.FindChild ("Face").gameObject;
		C_TALKICON.uisIconFace = C_TALKICON.goIconFace.GetComponent<UISprite> ();

		//フルボディ
		C_TALKFULLBODY.goFull = gcGame.goPanel3.transform.FindChild ("FullBody").gameObject;
		C_TALKFULLBODY.goFullFace = C_TALKFULLBODY.goFull.transform.FindChild ("Face").gameObject;
		C_TALKFULLBODY.uisFullFace = C_TALKFULLBODY.goFullFace.GetComponent<UISprite> ();

		//会話を進める用
		goTalkTapEmpty = gcGame.goPanel3.transform.FindChild ("TalkTapEmpty").gameObject;
		//ボタン初期化
		ctrlViewChgOff ();
		// Challenge stage numbers are 1-based, so stage 3 reads entry 2 of the first-view table.
		setBg (gcGame.iArrFirsrView [gcPP.iChallengeStgNum - 1]);
		//会話CSV取得
		setCsvData();
	}

	/// <summary>
	/// Subclass hook called from Awake once the managers are set and before the UI parts are
	/// collected; empty in the base.
	/// </summary>
	public virtual void StgAwake(){	//Awake
	}
	/// <summary>
	/// Unity calls Start after every Awake has run, so StgStart overrides can rely on all managers
	/// being set up.
	/// </summary>
	void Start () {
		StgStart ();	//StgStart
	}
	public virtual void StgStart(){	//Start
	}

	void Update () {
	}

	//タイトルの次の会話を進めたいときに無視するシーンがあるので、ステージ番号代入後と言うことで、
	//ステージ番号入力後に使用する関数を定義しておく。
	public virtual void setTitleEndAct(){
	}

	//背景表示
	public void setBg(string[] strArrArg){
		// Button arguments arrive as strings. An optional second element becomes the Bg8 move
		// number, and any call without one resets it to 0. For example, {"8","4"} sets iBg2MoveNum
		// to 4 and shows Bg8; {"3"} sets it to 0 and shows Bg3. int.Parse throws FormatException
		// on a non-numeric element.
		if( 2 <= strArrArg.Length ){
			gcGame.iBg2MoveNum = int.Parse( strArrArg[1] );
		}else{
			gcGame.iBg2MoveNum = 0;
		}
		setBg( int.Parse(strArrArg[0]) );
	}
	/// <summary>
	/// Steps in order: record the number, update the room number, instantiate and parent the new
	/// background, destroy the old one, clear objects tagged DestroyViewChg, drop the Bg4 door
	/// references, rebuild the buttons, end any 霊視 state, then add the background's props.
	/// </summary>
	public void setBg(int iBgNum){	//背景表示
		iNowBgNum = iBgNum;	//現在表示画面統一変数に保存
		// Rooms 2, 4 and 6 are recorded. Bg8 keeps the previous value, so its footer buttons lead
		// back to where the player came from. Anything else resets it to 0. For example, setBg(4)
		// stores 4, and a following setBg(8) keeps 4, so Bg8's left and right buttons go to "4".
		switch( iBgNum ){	//移動先ルーム番号代入
		case 2: gcGame.iRoomNum = 2; break;
		case 4: gcGame.iRoomNum = 4; break;
		case 6: gcGame.iRoomNum = 6; break;
		case 8: break;
		default: gcGame.iRoomNum = 0; break;
		}

		// The prefab path is built from the game resource path, so background 5 loads
		// strGameResPath + "Bg/Bg5".
		goTmp = MyMethod.setInstantiate(gcGame.strGameResPath + "Bg/Bg" + iBgNum.ToString( ));//BGセット
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		// The old background is destroyed only after the new one exists and is parented, then
		// unused assets are released.
		if( gcGame.goBg != null){	//既に背景あったら消して、未使用画像破棄
			Destroy (gcGame.goBg);
			Resources.UnloadUnusedAssets ();
		}
		gcGame.goBg = goTmp;	//保存用変数に保存
		goTmp = null;

		//背景8で部屋移動番号が0の時はGrainを非表示にする
		if( (iBgNum == 8) && (gcGame.iBg2MoveNum == 0) ){
			// Bg8 reached without a move number hides its Grain child. Reaching it from Bg4 or Bg6
			// with {"8"} is one such case, because iBg2MoveNum is then 0.
			goTmp = gcGame.goBg.transform.FindChild ("Grain").gameObject;
			goTmp.SetActive (false);
			goTmp = null;
		}

	//後始末
		//DestroyViewChgタグのオブジェクトを破棄
		MyMethod.setDestroyTag ("DestroyViewChg");

		//Bg4以外なら障子戸の参照を破棄
		if( (iBgNum != 4) && (goBg4Fusuma != null ) ){
			// Runs only when leaving for a background other than 4 while a door reference exists.
			// The flag is reset so the next addSetBg4Base builds the door closed.
			goBg4Fusuma = null;		//破棄
			twpBg4Fusuma = null;	//破棄
			bBg4FusumaDoorOpen = false;	//初期化
			Resources.UnloadUnusedAssets ();	//未使用画像破棄
		}

		// Runs before addSetBg, so the navigation buttons are in place before the per-background
		// props and hooks run.
		ctrlViewChgBtn( iBgNum );	//プレイヤーの指で押せるオブジェクトをセットする。

		//「霊視」状態中は初期化する
		if( gcGame.bReishiInFlg ){
			// Uses the background-change variant, so the endReishiEffectOption hook is not
			// triggered by simply moving between views.
			endReishiViewChgForcing();
		}

		// Called last, so per-background props are created after the old DestroyViewChg-tagged
		// objects are gone.
		addSetBg (iBgNum);	//背景個別のセット
	}

	//背景表示追加分
	public virtual void addSetBg(int iBgNum){
		// Backgrounds 1 to 11 each have a Base builder; any other number adds no props.
		switch (iBgNum) {
		case 1: addSetBg1Base ();break;
		case 2: addSetBg2Base ();break;
		case 3: addSetBg3Base ();break;
		case 4: addSetBg4Base ();break;
		case 5: addSetBg5Base ();break;
		case 6: addSetBg6Base ();break;
		case 7: addSetBg7Base ();break;
		case 8: addSetBg8Base ();break;
		case 9: addSetBg9Base ();break;
		case 10: addSetBg10Base ();break;
		case 11: addSetBg11Base ();break;
		}
	}

	/// <summary>
	/// Builds the door and the Jin object. For each cleared orb it shows that orb and hides its
	/// fire: challenge stage N from 3 upward lights orbs 1 to N-2. For example, stage 5 shows Orb1
	/// to Orb3 and hides Fire1 to Fire3, and stage 7 or later shows all five. goTmp is kept until
	/// the orb checks finish because they search under it.
	/// </summary>
	public virtual void addSetBg1Base(){
		//ドアをセット
		goTmp = MyMethod.setInstantiate ("Game/Bg1/Bg1DoorCommon");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;

		//神主をセット
		goTmp = MyMethod.setInstantiate ("Game/Bg1/Jin");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		//セット済みのオーブを表示し、火を消す
		if (3 <= gcPP.iChallengeStgNum) {
			goTmp.transform.FindChild ("Orb/Orb1").gameObject.SetActive(true);
			goTmp.transform.FindChild ("Fire/Fire1").gameObject.SetActive(false);
		}
		if (4 <= gcPP.iChallengeStgNum) {
			goTmp.transform.FindChild ("Orb/Orb2").gameObject.SetActive(true);
			goTmp.transform.FindChild ("Fire/Fire2").gameObject.SetActive(false);
		}
		if (5 <= gcPP.iChallengeStgNum) {
			goTmp.transform.FindChild ("Orb/Orb3").gameObject.SetActive(true);
			goTmp.transform.FindChild ("Fire/Fire3").gameObject.SetActive(false);
		}
		if (6 <= gcPP.iChallengeStgNum) {
			goTmp.transform.FindChild ("Orb/Orb4").gameObject.SetActive(true);
			goTmp.transform.FindChild ("Fire/Fire4").gameObject.SetActive(false);
		}
		if (7 <= gcPP.iChallengeStgNum) {
			goTmp.transform.FindChild ("Orb/Orb5").gameObject.SetActive(true);
			goTmp.transform.FindChild ("Fire/Fire5").gameObject.SetActive(false);
		}
		goTmp = null;
		addSetBg1Option ();
	}
	/// <summary>
	/// Bg2 has no base props; only the subclass hook runs.
	/// </summary>
	public virtual void addSetBg2Base(){
		addSetBg2Option ();
	}
	public virtual void addSetBg3Base(){
		//床下をセット
		goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3BtnUnderFloor");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		if( (4 <= gcPP.iChallengeStgNum) && (gcPP.iChallengeStgNum <= 6) ){
			MyMethod.setBm( ref goTmp, "setZmBg3UnderFloor" , EnumBtnTarget.SceneManager, new string[]{ "0" , "1" } );
		}else if( 7 <= gcPP.iChallengeStgNum ){
			MyMethod.setBm( ref goTmp, "setZmBg3UnderFloor" , EnumBtnTarget.SceneManager, new string[]{ "0" , "0" } );
		}

		//冷蔵庫をセット
		goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3BtnReizouko");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		//流し台
		goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Nagashidai");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;

		addSetBg3Option ();
	}
	public virtual void addSetBg4Base(){
		//襖をセット
		goBg4Fusuma = MyMethod.setInstantiate ("Game/Bg4/Bg4Fusuma");
		MyMethod.setParrent( ref goBg4Fusuma,ref gcGame.goPanel1, "Under" );
		twpBg4Fusuma = goBg4Fusuma.GetComponent<TweenPosition> ();
		if (bBg4FusumaDoorOpen) {
			// When the flag says open, the door is placed directly at its open x of 215 without
			// playing the tween.
			goBg4Fusuma.transform.localPosition = new Vector3( 215f , 0f , 0f );
		}

		//コンセントをセット
		goTmp = MyMethod.setInstantiate ("Game/Bg4/Bg4BtnConcent");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;

		addSetBg4Option ();
	}
	/// <summary>
	/// Builds the bucket and the bath, each with a fixed tap talk below.
	/// </summary>
	public virtual void addSetBg5Base(){
		goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Oke");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		//風呂
		goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Bath");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;

		addSetBg5Option ();
	}
	/// <summary>
	/// Builds the alcove and the picture frame, which answer taps with common talk rows 13 and 14.
	/// </summary>
	public virtual void addSetBg6Base(){
		//床の間
		goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Tokonoma");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		//額縁
		goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Gakubuti");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;

		addSetBg6Option ();
	}
	/// <summary>
	/// The lid flag is reset on every build to match the freshly instantiated lid, whose sprite
	/// scTapBg7Futa toggles by this flag.
	/// </summary>
	public virtual void addSetBg7Base(){
		bBg7FutaOpen = false;
		//蓋
		goTmp = MyMethod.setInstantiate ("Game/Bg7/Bg7Futa");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		//紐
		goTmp = MyMethod.setInstantiate ("Game/Bg7/Bg7Himo");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		//便器
		goTmp = MyMethod.setInstantiate ("Game/Bg7/Bg7Benki");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;

		addSetBg7Option ();
	}
	/// <summary>
	/// Move number 4 adds a dedicated door. Move number 6 on stage 1 or 2 adds a closed door. Every
	/// other case adds nothing before the hook.
	/// </summary>
	public virtual void addSetBg8Base(){
		//木扉はBg1、Bg2が扉なので、グレインと合わせたいから部屋飛ぶ使うとき用に変更加える。
		if (gcGame.iBg2MoveNum == 4) { //stage1だけ
			goTmp = MyMethod.setInstantiate( "Game/Bg8/Bg8Stg1Door" );
			MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
			goTmp = null;
		} else if (gcGame.iBg2MoveNum == 6 && gcPP.iChallengeStgNum <= 2) { //2に通じる謎の部屋から来たとき
			goTmp = MyMethod.setInstantiate ("Game/Bg8/Bg8CloseDoor");
			MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
			goTmp = null;
		} else {
			//Bg1とBg2が扉 or stage3,4の開かない扉 は特に処理しない
		}
		addSetBg8Option ();
	}
	/// <summary>
	/// Builds the Bg9 door before the subclass hook.
	/// </summary>
	public virtual void addSetBg9Base(){
		goTmp = MyMethod.setInstantiate ("Game/Bg9/Bg9Door");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;
		addSetBg9Option ();
	}
	public virtual void addSetBg10Base(){
		addSetBg10Option ();
	}
	public virtual void addSetBg11Base(){
		addSetBg11Option ();
	}

	//オプションは継承先で実装
	public virtual void addSetBg1Option(){}
	/// <summary>
	/// Base hooks are empty. Each runs at the end of its Base builder, so subclass props land after
	/// the shared ones.
	/// </summary>
	public virtual void addSetBg2Option(){}
	public virtual void addSetBg3Option(){}
	public virtual void addSetBg4Option(){}
	public virtual void addSetBg5Option(){}
	public virtual void addSetBg6Option(){}
	public virtual void addSetBg7Option(){}
	public virtual void addSetBg8Option(){}
	public virtual void addSetBg9Option(){}
	public virtual void addSetBg10Option(){}
	public virtual void addSetBg11Option(){}

	//ボタン類消す
	public void ctrlViewChgOff(){	//ボタン類消す
		// Hides the four footer buttons and the five room-move buttons. Every button layout calls
		// this first so it starts from an empty footer.
		gcGame.c_Footer.goLeft.SetActive (false);
		gcGame.c_Footer.goRight.SetActive (false);
		gcGame.c_Footer.goBackLeft.SetActive (false);
		gcGame.c_Footer.goBackRight.SetActive (false);
		gcGame.goBg2MoveBtn.SetActive (false);
		gcGame.goBg8MoveBtn.SetActive (false);
		gcGame.goBg9MoveBtn.SetActive (false);
		gcGame.goBg4MoveBtn.SetActive (false);
		gcGame.goBg6MoveBtn.SetActive (false);
	}

	//初期化もする「霊視」状態切り替え
	public virtual void setReishiStart(){
		// Acts as a toggle. When active, it sets the closed-eye sprite and force-ends the effect,
		// which stops the timer and still runs the end hook. Otherwise it sets the open-eye sprite
		// and starts the effect.
		if (gcGame.bReishiInFlg) {
			gcGame.goReishi.GetComponent<UISprite> ().spriteName = "button_eye1";
			endReishiForcing ();
		} else {
			gcGame.goReishi.GetComponent<UISprite> ().spriteName = "button_eye2";
			setReishiEffect ();
		}
	}

	//「霊視」効果発動
	public virtual void setReishiEffect(){
		// The flag is set before the option hook so the hook sees the active state. The timer
		// coroutine is started by name so that StopCoroutine("scReishiEffect") can cancel it.
		gcGame.goReishiEffect.SetActive (true);
		gcGame.bReishiInFlg = true;
		setReishiEffectOption ();
		StartCoroutine ("scReishiEffect");
	}
	//「霊視」効果発動オプション
	public virtual void setReishiEffectOption(){}

	//「霊視」効果終了カウント用コルーチン
	IEnumerator scReishiEffect() {
		// Waits fReishiTime seconds of scaled time. For example, with 5 the effect ends 5 seconds
		// after starting unless a forcing method stopped the coroutine first.
		yield return new WaitForSeconds( gcGame.fReishiTime );
		endReishiEffect ();
	}

	//「霊視」効果終了
	public virtual void endReishiEffect(){
		// Resets the button sprite, flag and overlay, then runs the end hook. It is reached both
		// from the timer and from endReishiForcing.
		gcGame.goReishi.GetComponent<UISprite> ().spriteName = "button_eye1";
		gcGame.bReishiInFlg = false;
		gcGame.goReishiEffect.SetActive (false);	//終了演出終わり
		endReishiEffectOption ();
	}
	//「霊視」効果終了オプション演出
	public virtual void endReishiEffectOption(){}

	//「霊視」効果強制終了
	public void endReishiForcing(){
		// Stops the pending timer before ending, so the timer cannot call endReishiEffect a second
		// time later.
		StopCoroutine ("scReishiEffect");	//コルーチン解除
		endReishiEffect ();
	}

	//「霊視」効果強制終了別型	オプション演出を呼ばないので、背景切替で使う
	public void endReishiViewChgForcing(){
		// Same cancellation as endReishiForcing, but ends through the variant that skips
		// endReishiEffectOption.
		StopCoroutine ("scReishiEffect");	//コルーチン解除
		endReishiViewChgEffect ();
	}
	//「霊視」効果終了演出 背景切替用
	public virtual void endReishiViewChgEffect(){
		// Duplicates the reset part of endReishiEffect without calling the option hook.
		gcGame.goReishi.GetComponent<UISprite> ().spriteName = "button_eye1";
		gcGame.bReishiInFlg = false;
		gcGame.goReishiEffect.SetActive (false);
	}
	//View切り替えボタン作成
	public void ctrlViewChgBtn( int iBgNum , bool bReishiEnd = true , bool bZmOnItem = false ){	//Arg1=遷移先ルーム,Arg2=霊視終了フラグ
		// While a zoom view is active, the zoom layout is rebuilt instead of background buttons,
		// and bZmOnItem is passed on to decide the sound. Because bKami is never passed from here,
		// re-entry binds the back buttons to ctrlZmEndViewChg.
		if( gcGame.bZmView == true ){	//ズーム遷移状態なら処理中止
			ctrlZmStartViewChg( bZmOnItem );
			return;
		}
		// Clears the footer, builds the layout for backgrounds 1 to 11, then calls the hook with
		// the background number, even for numbers with no layout.
		ctrlViewChgOff ();
		switch (iBgNum) {
		case 1: ctrlViewChgBtn1 (); break;
		case 2: ctrlViewChgBtn2 (); break;
		case 3: ctrlViewChgBtn3 (); break;
		case 4: ctrlViewChgBtn4 (); break;
		case 5: ctrlViewChgBtn5 (); break;
		case 6: ctrlViewChgBtn6 (); break;
		case 7: ctrlViewChgBtn7 (); break;
		case 8: ctrlViewChgBtn8 (); break;
		case 9: ctrlViewChgBtn9 (); break;
		case 10: ctrlViewChgBtn10 (); break;
		case 11: ctrlViewChgBtn11 (); break;
		}
		ctrlViewChgBtnOption ( iBgNum );
	}
	/// <summary>
	/// Called after every background button layout, with the background number, so subclasses can
	/// add or change buttons.
	/// </summary>
	public virtual void ctrlViewChgBtnOption( int iBgNum){}
	//ズーム遷移開始
	public void ctrlZmStartViewChg(bool bZmOnItem = false, bool bKami = false ){//アイテム使用のズームから呼び出された場合はtrueにする。
		// Marks zoom mode, replaces the footer with back buttons bound to the matching end
		// handler, and shows the view's talk. The back buttons' click sound is then turned off
		// during the line; both end handlers turn it back on.
		gcGame.bZmView = true;
		ctrlViewChgOff ();
		if (bZmOnItem == false && bKami == false) {
			// Plays "zoom" for a normal zoom and "kami" for the paper. Item-triggered re-entry
			// (bZmOnItem true, bKami false) plays nothing.
			gcAudio.setOneShot ("zoom");
		} else if ( bKami == true ) {
			gcAudio.setOneShot ("kami");
		}

		gcGame.c_Footer.goBackLeft.SetActive (true);
		gcGame.c_Footer.goBackRight.SetActive (true);

		if (bKami == true) {
			MyMethod.setBm (ref gcGame.c_Footer.goBackLeft, "ctrlZmEndViewChgKami", EnumBtnTarget.SceneManager);
			MyMethod.setBm (ref gcGame.c_Footer.goBackRight, "ctrlZmEndViewChgKami", EnumBtnTarget.SceneManager);
		}else{
			MyMethod.setBm (ref gcGame.c_Footer.goBackLeft, "ctrlZmEndViewChg", EnumBtnTarget.SceneManager);
			MyMethod.setBm (ref gcGame.c_Footer.goBackRight, "ctrlZmEndViewChg", EnumBtnTarget.SceneManager);
		}

		//ズーム時会話セット
		setZmTypeTalk();

		//セリフ中は「戻る」を無効にする
		gcGame.c_Footer.goBackLeft.GetComponent<UIPlaySound> ().enabled = false;
		gcGame.c_Footer.goBackRight.GetComponent<UIPlaySound> ().enabled = false;
	}

	//ズーム時会話セット
	//ズーム対象ごとに会話分岐させるための機能
	public virtual void setZmTypeTalk(){
		// strZmViewName, set by the zoom starters, chooses the line. Reizouko shows common row 8,
		// Yukashita common row 4, and Kami stage row 66. Any other name shows no talk.
		switch (gcGame.strZmViewName) {
		case "Reizouko":	//Stg1の冷蔵庫
			setTalkCtrlNonTap ( false , 8 , true );
			break;
		case "Yukashita":	//Stg2Bg3の床下
			setTalkCtrlNonTap ( false , 4 , true );
			break;
		case "Kami":	//Stg1Bg6のかかれた紙
			setTalkCtrlNonTap ( false , 66 , false );
			break;
		}
	}

	//ズーム遷移終了
	public void ctrlZmEndViewChg(){
		//生成されたズーム演出を破棄
		MyMethod.setDestroyTag( "ZmView");
		// The flag is cleared before ctrlViewChgBtn; otherwise that call would just rebuild the
		// zoom layout again.
		gcGame.bZmView = false;
		ctrlViewChgBtn ( iNowBgNum , false);	//遷移先ボタン再セット
		gcAudio.setOneShot ("zoom");

		//セリフ後は「戻る」を有効にする
		gcGame.c_Footer.goBackLeft.GetComponent<UIPlaySound> ().enabled = true;
		gcGame.c_Footer.goBackRight.GetComponent<UIPlaySound> ().enabled = true;

		// The zoom talk came from setTalkCtrlNonTap, which turned off the tap object, so it is
		// hidden here and the tap is re-enabled.
		setTalkInit ();
		C_TALKWINDOW.goTap.SetActive (true);

		ctrlZmEndViewChgOption();	//オプション
	}
	//紙の方
	public void ctrlZmEndViewChgKami(){
		//生成されたズーム演出を破棄
		MyMethod.setDestroyTag( "ZmView");
		// Same sequence as ctrlZmEndViewChg, differing only in the "kami" sound.
		gcGame.bZmView = false;
		ctrlViewChgBtn ( iNowBgNum , false);	//遷移先ボタン再セット
		gcAudio.setOneShot ("kami");

		//セリフ後は「戻る」を有効にする
		gcGame.c_Footer.goBackLeft.GetComponent<UIPlaySound> ().enabled = true;
		gcGame.c_Footer.goBackRight.GetComponent<UIPlaySound> ().enabled = true;

		setTalkInit ();
		C_TALKWINDOW.goTap.SetActive (true);

		ctrlZmEndViewChgOption();	//オプション
	}
	public virtual void ctrlZmEndViewChgOption(){}
	
	/// <summary>
	/// Backgrounds 1, 2 and 3 form a loop. From 1, left goes to 3 and right to 2; from 2, left to 1
	/// and right to 3; from 3, left to 2 and right to 1.
	/// </summary>
	public virtual void ctrlViewChgBtn1(){	//Bg1のViewChg用Btn
		gcGame.c_Footer.goLeft.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goLeft,"setBg", EnumBtnTarget.SceneManager ,new string[]{"3"});

		gcGame.c_Footer.goRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
	}
	public virtual void ctrlViewChgBtn2(){	//Bg2のViewChg用Btn
		gcGame.c_Footer.goLeft.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"1"});

		gcGame.c_Footer.goRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"3"});

		// Bg2 additionally shows its room-move button.
		gcGame.goBg2MoveBtn.SetActive (true);
	}
	public virtual void ctrlViewChgBtn3(){	//Bg3のViewChg用Btn
		gcGame.c_Footer.goLeft.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});

		gcGame.c_Footer.goRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"1"});
	}
	/// <summary>
	/// Both sides of Bg4 lead to Bg8, with no move number, which also hides Bg8's Grain.
	/// </summary>
	public virtual void ctrlViewChgBtn4(){	//Bg4のViewChg用Btn
		gcGame.c_Footer.goLeft.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"8"});

		gcGame.c_Footer.goRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"8"});
	}
	/// <summary>
	/// Bg5 has only back buttons, both returning to Bg2.
	/// </summary>
	public virtual void ctrlViewChgBtn5(){	//Bg5のViewChg用Btn
		gcGame.c_Footer.goBackLeft.SetActive (true);
		gcGame.c_Footer.goBackRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goBackLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
		MyMethod.setBm(ref gcGame.c_Footer.goBackRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
	}

	/// <summary>
	/// Like Bg4, both sides of Bg6 lead to Bg8.
	/// </summary>
	public virtual void ctrlViewChgBtn6(){	//Bg6のViewChg用Btn
		gcGame.c_Footer.goLeft.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"8"});

		gcGame.c_Footer.goRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"8"});
	}

	/// <summary>
	/// Bg7 has only back buttons, both returning to Bg2.
	/// </summary>
	public virtual void ctrlViewChgBtn7(){	//Bg7のViewChg用Btn
		gcGame.c_Footer.goBackLeft.SetActive (true);
		gcGame.c_Footer.goBackRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goBackLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
		MyMethod.setBm(ref gcGame.c_Footer.goBackRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
	}

	public virtual void ctrlViewChgBtn8(){	//Bg8のViewChg用Btn	木扉は制作途中で変えることになったので「部屋飛ぶ」用に仕方なく変える
		// With move number 4 or 6, Bg8 shows back buttons to Bg2. Otherwise left and right return
		// to the recorded room. For example, after Bg6 to {"8"}, iRoomNum is 6, so both buttons
		// pass "6" and the Bg8 move button is shown.
		if (gcGame.iBg2MoveNum == 4 || gcGame.iBg2MoveNum == 6) {		//扉
			gcGame.c_Footer.goBackLeft.SetActive (true);		//戻るボタンを有効にする
			gcGame.c_Footer.goBackRight.SetActive (true);
			MyMethod.setBm(ref gcGame.c_Footer.goBackLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
			MyMethod.setBm(ref gcGame.c_Footer.goBackRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
		}else{
			gcGame.c_Footer.goLeft.SetActive (true);
			MyMethod.setBm(ref gcGame.c_Footer.goLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{ "" + gcGame.iRoomNum });
			gcGame.c_Footer.goRight.SetActive (true);
			MyMethod.setBm(ref gcGame.c_Footer.goRight,"setBg", EnumBtnTarget.SceneManager,new string[]{ "" + gcGame.iRoomNum });
			gcGame.goBg8MoveBtn.SetActive (true);	//移動用ボタン有効に変更
		}
	}

	/// <summary>
	/// Bg9, Bg10 and Bg11 have back buttons only, returning to 2, 4 and 6 respectively.
	/// </summary>
	public virtual void ctrlViewChgBtn9(){	//Bg9のViewChg用Btn
		gcGame.c_Footer.goBackLeft.SetActive (true);
		gcGame.c_Footer.goBackRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goBackLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
		MyMethod.setBm(ref gcGame.c_Footer.goBackRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"2"});
	}

	public virtual void ctrlViewChgBtn10(){	//Bg10のViewChg用Btn
		gcGame.c_Footer.goBackLeft.SetActive (true);
		gcGame.c_Footer.goBackRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goBackLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"4"});
		MyMethod.setBm(ref gcGame.c_Footer.goBackRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"4"});
	}

	public virtual void ctrlViewChgBtn11(){	//Bg11のViewChg用Btn
		gcGame.c_Footer.goBackLeft.SetActive (true);
		gcGame.c_Footer.goBackRight.SetActive (true);
		MyMethod.setBm(ref gcGame.c_Footer.goBackLeft,"setBg", EnumBtnTarget.SceneManager,new string[]{"6"});
		MyMethod.setBm(ref gcGame.c_Footer.goBackRight,"setBg", EnumBtnTarget.SceneManager,new string[]{"6"});	
	}

	//正門
	public virtual void tapEntranceDoor(){	//正門にタッチしたら会話出力
		// Shows common talk row 1; tapJin uses the same line unless overridden.
		setTalkCtrl( 1 , true );
	}

	//背景上から消したいアイテムをここに書く
	public virtual void destroyViewItem( string strItemName ){}

	//神主リアクション入れたい時用にメソッド追加しときました
	public virtual void tapJin(){
		tapEntranceDoor();
	}

	//オーブをセットする会話イベント
	public virtual void setAubeOnJin( int iAubeNo ){
		// Remembers the orb number for the later callbacks, locks input, consumes the item "Aube"
		// + number, then fades in the matching orb under Jin. When that tween finishes it calls
		// onAubeSet. EventDelegate.Set replaces any earlier finish callbacks on that tween.
		iSetAubeNo = iAubeNo;
		gcAudio.setOneShot ("kotodama");
		gcGame.setAllNotActive ( true );

		gcItem.costItemCommon( "Aube" + iSetAubeNo.ToString() );

		// GameObject.Find with a path only finds active objects, so this relies on the Bg1 Jin
		// instance being in the scene.
		goTmp = GameObject.Find( "Jin(Clone)/Orb" );
		goTmp = goTmp.transform.FindChild ("Orb" + iSetAubeNo.ToString()).gameObject;	//今回セットしたオーブを初期状態で表示
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		goTmp.SetActive (true);
		EventDelegate.Set (twaTmp.onFinished, new EventDelegate.Callback (onAubeSet));
		twaTmp.enabled = true;
		twaTmp = null;
	}

	//出し終わったら「火」を消す
	public void onAubeSet(){
		//火を消すアニメーションするためTweenを取り直す
		goTmp = GameObject.Find ("Jin(Clone)/Fire/Fire" + iSetAubeNo.ToString());
		TweenAlpha twaTmp =	goTmp.GetComponent<TweenAlpha>();
		Destroy (twaTmp);
		twaTmp = null;
		twaTmp = goTmp.AddComponent<TweenAlpha> ();
		twaTmp.from = goTmp.GetComponent<UISprite> ().color.a;
		twaTmp.to = 0f;
		twaTmp.duration = 1f;
		twaTmp.style = UITweener.Style.Once;
		EventDelegate.Set(twaTmp.onFinished, new EventDelegate.Callback(endAubeSet));
		twaTmp.PlayForward ();
		twaTmp = null;
		goTmp = null;
	}

	public virtual void endAubeSet(){
		// Started by name, so it can be stopped with StopCoroutine("endTalk").
		StartCoroutine("endTalk");
	}
	IEnumerator endTalk(){
		// After one second it unlocks input and opens the stage talk row for the orb just set: 1
		// gives row 24, 2 row 15, 3 row 47, 4 row 35 and 5 row 58. Other numbers leave no talk
		// open.
		yield return new WaitForSeconds (1f);
		//stgごとの会話　タップしなくても出るやつ
		gcGame.setAllNotActive( false );
		switch (iSetAubeNo) {
		case 1: setTalkCtrl( 24 , false ); break;
		case 2: setTalkCtrl( 15 , false ); break;
		case 3: setTalkCtrl( 47 , false ); break;
		case 4: setTalkCtrl( 35 , false ); break;
		case 5: setTalkCtrl( 58 , false ); break;
		}
	}

	//Bg8扉閉めたときのメソッド
	public virtual void tapBg8DoorClose(){
		// Shows common talk row 2.
		setTalkCtrl( 2 , true ); //共通会話
	}

	//アイテム入手イベント  今んとこ会話のやつから呼んでるだけ
	public virtual void ctrlGetItem( string[] strArrArg ){}
	
	//アイテム消費イベント
	public virtual void ctrlCostItem( string[] strArrArg ){
		// Only the first element, the item name, is used.
		string strItemName = strArrArg [0];
		gcItem.costItemCommon (strItemName);
	}

	//アイテムタップでの選択＆ズームイベント
	public virtual void ctrlItemChoice( string[] strArrArg ){
		// Arguments are {slot number, item name}. If the item is selected and zoomed, the zoom is
		// cancelled. If it is selected but not zoomed, it is zoomed in. If it is not selected, it
		// becomes the selected item.
		int iChoiceNum = int.Parse ( strArrArg[0] );	//選択時のアレ
		string strItemName = strArrArg [1];	//アイテム名
		//アイテム選択済みか
		bool bItemChoice = gcItem.chkTargetItemChoice ( strItemName );
		if (bItemChoice == true) {	//選択中
			//アイテムをズームした状態で
			if( gcGame.strNowZmItemName == strItemName ){
				//ボタン押すとズーム解除
				gcAudio.setOneShot ("cancel");
				// Cancel path: deselect, zoom out, put the "Sounds/view" clip back on the back
				// buttons (ctrlViewChgZmItem swapped in "itemselect"), hide the talk and re-enable
				// the tap.
				gcItem.setItemChoiceOnOff (strArrArg, false);	//Endと同等
				ctrlZmItemOut ( new string[1] { strItemName } );
				gcGame.c_Footer.goBackLeft.GetComponent<UIPlaySound> ().audioClip = Resources.Load ("Sounds/view") as AudioClip;
				gcGame.c_Footer.goBackRight.GetComponent<UIPlaySound> ().audioClip = Resources.Load ("Sounds/view") as AudioClip;

				setTalkInit ();
				goTalkTapEmpty.SetActive (false);
				C_TALKWINDOW.goTap.SetActive (true);

				// Outside a zoom view the back-button click sound is re-enabled. Inside one it
				// stays off and setZmTypeTalk redisplays that view's line.
				if (gcGame.bZmView == false) {	//34ページ効果音バグの対応
					gcGame.c_Footer.goBackLeft.GetComponent<UIPlaySound> ().enabled = true;
					gcGame.c_Footer.goBackRight.GetComponent<UIPlaySound> ().enabled = true;
				} else {
					setZmTypeTalk();	//ズーム解除時会話を出しなおす
				}
			}else{	//ズームしていない状態でボタン押してる
				// Selected but not yet zoomed, so the zoom sequence runs.
				ctrlItemChoiceZmIn2 ( strItemName );
			}
		}else{
			//ズーム時に別アイテムを選択したら、解除はせず差し替え
			if( gcGame.strNowZmItemName == string.Empty ){
				//ズームしてない場合はズームを抜く
				ctrlZmItemOut ( new string[1] { string.Empty } );
				// Only when no item is zoomed are other selections cleared; while an item is
				// zoomed, choosing a different one changes the selection without leaving the zoom.
				gcItem.setOtherItemChoiceoff ( strItemName );	//他選択中アイテムを解除
			}
			gcItem.setItemChoiceOnOff (strArrArg , true);
		}
	}
	//アイテムズーム演出オプション
	public virtual void ctrlZmItemChoiceOption(string strItemName){}
	//アイテムズーム演出
	public virtual void ctrlItemChoiceZmIn2( string strItemName ){
		// Clears any earlier item zoom, deselects other items, marks this one as zoomed, then
		// builds the back-button layout. Click sounds are turned off last so they stay off after
		// the option hook.
		ctrlZmItemOut ( new string[1] { string.Empty } );	//念のため
		gcItem.setOtherItemChoiceoff ( strItemName );	//他選択中アイテムを解除
		gcItem.setZmItem ( strItemName );	//目印
		ctrlViewChgZmItem ();	//ズーム側のボタン演出
		ctrlZmItemChoiceOption( strItemName );	//オプション
		//戻るボタン無効
		gcGame.c_Footer.goBackLeft.GetComponent<UIPlaySound> ().enabled = false;
		gcGame.c_Footer.goBackRight.GetComponent<UIPlaySound> ().enabled = false;
	}
	//アイテムズーム演出時の戻るボタン演出
	public virtual void ctrlViewChgZmItem(){
		// While the zoomed item is also selected, the back buttons re-run ctrlItemChoice with its
		// slot and name and use the "itemselect" clip. Otherwise they only zoom the item out.
		ctrlViewChgOff ();								//一旦ボタン消
		gcGame.c_Footer.goBackLeft.SetActive (true);	//ボタン表示
		gcGame.c_Footer.goBackRight.SetActive (true);

		if (gcItem.chkTargetItemChoice (gcGame.strNowZmItemName)) {//アイテム選択時
			MyMethod.setBm (ref gcGame.c_Footer.goBackLeft, "ctrlItemChoice" , EnumBtnTarget.SceneManager , new string[2] { gcItem.chkTargetItemNum (gcGame.strNowZmItemName).ToString () , gcGame.strNowZmItemName });
			MyMethod.setBm (ref gcGame.c_Footer.goBackRight, "ctrlItemChoice", EnumBtnTarget.SceneManager , new string[2] { gcItem.chkTargetItemNum (gcGame.strNowZmItemName).ToString () , gcGame.strNowZmItemName });
			//鳴らす音を変える
			gcGame.c_Footer.goBackLeft.GetComponent<UIPlaySound> ().audioClip = Resources.Load ("Sounds/itemselect") as AudioClip;
			gcGame.c_Footer.goBackRight.GetComponent<UIPlaySound> ().audioClip = Resources.Load ("Sounds/itemselect") as AudioClip;
		}else{//無選択時
			MyMethod.setBm (ref gcGame.c_Footer.goBackLeft, "ctrlZmItemOut" , EnumBtnTarget.SceneManager , new string[1] {gcGame.strNowZmItemName} );
			MyMethod.setBm (ref gcGame.c_Footer.goBackRight, "ctrlZmItemOut" , EnumBtnTarget.SceneManager , new string[1] {gcGame.strNowZmItemName} );
		}
	}
	//アイテムズーム解除演出
	public virtual void ctrlZmItemOut( string[] strArrArg ){
		// The rebuild passes bZmOnItem as true, so inside a zoom view the zoom layout returns
		// without replaying the zoom sound.
		gcItem.execZmItemOut ( strArrArg );
		ctrlViewChgBtn ( iNowBgNum , false , true);
	}
//----------------------------------

	//障子戸の開閉イベント＆演出
	public virtual void tapBg4Fusuma(){
		// Toggles the flag and plays the tween in the matching direction. The finish callback is
		// set afterwards in the same frame, and input stays locked until onTwpFusumaEnd.
		gcAudio.setOneShot ("hiraku");	//扉の開閉音

		if (bBg4FusumaDoorOpen == true) {	//開いたら閉まる、閉まったら開く。
			bBg4FusumaDoorOpen = false;
			twpBg4Fusuma.PlayReverse ();
		} else {
			bBg4FusumaDoorOpen = true;
			twpBg4Fusuma.PlayForward ();
		}

		tapBg4FusumaOption ();	//オプション

		EventDelegate.Set (twpBg4Fusuma.onFinished, new EventDelegate.Callback (onTwpFusumaEnd));	//障子戸の演出終了後の処理
		gcGame.setAllNotActive ( true );	//演出中は操作を無効にする
	}
	public virtual void onTwpFusumaEnd(){
		// Unlocks input and stops the door sound once the slide ends.
		gcGame.setAllNotActive ( false );	//終了後の後始末
		gcAudio.stopOneShot ();
	}
	public virtual void tapBg4FusumaOption(){}
//--------------------------------------------

	public virtual void tapBg7Futa(){	//蓋tap時
		// Input is locked for the whole sequence: 0.5 seconds, then the lid sprite swaps, then
		// another 0.5 seconds before input is unlocked.
		gcGame.setAllNotActive ( true );	//タップ無効にする
		gcAudio.setOneShot ("kawaya1");
		StartCoroutine ("scTapBg7Futa");
	}
	IEnumerator scTapBg7Futa() {
		yield return new WaitForSeconds( 0.5f );
		if (bBg7FutaOpen == true) {	//開いたら閉まる、閉まったら開く。
			bBg7FutaOpen = false;
			// The lid is found by its clone name, so only the instance created by addSetBg7Base is
			// affected.
			GameObject.Find("Bg7Futa(Clone)").GetComponent<UISprite>().spriteName = "bg7futa1";
		} else {
			bBg7FutaOpen = true;
			GameObject.Find("Bg7Futa(Clone)").GetComponent<UISprite>().spriteName = "bg7futa2";
		}

		yield return new WaitForSeconds( 0.5f );
		gcGame.setAllNotActive ( false );	//タップ無効解除
	}
	public virtual void tapBg7Himo(){	//紐tap時
		gcGame.setAllNotActive ( true );	//タップ無効にする
		// Restarts the cord's tween from its start and spawns the water effect. Input stays locked
		// until endBg7Water runs.
		goTmp = GameObject.Find ("Bg7Himo(Clone)").gameObject;	//対象確定
		goTmp.GetComponent<TweenPosition>().ResetToBeginning();	//初期位置に
		goTmp.GetComponent<TweenPosition> ().Play ();	//移動
		goTmp = null;	//対象用変数の参照破棄

		//水の演出を生成
		goTmp = MyMethod.setInstantiate ("Game/Bg7/Bg7Water");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );
		goTmp = null;

		gcAudio.setOneShot ("kawaya2");
	}

	public virtual void endBg7Water(){
		// Stops the flush sound and unlocks input.
		gcAudio.stopOneShot ();
		gcGame.setAllNotActive ( false );	//タップ無効解除
	}
//ここまで--------------------------------------------

	//会話CSV取得(stgCsvとcommonCsv取る)
	public void setCsvData(){
		// Loads "CSV/Common" and "CSV/stg" + the stage number; stage 3, for example, reads
		// "CSV/stg3". A missing file makes the `as TextAsset` result null.
		taCommonCsvFile = Resources.Load( "CSV/Common" ) as TextAsset;
		strCommonLoadText = MyCSV.CSVLoad( ref taCommonCsvFile );	//CSVデータ代入
		taStgCsvFile = Resources.Load( "CSV/stg" + gcPP.iChallengeStgNum.ToString ()) as TextAsset;
		strStgLoadText = MyCSV.CSVLoad( ref taStgCsvFile );
	}

	//会話制御関数	会話番号打ち込むと勝手に会話するCsv有りVer
	public void setTalkCtrl( int iTalkNo , bool bCommon = false ){
		// Opens one dialogue line: it hides the navigation buttons, picks the table, fills the
		// window in full-body or icon mode, then binds the follow-up action from column 4. Earlier
		// UI parts are not hidden here; setTalkNext calls setTalkInit first for that reason.
		iLastTalkNo = iTalkNo;

		goTalkTapEmpty.SetActive (true);	//一応UIは操作受けるように

		ctrlViewChgOff ();	//各ステージボタンoff

		string[,] s;	//それぞれのcsvから検索
		if (bCommon == false) {
			s = strStgLoadText;
		}else{
			s = strCommonLoadText;
		}

		// The '@' to newline conversion is written back into the table, so a later call on the
		// same row finds nothing left to replace.
		s [iTalkNo , 0] = s [iTalkNo , 0].Replace ('@', '\n');//csv上で「@」は改行として動くので
		//文、モード取得  arg2が立ち絵No
		if ( s [iTalkNo, 1] == "0" || s [iTalkNo, 3] == "1" ) {		//立ち絵有りモード
			C_TALKWINDOW.uilFullLabel.text = s [iTalkNo, 0];			//文を代入
			C_TALKWINDOW.goFullLabel.SetActive (true);

			C_TALKWINDOW.goWindow.SetActive (true);						//ウィンドウオープン
			if (s [iTalkNo, 3] == "1") {													//立ち絵表示
				if (s [iTalkNo, 2] == "1") {	//major
					C_TALKFULLBODY.uisFullFace.spriteName = "charaface1_1";
				} else {	//minor
					C_TALKFULLBODY.uisFullFace.spriteName = "charaface" + s [iTalkNo, 2];
				}
				C_TALKFULLBODY.goFull.SetActive (true);
				C_TALKFULLBODY.goFullFace.SetActive (true);
			}
		} else {
			C_TALKWINDOW.uilIconLabel.text = s [iTalkNo, 0];			//文を代入
			C_TALKWINDOW.goIconLabel.SetActive (true);

			C_TALKWINDOW.goWindow.SetActive (true);						//ウィンドウオープン
			// In icon mode, speaker "1" uses frame charawindow01 with its own face sprite. Other
			// speakers are parsed and zero-padded: speaker "2" with variant "2" gives
			// "charawindow02_2", and with an empty variant "charawindow02". A non-numeric speaker
			// throws FormatException.
			if (s [iTalkNo, 1] == "1") { //キャラちゃん
				C_TALKICON.uisIcon.spriteName = "charawindow01";
				if (s [iTalkNo, 2] == "1") {	//顔が変化する系	major 
					C_TALKICON.uisIconFace.spriteName = "charawindow01_1_1";
				} else {	//minor 
					C_TALKICON.uisIconFace.spriteName = "charawindow01_"	+ s [iTalkNo, 2];
				}
				C_TALKICON.goIconFace.SetActive (true);
			} else if( s [iTalkNo, 2] != string.Empty ) { //キャラちゃん以外が変化する系　major
				C_TALKICON.uisIcon.spriteName = "charawindow" + int.Parse(s [iTalkNo, 1]).ToString( "00" ) + "_" + s [iTalkNo, 2];//charawindow02_2みたいな感じ
			}else{	//キャラちゃん以外が変化しない系	minor
				C_TALKICON.uisIcon.spriteName = "charawindow" + int.Parse(s [iTalkNo, 1]).ToString ("00");
			}
			C_TALKICON.goIcon.SetActive (true);
		}

		//会話終了後の分岐

		if( s [iTalkNo , 4] == "Next" ){	//次の会話を呼び出すのでNo+1	次行く会話はcsvと同じ方から読むのでcommonフラグは引き継ぐ
			// The next row comes from the same table; the "Common" marker is added only for the
			// common table. For example, common row 4 binds {"5","Common"} and stage row 4 binds
			// {"5"}.
			if( bCommon == true ){
				MyMethod.setBm ( ref C_TALKWINDOW.goTap , "setTalkNext" , EnumBtnTarget.SceneManager , new string[ 2 ] { ( ( iTalkNo + 1 ).ToString() ) , "Common" } );
			}else{
				MyMethod.setBm ( ref C_TALKWINDOW.goTap , "setTalkNext" , EnumBtnTarget.SceneManager , new string[ 1 ] { ( ( iTalkNo + 1 ).ToString() ) } );
			}
		}else if( s [iTalkNo , 4] == "ItemGet" ){	//アイテム獲得時分岐
			// Item-get lines hide the tap and move control to the back buttons, which pass the row
			// and a "1" or "0" table flag to setTalkEndItemGet.
			C_TALKWINDOW.goTap.SetActive (false);
			//裏ボタン（戻る）がここに来るように
			gcGame.c_Footer.goBackLeft.SetActive (true);
			gcGame.c_Footer.goBackRight.SetActive (true);
			//会話終了後には会話会話№をもとにして演出できるためにCommonフラグ同伴で飛ばすことにしました。
			if ( bCommon == true ) {
				MyMethod.setBm ( ref gcGame.c_Footer.goBackLeft , "setTalkEndItemGet" , EnumBtnTarget.SceneManager , new string[ 2 ] { iTalkNo.ToString() , "1" } );
				MyMethod.setBm ( ref gcGame.c_Footer.goBackRight , "setTalkEndItemGet" , EnumBtnTarget.SceneManager , new string[ 2 ] { iTalkNo.ToString() , "1" } );
			}else{
				MyMethod.setBm ( ref gcGame.c_Footer.goBackLeft , "setTalkEndItemGet" , EnumBtnTarget.SceneManager , new string[ 2 ] { iTalkNo.ToString() , "0" } );
				MyMethod.setBm ( ref gcGame.c_Footer.goBackRight , "setTalkEndItemGet" , EnumBtnTarget.SceneManager , new string[ 2 ] { iTalkNo.ToString() , "0" } );
			}
		}else if( s [iTalkNo , 4] == "ZmTalk" ){	//ズーム時の会話は会話終了時に処理が違うのでフラグで分岐
			// Zoom lines end through setZmTalkEnd, so the zoom layout is rebuilt instead of the
			// background buttons.
			C_TALKWINDOW.goTap.SetActive (true);
			//会話終了後は表示しているBgのボタンを表示させるようにしてるのでBgNo受け渡して対応出来るようにzmフラグ立たせます
			if ( bCommon == true ) {
				MyMethod.setBm(ref C_TALKWINDOW.goTap,"setZmTalkEnd",EnumBtnTarget.SceneManager,new string[]{iTalkNo.ToString() , "1" });
			}else{
				MyMethod.setBm(ref C_TALKWINDOW.goTap,"setZmTalkEnd",EnumBtnTarget.SceneManager,new string[]{iTalkNo.ToString() , "0" });
			}
		}else{
			//会話終了時共通処理
			if (bCommon == true) {
				// Plain lines end through setTalkEnd with the row and the table flag ("1" for
				// common).
				MyMethod.setBm (ref C_TALKWINDOW.goTap, "setTalkEnd" , EnumBtnTarget.SceneManager , new string[] { iTalkNo.ToString () , "1" });
			} else {
				MyMethod.setBm (ref C_TALKWINDOW.goTap, "setTalkEnd" , EnumBtnTarget.SceneManager , new string[] { iTalkNo.ToString () , "0" });
			}
		}

		// Runs after the bindings, so an override can react by row number or rebind the buttons.
		setTalkCtrlOption (iTalkNo , bCommon);
	}
	//会話制御オプション	会話制御関数の終わりに呼び出されるので、入ったら会話番号で判定して会話中に必要な処理を使ってください。
	public virtual void setTalkCtrlOption( int iTalkNo  , bool bCommon = false){}

	//直前の会話を消して、次の会話を出す
	public void setTalkNext(string [] strArrArg){	//直前でのを消して、次の会話だす
		// Hides the previous line first. The length check lets a one-element argument fall through
		// to the stage table; for example, {"5","Common"} opens common row 5 and {"5"} opens stage
		// row 5.
		setTalkInit ();
		int iTalkNo = int.Parse (strArrArg [0]);			//次の会話のNo
		if( 1 < strArrArg.Length && strArrArg[1] == "Common"){			//Commonフラグが立ってる時
			setTalkCtrl ( iTalkNo , true );
		}else{
			setTalkCtrl ( iTalkNo , false );
		}
	}
	//次の会話がない場合はここに来て、会話終了時の共通処理。
	public virtual void setTalkEnd( string[] strArrArg ){
		// During an item zoom the item back-button layout is restored; otherwise the current
		// background's buttons are.
		setTalkInit ();
		goTalkTapEmpty.SetActive (false);			//UI操作を無効に

		//移動ボタン再表示
		if ( gcGame.bZmItem == true ) {	//アイテムズーム中はアイテム用の戻るボタン
			ctrlViewChgZmItem ();
		}else{
			ctrlViewChgBtn( iNowBgNum , false);	//遷移先ボタン再セット
		}
		setTalkEndOption ( strArrArg );
	}
	//会話終了オプション
	public virtual void setTalkEndOption( string[] strArrArg ){}
	//setTalkCtrl用の終了時会話分岐	ズームBgのときはBG遷移に飛ばないで、ズームボタンの代わりを探して遷移するからその分岐用
	public virtual void setZmTalkEnd(string [] strArrArg){
		// Rebuilds with bZmOnItem true, so an active zoom view returns to its zoom layout without
		// replaying the zoom sound.
		setTalkInit ();
		goTalkTapEmpty.SetActive (false);			//UI操作を無効に
		ctrlViewChgBtn( iNowBgNum , false , true );	//遷移先ボタン再セット
	}
	// 会話中にアイテム取得
	public virtual void setTalkEndItemGet(string [] strArrArg){
		// Restores the tap and the item layout, runs the item hook, then zooms the item out. That
		// rebuilds the buttons for the view, replacing the item layout just set, before the end
		// hook runs.
		setTalkInit ();
		goTalkTapEmpty.SetActive (false);			//UI操作を無効に
		C_TALKWINDOW.goTap.SetActive (true);	//アイテムズームからは会話無いだろうからタップ調節できることにしました。
		ctrlViewChgZmItem ();
		setTalkEndItemGetOption( strArrArg );	//アイテムの演出や初期化とか
		ctrlZmItemOut ( new string[1]{ gcGame.strNowZmItemName } );	//ズームでてるアイテム引っ込める　∑(゚Д゚)ｯｰ引っ込める
		setTalkEndItemGetEndOption( strArrArg );	//演出後処理
	}
	public virtual void setTalkEndItemGetOption( string[] strArrArg ){}	//終了時の鍵取得部分用
	public virtual void setTalkEndItemGetEndOption( string[] strArrArg ){}	//終了時の鍵取得演出終わりの処理用

	//会話表示を初期化
	public void setTalkInit(){
		// Hides every dialogue part; callers run it before showing a new line or after one ends.
		C_TALKWINDOW.goWindow.SetActive (false);
		C_TALKWINDOW.goFullLabel.SetActive (false);
		C_TALKWINDOW.goIconLabel.SetActive (false);
		C_TALKICON.goIcon.SetActive (false);
		C_TALKICON.goIconFace.SetActive (false);
		C_TALKFULLBODY.goFull.SetActive (false);
		C_TALKFULLBODY.goFullFace.SetActive (false);
	}

	//タップで進まない会話表示
	//主にズーム時なので、ズームボタン自身を消して、戻るボタンを表示する。
	//この関数終わりでもオプションで処理あるよ。
	public void setTalkCtrlNonTap( bool bItemFlg , int iTalkNo , bool bCommon = false ){
		// Shows a line with the same layout rules as setTalkCtrl but binds no tap, so the back
		// buttons are the only way forward. Without bItemFlg they keep their earlier binding, such
		// as the zoom end handler set by ctrlZmStartViewChg. It does not touch goTalkTapEmpty or
		// iLastTalkNo.
		C_TALKWINDOW.goTap.SetActive (false);	//規定の処理より手前なので、規定のタップを邪魔しないように
		ctrlViewChgOff ();						//ボタンを消す
		gcGame.c_Footer.goBackLeft.SetActive (true);	//ボタン表示
		gcGame.c_Footer.goBackRight.SetActive (true);
		//アイテムズームならアイテム戻るを表示させる
		if (bItemFlg == true) {
			// The bindings are the same for either table: both back buttons re-run ctrlItemChoice
			// for the zoomed item.
			if (bCommon == true) {
				MyMethod.setBm (ref gcGame.c_Footer.goBackLeft, "ctrlItemChoice" , EnumBtnTarget.SceneManager , new string[2] { gcItem.chkTargetItemNum (gcGame.strNowZmItemName).ToString () , gcGame.strNowZmItemName });
				MyMethod.setBm (ref gcGame.c_Footer.goBackRight, "ctrlItemChoice" , EnumBtnTarget.SceneManager , new string[2] { gcItem.chkTargetItemNum (gcGame.strNowZmItemName).ToString () , gcGame.strNowZmItemName });
			}else{
				MyMethod.setBm (ref gcGame.c_Footer.goBackLeft, "ctrlItemChoice" , EnumBtnTarget.SceneManager , new string[2] { gcItem.chkTargetItemNum (gcGame.strNowZmItemName).ToString () , gcGame.strNowZmItemName });
				MyMethod.setBm (ref gcGame.c_Footer.goBackRight, "ctrlItemChoice" , EnumBtnTarget.SceneManager , new string[2] { gcItem.chkTargetItemNum (gcGame.strNowZmItemName).ToString () , gcGame.strNowZmItemName });
			}
		}

		string[,] s;	//共通かステージcsvか振り分け
		if (bCommon == false) {
			s = strStgLoadText;
		}else{
			s = strCommonLoadText;
		}

		// Converts '@' in the table itself, exactly as setTalkCtrl does.
		s [iTalkNo , 0] = s [iTalkNo , 0].Replace ('@', '\n');//csv上で「@」は改行として動くので
		//文、モード取得  arg2が立ち絵No
		if ( s [iTalkNo, 1] == "0" || s [iTalkNo, 3] == "1" ) {		//立ち絵有りモード
			C_TALKWINDOW.uilFullLabel.text = s [iTalkNo, 0];			//文を代入
			C_TALKWINDOW.goFullLabel.SetActive (true);

			C_TALKWINDOW.goWindow.SetActive (true);						//ウィンドウオープン
			if (s [iTalkNo, 3] == "1") {													//立ち絵表示
				if (s [iTalkNo, 2] == "1") {	//major
					C_TALKFULLBODY.uisFullFace.spriteName = "charaface1_1";
				} else {	//minor
					C_TALKFULLBODY.uisFullFace.spriteName = "charaface" + s [iTalkNo, 2];
				}
				C_TALKFULLBODY.goFull.SetActive (true);
				C_TALKFULLBODY.goFullFace.SetActive (true);
			}
		} else {
			C_TALKWINDOW.uilIconLabel.text = s [iTalkNo, 0];			//文を代入
			C_TALKWINDOW.goIconLabel.SetActive (true);

			C_TALKWINDOW.goWindow.SetActive (true);						//ウィンドウオープン
			if (s [iTalkNo, 1] == "1") { //キャラちゃん
				C_TALKICON.uisIcon.spriteName = "charawindow01";
				if (s [iTalkNo, 2] == "1") {	//顔が変化する系	major 
					C_TALKICON.uisIconFace.spriteName = "charawindow01_1_1";
				} else {	//minor 
					C_TALKICON.uisIconFace.spriteName = "charawindow01_"	+ s [iTalkNo, 2];
				}
				C_TALKICON.goIconFace.SetActive (true);
			} else if( s [iTalkNo, 2] != string.Empty ) { //キャラちゃん以外が変化する系　major
				C_TALKICON.uisIcon.spriteName = "charawindow" + int.Parse(s [iTalkNo, 1]).ToString( "00" ) + "_" + s [iTalkNo, 2];//charawindow02_2みたいな感じ
			}else{	//キャラちゃん以外が変化しない系	minor
				C_TALKICON.uisIcon.spriteName = "charawindow" + int.Parse(s [iTalkNo, 1]).ToString ("00");
			}
			C_TALKICON.goIcon.SetActive (true);
		}
		// Runs after the line is displayed, with the row and table flag.
		setTalkCtrlNonTapOption ( iTalkNo , bCommon );	//オプション演出
	}
	public virtual void setTalkCtrlNonTapOption( int iTalkNo , bool bCommon = false ){

	}

	//アイテム入手時のズームで受け取る場合の処理
	public virtual void setTalkEndItemZoom( string[] strArrArg ){
		// Restores buttons according to item-zoom state, then re-runs ctrlItemChoice for the
		// zoomed item. Depending on its selection state, that zooms it out, zooms it in, or
		// selects it.
		setTalkInit ();
		goTalkTapEmpty.SetActive (false);			//UI操作を無効に
		if (gcGame.bZmItem == true) {
			ctrlViewChgZmItem ();
		}else{
			ctrlViewChgBtn( iNowBgNum , false , false);	//遷移先ボタン再セット
		}
		C_TALKWINDOW.goTap.SetActive (true);	//アイテムズームからは会話無いだろうからタップ調節できることにしました。
		ctrlItemChoice ( new string[2]{ gcItem.chkTargetItemNum (gcGame.strNowZmItemName).ToString () , gcGame.strNowZmItemName } );
		setTalkEndItemZoomOption ( strArrArg );	//オプション演出
	}
	public virtual void setTalkEndItemZoomOption( string[] strArrArg ){}	//オプション


	//ズームBg用追加処理
	public virtual void setZmBg3UnderFloor( string[] strArrArg ){
		// The view name is set before ctrlZmStartViewChg because that call immediately picks the
		// talk from it, here common row 4. Both argument elements are required; "0" hides the sake
		// or the stone.
		gcGame.strZmViewName = "Yukashita";	//ズーム名をセットして会話を分ける
		ctrlZmStartViewChg();

		//床下を生成
		goTmp = MyMethod.setInstantiate ("Game/Bg3/BgZm3UnderFloor");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		if( strArrArg[0] == "0" ){	//日本酒表示/非表示
			goTmp.transform.FindChild ("Sake").gameObject.SetActive (false);
		}

		if( strArrArg[1] == "0" ){	//石表示/非表示
			goTmp.transform.FindChild ("Ishi").gameObject.SetActive (false);
		}
		goTmp = null;
	}

	//床下に日本酒があったときに
	public virtual void tapUnderFloorSake(){
		// Only stages 1 to 3 respond: a cancel sound and common row 5.
		if( gcPP.iChallengeStgNum <= 3 ){
			gcAudio.setOneShot ("cancel");
			setTalkCtrl ( 5 , true );
		}
	}

	//床下に石があったときに
	public virtual void tapUnderFloorIshi(){
		// Only stages 1 to 6 respond: a cancel sound and common row 6.
		if( gcPP.iChallengeStgNum <= 6 ){
			gcAudio.setOneShot ("cancel");
			setTalkCtrl ( 6 , true );
		}
	}

	//流し台をタップしたら
	public virtual void tapBg3Nagashidai(){
		// Always gives the cancel sound and common row 9.
		gcAudio.setOneShot ("cancel");
		setTalkCtrl ( 9 , true );
	}

	//冷蔵庫をタップしたら
	public virtual void setZmBg3Reizouko(){
		// Sets the Reizouko view name before starting the zoom, so common row 8 is shown, then
		// adds the fridge zoom prefab. ctrlZmEndViewChg clears it through the ZmView tag.
		gcGame.strZmViewName = "Reizouko";	//ズーム名をセットして会話を分ける
		ctrlZmStartViewChg();

		//生成されたズーム演出の破棄はctrlZmEndViewChgで行う

		goTmp = MyMethod.setInstantiate ("Game/Bg3/BgZm3Reizouko");
		MyMethod.setParrent( ref goTmp,ref gcGame.goPanel1, "Under" );

		goTmp = null;
		setZmBg3ReizoukoOption ();
	}
	//冷蔵庫をタップしたら	オプション
	public virtual void setZmBg3ReizoukoOption(){
	}
	//youkai出現SE再生とそれを止める用
	public virtual void setYoukaiSE( float fStopTime = 1f ){
		// Locks input and plays the sound. The coroutine is started by name with its single
		// argument, so the default 1 second unlocks input and stops the sound one second later.
		gcGame.setAllNotActive( true );
		gcAudio.setOneShot ("youkai");
		StartCoroutine ("scYoukaiSE" , fStopTime);
	}
	IEnumerator scYoukaiSE( float fStopTime = 1f ){
		yield return new WaitForSeconds( fStopTime );
		gcGame.setAllNotActive( false );
		gcAudio.stopOneShot ();
	}
	/// <summary>
	/// Waits, unlocks input, and stops the one-shot only when asked.
	/// </summary>
	protected virtual IEnumerator scAllNotActiveFalse( float fStopTime = 1f , bool bStopOneShot = false ){
		yield return new WaitForSeconds( fStopTime );
		gcGame.setAllNotActive( false );
		if (bStopOneShot) {
			gcAudio.stopOneShot ();
		}
	}

	/// <summary>
	/// These tap handlers each play the cancel sound and open a fixed common row: concent 10,
	/// bucket 11, bath 12, alcove 13, frame 14, toilet 15.
	/// </summary>
	public virtual void tapConcent(){
		gcAudio.setOneShot ("cancel");
		setTalkCtrl (10, true);
	}
	public void tapBg5Oke(){
		gcAudio.setOneShot ("cancel");
		setTalkCtrl (11, true);
	}
	public void tapBg5Bath(){
		gcAudio.setOneShot ("cancel");
		setTalkCtrl (12, true);
	}
	public void tapBg6Tokonoma(){
		gcAudio.setOneShot ("cancel");
		setTalkCtrl (13, true);
	}
	public void tapBg6Gakubuti(){
		gcAudio.setOneShot ("cancel");
		setTalkCtrl (14, true);
	}
	public void tapBg7Benki(){
		gcAudio.setOneShot ("cancel");
		setTalkCtrl (15, true);
	}

	//妖怪表示
	public void genMonster( string strMonsterName ){
		// Loads "Game/Monster/" + name + "Monster" onto goPanel2; "Nurikabe", for example, loads
		// "Game/Monster/NurikabeMonster". Only the latest instance is held in goMonster.
		goMonster = MyMethod.setInstantiate ("Game/Monster/" + strMonsterName + "Monster");
		MyMethod.setParrent (ref goMonster, ref gcGame.goPanel2 , "Under");
	}

	//妖怪 消える	アルファ操作
	public void setMonsterAlphaReverse(){
		// Plays the monster's alpha tween backwards to fade it out.
		goMonster.GetComponent<TweenAlpha> ().PlayReverse ();	//見えなくする
	}
	//妖怪 消える	スケール操作
	public void setMonsterScaleReverse(){
		goMonster.GetComponent<TweenScale> ().PlayReverse ();	//見えなくする
	}

	//生成した妖怪破棄
	public void destroyMonster(){
		// Destroys the held monster, clears the reference and releases unused assets.
		Destroy (goMonster);
		goMonster = null;
		Resources.UnloadUnusedAssets ();
	}

	public void endYoukaiAppearSE(){	//通常登場演出SE終了
		// Both end callbacks only unlock input.
		gcGame.setAllNotActive (false);	//操作受付再開
	}

	public void endYoukaiFadeOutSE(){	//通常退場演出SE終了
		gcGame.setAllNotActive (false);	//操作受付再開
	}

	public void setYoukaiAppearFlush()
	{	//flush演出をPanel1に生成
		// Sets the appear-flush state to 1 and leaves goTmp pointing at the flush instance;
		// setYoukaiAppearOpt overwrites it straight away.
		gcGame.iYoukaiAppearFlushType = 1;	//妖怪生成中フラグ
		goTmp = MyMethod.setInstantiate ("Game/Monster/YoukaiAppearFlush");
		MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1 , "Under");
	}

	public void setYoukaiAppearAlpha( ref TweenAlpha twaTarget )
	{	//alpha移動共通処理
		// Resets the given tween and sets it to run once from 0.3 to 1 alpha over 2 seconds. It
		// does not start the tween.
		twaTarget.ResetToBeginning();	//取り直しの場合もあるので一時保存せず直参照
		twaTarget.from = 0.3f;
		twaTarget.to = 1f;
		twaTarget.duration = 2f;
		twaTarget.style = UITweener.Style.Once;
	}

	//各妖怪固有の光生成等
	public void setYoukaiAppearOpt( string strTargetYoukai ){
		// Creates the flash and the "<name>Fire" prefab, both on goPanel1.
		setYoukaiAppearFlush ();
		goTmp = MyMethod.setInstantiate ("Game/Monster/" + strTargetYoukai + "Fire");
		MyMethod.setParrent ( ref goTmp, ref gcGame.goPanel1, "Under" );
		goTmp = null;	//不要な参照破棄
	}

	public void setYoukaiAppearEndBase( string strTargenYoukai , bool bSendMessage = true ){	//妖怪出し終わる時の名前の後ろにFireとClone付いている奴の基本消し方
		StartCoroutine ( scYoukaiAppearEndBase ( strTargenYoukai , bSendMessage ) );
	}
	IEnumerator scYoukaiAppearEndBase( string strTargenYoukai , bool bSendMessage = true ){
		// Timeline: wait 2 seconds, fade the appear sound over 1 second, fade the
		// "<name>Fire(Clone)" object from 1 to 0 over 1 second, set state 3, then destroy the fire
		// after that second; about 3 seconds in all.
		yield return new WaitForSeconds ( 2f );
		gcAudio.stopYoukaiAppearSE ( 1f , bSendMessage );		//1秒減衰のSE停止//出現終了をSceneManagerに知らせるか
		goTmp = GameObject.Find ( strTargenYoukai + "Fire(Clone)" ).gameObject;
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		twaTmp.duration = 1f;
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.ResetToBeginning();	//今の位置から始める
		twaTmp.enabled = true;
		gcGame.iYoukaiAppearFlushType = 3;	//シーンマネージャ見てね
		yield return new WaitForSeconds ( 1f );		//透明になるまで待ってから処理再開
		Destroy (goTmp);	//生成されたやつ破棄
		twaTmp = null;		//変数の破棄
		goTmp = null;		//変数の破棄
	}
	//ギャラリー獲得時はBGMが面倒になるので、別のにしてます
	public void setYoukaiAppearEndBaseGallery( string strTargenYoukai , bool bSendMessage = true ){	//妖怪出し終わる時の名前の後ろにFireとClone付いている奴の基本消し方
		StartCoroutine ( scYoukaiAppearEndBaseGallery ( strTargenYoukai , bSendMessage ) );
	}
	IEnumerator scYoukaiAppearEndBaseGallery( string strTargenYoukai , bool bSendMessage = true ){
		// Same timeline as the normal version except the appear sound fades over 4 seconds.
		yield return new WaitForSeconds ( 2f );
		gcAudio.stopYoukaiAppearSE ( 4f , bSendMessage );		//4秒減衰のSE停止//出現終了をSceneManagerに知らせるか
		goTmp = GameObject.Find ( strTargenYoukai + "Fire(Clone)" ).gameObject;
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		twaTmp.duration = 1f;
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.ResetToBeginning();	//今の位置から始める
		twaTmp.enabled = true;
		gcGame.iYoukaiAppearFlushType = 3;	//シーンマネージャ見てね
		yield return new WaitForSeconds ( 1f );		//透明になるまで待ってから処理再開
		Destroy (goTmp);	//生成されたやつ破棄
		twaTmp = null;		//変数の破棄
		goTmp = null;		//変数の破棄
	}

	/// <summary>
	/// Returns true when at least one gallery slot for this name was still "0", marking each such
	/// slot through setPPGalleryState. Slots are 1-based, so slot 22 reads index 21. When the
	/// gallery is complete, or the name is unknown, nothing changes and false is returned.
	/// </summary>
	public bool getBoolChkGetGalleryState( string strYoukaiName ){
		bool bOut = false;
		//コンプ済ではない
		if (gcPP.iGalleryComp != 1) {
			switch (strYoukaiName) {
			case "Umbrella":
				int iTmpGalleryNo = 22;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Lantern":
				iTmpGalleryNo = 1;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Nurikabe":
				iTmpGalleryNo = 2;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Azukiarai":
				iTmpGalleryNo = 3;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Aburasumasi":
				iTmpGalleryNo = 23;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Nurari":
				iTmpGalleryNo = 5;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Mokumokuren":
				iTmpGalleryNo = 4;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Turube":
				iTmpGalleryNo = 6;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			// Composite names cover several slots and check each one. For example, "Stg5Bg5" with
			// slot 12 at "1" and 13 at "0" marks only 13 and returns true.
			case "Stg4Bg3":
				iTmpGalleryNo = 7;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				iTmpGalleryNo = 8;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				iTmpGalleryNo = 9;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Noppera":
				iTmpGalleryNo = 10;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Yukionna":
				iTmpGalleryNo = 11;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Stg5Bg5":
				iTmpGalleryNo = 12;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				iTmpGalleryNo = 13;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Stg5Bg6":
				iTmpGalleryNo = 14;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				iTmpGalleryNo = 15;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Onibi":
				iTmpGalleryNo = 24;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Kanbari":
				iTmpGalleryNo = 16;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Miage":
				iTmpGalleryNo = 17;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Wa":
				iTmpGalleryNo = 18;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Stg7Bg4":
				iTmpGalleryNo = 19;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				iTmpGalleryNo = 20;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Gyuuki":
				iTmpGalleryNo = 21;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			case "Buruburu":
				iTmpGalleryNo = 25;
				if ( gcPP.strArrGalleryState [ iTmpGalleryNo - 1 ] == "0" ) {
					gcPP.setPPGalleryState ( iTmpGalleryNo );
					bOut = true;
				}
				break;
			}
		}
		return bOut;
	}

	//ギャラリー獲得演出
	public void setGalleyCutIn( string strCutInName ){
		// Records the cut-in name. After 1 second it locks input and adds "Game/GalleryCutIn/" +
		// name to goPanel5.
		gcGame.strLastGalleryEffectName = strCutInName;
		StartCoroutine ( "scSetGalleyCutIn" , strCutInName );
	}
	IEnumerator scSetGalleyCutIn( string strCutInName ){
		yield return new WaitForSeconds ( 1f );
		gcGame.setAllNotActive (true);
		goTmp = MyMethod.setInstantiate ("Game/GalleryCutIn/" + strCutInName);
		MyMethod.setParrent( ref goTmp , ref gcGame.goPanel5, "Under" );
		goTmp = null;
	}

	//ギャラリーカットイン終了
	public void endGalleryGetCutIn(){
		// Removes every GalleryCutIn-tagged object, unlocks input, then runs the subclass hook.
		MyMethod.setDestroyTag ("GalleryCutIn");
		gcGame.setAllNotActive(false);
		endGalleryGetCutInOpt ();
	}

	public virtual void endGalleryGetCutInOpt(){}

	//ステージクリア画面遷移
	public void setStgClear(){
		// Locks input and hides the Footer under goPanel4. The cleared stage is raised only when
		// higher: with 4 cleared, replaying stage 2 keeps 4, while clearing stage 5 stores 5. One
		// second later the scene changes to StgClearScene.
		gcGame.setAllNotActive ( true );
		gcGame.goPanel4.transform.FindChild ("Footer").gameObject.SetActive(false);
		//クリア済みな場合はクリアステージ番号を更新しない
		if (gcPP.iClearStgNum < gcPP.iChallengeStgNum) {
			gcPP.setPPClearStgNum ( gcPP.iChallengeStgNum );
		}
		StartCoroutine ( "scStgClear");
	}
	IEnumerator scStgClear(){
		yield return new WaitForSeconds (1f);
		gcApp.setSceneMove (new string[]{ "StgClearScene" } );
	}
}
