/*
 * Runs stage 2 of a room-by-room exploration game as a StgBase subclass: per background number it
 * adds stage objects, wires footer navigation, and drives two encounters, Nurikabe behind the back
 * sliding door of room 4 (Bg8) and Azukiarai at the washbasin (Bg5), plus the item pickups and
 * talks tied to them. Progress lives in the bool fields. Taps, tween finish callbacks and
 * coroutines set them, and the addSetBgNOption methods read them each time a view is rebuilt, so
 * prefabs reappear in the right state after moving away and back. Instances are found again either
 * through fields (goNurikabe, goDryer, goBg4Sayo) or by their "(Clone)" names through
 * GameObject.Find.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyLibrary;

/// <summary>
/// Overrides StgBase hooks and adds the tap handlers and coroutines that stage 2 prefabs call by
/// name.
/// </summary>
public class Stg2 : StgBase {

	//---------------------------
	//変数定義
	//---------------------------
	private GameObject goBg2MoveBtnBg6=null;//見上げボタン
	/// <summary>
	/// Stays false until setTitleEndAct runs, so the look-up button is never shown during the
	/// opening.
	/// </summary>
	private bool bTitleEnd=false;//オープニング終了_f

	//隣の部屋
	private bool bBg4FusumaActOk=false;//調べ可_f
	/// <summary>
	/// Raised when Nurikabe appears so that the next view change stops the one-shot sound once and
	/// clears the flag.
	/// </summary>
	private bool bNurikabeAppearSE=false;//塗壁出現SE_f

	//隣の部屋
	private bool bNurikabeAppearTap=false;//塗壁タップ(出現開始)_f
	/// <summary>
	/// Set when spirit sight starts at Bg8 in room 4 before the eye tap; tapBg4Sayo requires it.
	/// </summary>
	private bool bNurikabeReishi=false;//霊視後_f
	/// <summary>
	/// Makes talk 2 play only on the first Bg8 visit in room 4 while the door is still closed.
	/// </summary>
	private bool bNurikabeTalk1=false;//塗壁会話1_f
	/// <summary>
	/// Set near the end of scNurikabeExit; afterwards Bg8 no longer creates Nurikabe and Bg4 no
	/// longer creates Sayo.
	/// </summary>
	private bool bNurikabe=false;//塗壁対処完了_f
	/// <summary>
	/// Decides which door prefab Bg8 builds and whether its move button is shown; set once by
	/// tapBg8DoorOpen.
	/// </summary>
	private bool bNurikabeDoorOpen=false;//塗壁扉開く_f
	/// <summary>
	/// Created only by addSetBg8Option in room 4 while bNurikabe is false; setNurikabeAppear,
	/// setNurikabeEyeOff, tapNurikabeEye and scNurikabeExit all dereference it.
	/// </summary>
	private GameObject goNurikabe;
	/// <summary>
	/// Kept so talk 4 in setTalkCtrlOption can destroy this exact instance.
	/// </summary>
	private GameObject goBg4Sayo;//(部屋：渡り廊下)
	/// <summary>
	/// Kept so destroyViewItem("Dryer") can remove the shown dryer.
	/// </summary>
	private GameObject goDryer;
	
	//洗面台の部屋
	private bool bAzukiaraiAppearTap=false;//洗い-タップ(出現開始)_f
	/// <summary>
	/// Marks that the first post-appearance talk (10) has played, so later taps move on to the
	/// bean-strainer checks.
	/// </summary>
	private bool bAzukiAraiTalk=false;//洗い-会話中_f
	/// <summary>
	/// Set when the Azukiarai fade ends; Bg5 then shows the strainer and, if not yet taken, Aube1
	/// instead of the creature.
	/// </summary>
	private bool bAzukiaraiExit=false;//洗い-退散済_f


	//---------------------------
	//Main処理
	//---------------------------
	/// <summary>
	/// Awake常時処理
	/// </summary>
	public override void StgAwake(){
		// Resolved once at Awake so ctrlViewChgBtn2 can rebind it without searching again.
		goBg2MoveBtnBg6 = gcGame.goBg2MoveBtn.transform.FindChild("Bg6Move").gameObject;
	}

	/// <summary>
	/// オープニング終了後 口寄せ部屋
	/// </summary>
	public override void setTitleEndAct(){
		bTitleEnd=true;
	}

	/// <summary>
	/// ビュー変更(続・ボタンエリア) 調べ箇所
	/// </summary>
	public override void ctrlViewChgBtn2(){
		// Left and right footer buttons send "setBg" with "1" and "3" to the scene manager; the
		// final false is passed through to setBm as is.
		gcGame.c_Footer.goLeft.SetActive(true);
		MyMethod.setBm(ref gcGame.c_Footer.goLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{"1"}, false);

		gcGame.c_Footer.goRight.SetActive(true);
		MyMethod.setBm(ref gcGame.c_Footer.goRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{"3"}, false);

		//見上げボタン
		if(bTitleEnd){
			gcGame.goBg2MoveBtn.SetActive(true);
			// This button gets two arguments, "8" and "6", unlike the single value used by the
			// footer buttons.
			MyMethod.setBm(ref this.goBg2MoveBtnBg6, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{"8","6"}, false);
		}
	}
	
	//正座で少女を迎える準備が・・・
	public void setDoorCloseTalk(){
		// Plays talk 10 as an ordinary, non-common line.
		setTalkCtrl(10);
	}

	/// <summary>
	/// ビュー変更(続・ボタンエリア) 個別
	/// ビュー変更ボタン_個別(オプション)
	/// </summary>
	/// <param name="iBgNum">Bgナンバー</param>
	public override void ctrlViewChgBtnOption(int iBgNum){
		switch(iBgNum){
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				break;
			case 9:
				break;
			case 10:
				break;
			case 11:
				break;
			default:
				break;
		}
		
		// Whatever background is chosen, a pending Nurikabe appearance sound is cut on the first
		// view change after the eye tap, and only that once.
		if(bNurikabeAppearSE) {
			bNurikabeAppearSE=false;
			gcAudio.stopOneShot();
		}
	}

	/// <summary>
	/// (オプション)セットBg1
	/// </summary>
	public override void addSetBg1Option(){

	}

	/// <summary>
	/// (オプション)セットBg2
	/// </summary>
	public override void addSetBg2Option(){

	}

	/// <summary>
	/// (オプション)セットBg3
	/// </summary>
	public override void addSetBg3Option(){
		// The Bg3 strainer appears only until it is picked up; destroyViewItem removes it by its
		// clone name.
		if (!gcItem.chkTargetItemGet("AzukiZaru")) {
			goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg2AzukiZaru");
			MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
			goTmp = null;
		}
	}

	/// <summary>
	/// (オプション)セットBg4
	/// </summary>
	public override void addSetBg4Option(){
		//塗壁
		if(bNurikabeAppearTap && !bNurikabe && !bBg4FusumaActOk){
			// Sayo shows only between the eye tap and either examining her (bBg4FusumaActOk) or
			// resolving Nurikabe (bNurikabe).
			goBg4Sayo = MyMethod.setInstantiate("Game/Bg4/Bg4Stg2Sayo");
			MyMethod.setParrent(ref goBg4Sayo,ref gcGame.goPanel1,"Under");
		}

		//ドライヤー
		if (!gcItem.chkTargetItemGet("Dryer")){//ドライヤー取っていない場合
			// Before pickup the dryer is shown; after pickup the plugged-in dryer is shown only
			// once DryerConcent is owned, which tapConcent grants.
			goDryer = MyMethod.setInstantiate("Game/Bg4/Bg4Stg2Dryer");
			MyMethod.setParrent(ref goDryer,ref gcGame.goPanel1,"Under");
		} else {
			if (gcItem.chkTargetItemGet("DryerConcent")) {//ドライヤーのコンセント取っている場合
				goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg2DrierConcent");
				MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
				goTmp = null;
			}
		}
	}

	/// <summary>
	/// (オプション)セットBg5
	/// </summary>
	public override void addSetBg5Option(){
		//アズキアライ(洗面台)
		if(bAzukiaraiAppearTap && !bAzukiaraiExit) {//アズキアライタップ後 & アズキアライ退散「未」の場合
			// Rebuilt Azukiarai: its three part tweens are enabled and the root sprite is set to
			// opaque white (255,255,255,255), so it appears as it does after the tap.
			goTmp = MyMethod.setInstantiate("Game/Bg5/Bg5Stg2AzukiArai");
			MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
			goTmp.transform.FindChild("Body").gameObject.GetComponent<TweenScale>().enabled=true;
			goTmp.transform.FindChild("TopArm").gameObject.GetComponent<TweenScale>().enabled=true;
			goTmp.transform.FindChild("UnderArm").gameObject.GetComponent<TweenScale>().enabled=true;
			goTmp.GetComponent<UISprite>().color=new Color32(255,255,255,255);
			goTmp = null;
		}else{
			//アズキアライ退散時
			if(bAzukiaraiExit){
				//小豆ザル追加
				goTmp = MyMethod.setInstantiate("Game/Bg5/Bg5Stg2AzukiZaru");
				MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
				goTmp = null;
				//燕脂
				if(!gcItem.chkTargetItemGet("Aube1")){
					goTmp = MyMethod.setInstantiate("Game/Bg5/Bg5Stg2Aube1");
					MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
					goTmp = null;
				}
			}
		}
	}

	/// <summary>
	/// (オプション)セットBg8
	/// </summary>
	public override void addSetBg8Option(){
		//隣の部屋:[裏引戸]塗壁
		if (gcGame.iRoomNum==4){
			if(!bNurikabe){//対処済_f
				goNurikabe = MyMethod.setInstantiate("Game/Bg8/Bg8Stg2Nurikabe");
				MyMethod.setParrent(ref goNurikabe,ref gcGame.goPanel1,"Under");
				// If the eye was already tapped, Nurikabe's children are switched on at once with
				// the eye opaque instead of waiting for spirit sight.
				if(bNurikabeAppearTap){
					setNurikabeAppear();
				}
			}

			//扉
			if(bNurikabeDoorOpen) {
				goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8OpenDoor");
			}else{
				goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8CloseOpenDoor");
			}
			
			MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
			goTmp = null;

		}
	}

	/// <summary>
	/// 扉を開く
	/// </summary>
	public void tapBg8DoorOpen() {
		// Guarded by the flag so repeated taps neither replay the sound nor restart the tweens;
		// view buttons stay hidden until onNurikabeDoorOpen.
		if (!bNurikabeDoorOpen){
			bNurikabeDoorOpen=true;
			gcAudio.setOneShot("hiraku");
			gcGame.setAllNotActive(true);
			//[アニメーション]扉開き
			goTmp = GameObject.Find("Bg8CloseOpenDoor(Clone)");
			goTmp.transform.FindChild("Right").gameObject.GetComponent<TweenPosition>().enabled=true;//右戸
			TweenPosition twpTmp = goTmp.transform.FindChild("Left").gameObject.GetComponent<TweenPosition>();
			twpTmp.enabled=true;//左戸
			// Only the left door tween's finish is hooked, so the restore timing follows the left
			// door.
			EventDelegate.Set(twpTmp.onFinished, onNurikabeDoorOpen);
			twpTmp=null;
		}
	}
	//(call:tapBg8DoorOpen)
	public void onNurikabeDoorOpen()
	{
		// Runs once the door has slid open: shows the Bg8 move button and re-enables the view
		// buttons hidden by tapBg8DoorOpen.
		gcGame.goBg8MoveBtn.SetActive(true);
		gcGame.setAllNotActive(false);
	}
	
	/// <summary>
	/// ビュー変更ボタン(個別)
	/// </summary>
	public override void ctrlViewChgBtn8(){

		//移動先4・6の場合は戻るボタンのみ
		if (gcGame.iBg2MoveNum==4 || gcGame.iBg2MoveNum==6){
			gcGame.c_Footer.goBackLeft.SetActive(true);
			gcGame.c_Footer.goBackRight.SetActive(true);
			MyMethod.setBm(ref gcGame.c_Footer.goBackLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{"2"}, false);
			MyMethod.setBm(ref gcGame.c_Footer.goBackRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{"2"}, false);
		}else{
			gcGame.c_Footer.goLeft.SetActive(true);
			// Otherwise left and right both send the current room number, so either side returns
			// to that room's view.
			MyMethod.setBm(ref gcGame.c_Footer.goLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{gcGame.iRoomNum.ToString()}, false);
			
			gcGame.c_Footer.goRight.SetActive(true);
			MyMethod.setBm(ref gcGame.c_Footer.goRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[]{gcGame.iRoomNum.ToString()}, false);

			
			// In room 4 the move button waits for the door to open; other rooms get it right away.
			if (gcGame.iRoomNum==4){
				if (bNurikabeDoorOpen){
					gcGame.goBg8MoveBtn.SetActive(true);
				}else{
					//初回のみ会話
					if (!bNurikabeTalk1) {
						bNurikabeTalk1=true;
						setTalkCtrl(2);
					}
				}
			}else{
				gcGame.goBg8MoveBtn.SetActive(true);
			}
		}
	}

	/// <summary>
	/// (オプション)トーク制御。トークＮｏ判定
	/// </summary>
	/// <param name="iTalkNo">トークナンバー</param>
	/// <param name="bCommon">"common_"の台詞の場合:true</param>
	public override void setTalkCtrlOption(int iTalkNo, bool bCommon=false){
		// Talk 4 is the Sayo talk started by tapBg4Sayo; when it opens, her instance is destroyed
		// and unused assets are unloaded.
		if (iTalkNo == 4 && bCommon == false){
			Destroy(goBg4Sayo);
			goBg4Sayo = null;
			Resources.UnloadUnusedAssets();
		}
		else if (iTalkNo == 20 && bCommon == false){
			//アズキアライ消滅
			goTmp = GameObject.Find("Bg5Stg2AzukiArai2(Clone)");
			TweenAlpha twaAzukiA = goTmp.GetComponent<TweenAlpha>();
			twaAzukiA.enabled=true;
			EventDelegate.Set(twaAzukiA.onFinished, onTwaAzukiArai);
			goTmp=null;
			twaAzukiA=null;
		}
	}

	/// <summary>
	/// (オプション)トークエンド
	/// </summary>
	/// <param name="strArrArg[0]">台詞No</param>
	/// <param name="strArrArg[1]">"0"の場合のみ判定</param>
	public override void setTalkEndOption(string[] strArrArg){
		// Only auto-scroll endings ("0") are handled; talk 27 ending that way clears the stage.
		if("0"==strArrArg[1]){
			switch(strArrArg[0]){
				case "27":
					setStgClear();
					break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// (オプション)破壊時
	/// </summary>
	/// <param name="strItemName">アイテム名・欠片を含めたデータ名</param>
	public override void destroyViewItem(string strItemName){
		// Called after a pickup with the item ID; unknown IDs fall through, but the asset unload
		// below still runs.
		switch (strItemName){
			case "Dryer":
				Destroy(goDryer);
				goDryer=null;
				break;
			case "AzukiZaru":
				goTmp = GameObject.Find("Bg3Stg2AzukiZaru(Clone)");
				Destroy(goTmp);
				goTmp=null;
				break;
			case "Aube1":
				goTmp = GameObject.Find("Bg5Stg2Aube1(Clone)");
				Destroy(goTmp);
				goTmp=null;
				break;
			default:
				break;
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// ビュー変更アイテム取得
	/// 台詞開始前にビュー変更
	/// </summary>
	/// <param name="strArrArg[0]">品目ID</param>
	public override void ctrlGetItem(string[] strArrArg){
		//ドライヤーのコンセントは効果音なしで取得
		if (strArrArg[0] == "DryerConcent") {
			gcItem.getItemCommonNonSE(strArrArg[0]);
		}else{
			gcItem.getItemCommon(strArrArg[0]);
			gcItem.setZmItem(strArrArg[0]);
			destroyViewItem(strArrArg[0]);
			ctrlViewChgZmItem();
		}
		
		switch(strArrArg[0]){
			case "Dryer":
				setTalkCtrl(1);
				//コンセントボタン出現
				goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4BtnConcent");
				MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
				goTmp=null;
				break;
			case "DryerConcent":
				setTalkCtrl(8);
				break;
			case "AzukiZaru":
				setTalkCtrl(18);
				break;
			case "Aube1":
				setTalkCtrl(21);
				break;
			default:break;
		}
	}

	/// <summary>
	/// (オプション)アイテムズームでそれぞれの台詞
	/// </summary>
	/// <param name="strItemName"></param>
	public override void ctrlZmItemChoiceOption(string strItemName){
		// Each stage item has its own zoom line started through setTalkCtrlNonTap(true, n); other
		// names play nothing.
		switch (strItemName) {
			case "Dryer":
				setTalkCtrlNonTap(true,32);
				break;
			case "DryerConcent":
				setTalkCtrlNonTap(true,31);
				break;
			case "AzukiZaru":
				setTalkCtrlNonTap(true,30);
				break;
			case "Aube1":
				setTalkCtrlNonTap(true,33);
				break;
		}
	}
	
	/// <summary>
	/// トークエンド
	/// </summary>
	/// <param name="strArrArg">"0"：オートスクロールのエンド</param>
	public override void setTalkEnd(string[] strArrArg){
		// The view is restored (zoomed item or current background buttons) before setTalkEndOption
		// runs, so a stage clear from talk 27 happens after that refresh.
		setTalkInit();
		goTalkTapEmpty.SetActive(false);
		
		if (gcGame.bZmItem){
			ctrlViewChgZmItem();
		}else{
			ctrlViewChgBtn(iNowBgNum, false, false);
		}

		setTalkEndOption(strArrArg);
	}
	
	/// <summary>
	/// トークエンドアイテム取得時(オプション)
	/// </summary>
	/// <param name="strArrArg">"0"：オートスクロールのエンド</param>
	public override void setTalkEndItemGetOption(string[] strArrArg){
		//「燕脂」はすぐに次の会話へ続く
		if("0"==strArrArg[1]) {
			switch(strArrArg[0]){
				case "21":
					gcGame.setAllNotActive(true);
					StartCoroutine("scAube1GetTalk");
					break;
			}
		}
	}
	/// <summary>
	/// 燕脂取得時の会話発生カウント後
	/// </summary>
	IEnumerator scAube1GetTalk() {
		//カウント
		yield return new WaitForSeconds(0.5f);
		//会話
		gcGame.setAllNotActive(false);
		setTalkCtrl(22);
	}



	//---------------------------
	//隣の部屋
	//---------------------------
	/// <summary>
	/// タップ-引戸ボタン
	/// </summary>
	public override void tapBg4Fusuma(){
		// bBg4FusumaDoorOpen and twpBg4Fusuma are inherited; each allowed tap flips the state and
		// plays the slide forward to open or in reverse to close.
		if (bBg4FusumaActOk){
			gcAudio.setOneShot("hiraku");
			if (bBg4FusumaDoorOpen) {
				bBg4FusumaDoorOpen = false;
				twpBg4Fusuma.PlayReverse();
			}else{
				bBg4FusumaDoorOpen = true;
				twpBg4Fusuma.PlayForward();
			}
			tapBg4FusumaOption();

			//スライド終了(onFinish)
			EventDelegate.Set(twpBg4Fusuma.onFinished,onTwpFusumaEnd);
			gcGame.setAllNotActive(true);//ビューボタン非表示
		}
	}
	
	/// <summary>
	/// (オプション)タップ-引戸ボタン
	/// </summary>
	public override void tapBg4FusumaOption(){

	}


	//---------------------------
	//サヨ:霊視
	//---------------------------
	/// <summary>
	/// タップ-サヨ
	/// </summary>
	public void tapBg4Sayo(){
		// Tapping Sayo does nothing until spirit sight was used at Bg8 in room 4.
		if (bNurikabeReishi){
			bBg4FusumaActOk=true;
			setTalkCtrl(4);
		}
	}

	/// <summary>
	/// (オプション)霊視ボタン長押し開始時
	/// </summary>
	public override void setReishiEffectOption(){
		//霊視波紋出現
		if (gcGame.iRoomNum == 4 && iNowBgNum == 8 && bNurikabeAppearTap == false){
			bNurikabeReishi = true;
			setNurikabeAppear();
		}else if(iNowBgNum==5 && bAzukiaraiAppearTap==false){//アズキアライ最初の霊視
			goTmp = MyMethod.setInstantiate("Game/Bg5/Bg5Stg2AzukiArai");
			MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
			goTmp.transform.FindChild("Body").gameObject.GetComponent<TweenScale>().enabled=true;
			goTmp.transform.FindChild("TopArm").gameObject.GetComponent<TweenScale>().enabled=true;
			goTmp.transform.FindChild("UnderArm").gameObject.GetComponent<TweenScale>().enabled=true;
			goTmp=null;
		}
	}

	/// <summary>
	/// (オプション)霊視ボタンから手を離した後
	/// </summary>
	public override void endReishiEffectOption(){
		//隣の部屋にて「塗壁」非表示
		if (gcGame.iRoomNum == 4 && iNowBgNum == 8 && bNurikabeAppearTap == false){
			// Releasing spirit sight hides Nurikabe again while its eye was never tapped.
			setNurikabeEyeOff();
		}else if(iNowBgNum==5 && bAzukiaraiAppearTap==false){//アズキアライ 霊視終了消滅
			goTmp = GameObject.Find("Bg5Stg2AzukiArai(Clone)");
			Destroy(goTmp);
			goTmp=null;
		}
	}


	//---------------------------
	//塗壁
	//---------------------------
	/// <summary>
	/// 霊視後の塗壁出現演出
	/// </summary>
	public void setNurikabeAppear(){
		// Both children are switched on; the eye is forced opaque only after the tap, so during
		// plain spirit sight it keeps its prefab colour.
		goTmp = goNurikabe.transform.FindChild("Nurikabe").gameObject;
		goTmp.SetActive(true);
		goTmp = goNurikabe.transform.FindChild("Eye").gameObject;
		goTmp.SetActive(true);

		//タップ時
		if (bNurikabeAppearTap){
			goTmp.GetComponent<UISprite>().color= new Color32(255,255,255,255);
		}

		goTmp = null;
	}
	/// <summary>
	/// タップ-塗壁目 (出現開始)
	/// </summary>
	public void tapNurikabeEye(){
		// First tap only: the flag is set before endReishiForcing, so the spirit-sight checks
		// already see the tap. The eye fade's finish chains endNurikabeAppear, then 2 s later
		// setNurikabeAppearFadeOut.
		if (!bNurikabeAppearTap){
			bNurikabeAppearTap=true;

			//塗壁登場演出
			gcAudio.playYoukaiAppearSE();//(SE)登場
			bNurikabeAppearSE=true;
			endReishiForcing();//霊視強制終了
			gcGame.setAllNotActive(true);
			
			TweenAlpha twaNurikabeEye = goNurikabe.transform.FindChild("Eye").gameObject.GetComponent<TweenAlpha>();
			EventDelegate.Set(twaNurikabeEye.onFinished, endNurikabeAppear);

			goTmp = MyMethod.setInstantiate("Game/Monster/NurikabeFire");
			MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");

			setYoukaiAppearFlush();
			twaNurikabeEye.enabled=true;
			twaNurikabeEye=null;
		}else{//2回目以降
			// Later taps matter only with DryerConcent selected; otherwise they do nothing.
			if (gcItem.chkTargetItemChoice("DryerConcent")){//ドライヤーのコンセント選択中
				gcGame.setAllNotActive(true);
				gcAudio.setOneShot("dryer2");
				StartCoroutine("scNurikabeExit");//退散演出
			}
		}
	}
	/// <summary>
	/// 塗壁出現演出終了
	/// </summary>
	public void endNurikabeAppear(){
		// Called from the eye fade's onFinished; the coroutine holds the appearance for 2 s before
		// fading the fire.
		StartCoroutine("scNurikabeAppearEnd");
	}
	//塗壁出現演出終了
	IEnumerator scNurikabeAppearEnd(){
		yield return new WaitForSeconds(2.0f);
		setNurikabeAppearFadeOut();
	}
	/// <summary>
	/// からの フェードアウト
	/// </summary>
	public void setNurikabeAppearFadeOut(){
		// The fire tween is reused as a 1 s fade from 1 to 0 and reset so it replays from full
		// opacity even after an earlier run.
		goTmp = GameObject.Find("NurikabeFire(Clone)").gameObject;
		TweenAlpha twaNurikabeFire = goTmp.GetComponent<TweenAlpha>();
		twaNurikabeFire.duration = 1.0f;
		twaNurikabeFire.from = 1f;
		twaNurikabeFire.to = 0f;
		twaNurikabeFire.ResetToBeginning();
		twaNurikabeFire.enabled=true;
		gcGame.iYoukaiAppearFlushType=3;
		twaNurikabeFire=null;
		goTmp = null;

		//ギャラリー取得済みの場合、カットイン
		bool bGalleyExist = false;
		// Gallery status is checked only when iClearNormal is 1; if already collected, the sound
		// stops over 4 s with a cut-in, otherwise over 1 s.
		if(gcPP.iClearNormal==1) {
			bGalleyExist=getBoolChkGetGalleryState("Nurikabe");
		}
		
		//既に取得済み
		if (bGalleyExist) {
			gcAudio.stopYoukaiAppearSE(4.0f,false);
			gcPP.chkPPGalleryComp();
			setGalleyCutIn("Stg2Nurikabe");
		}else{
			gcAudio.stopYoukaiAppearSE(1.0f,true);
		}
	
	}
	/// <summary>
	/// 塗壁・塗壁目 非表示
	/// </summary>
	public void setNurikabeEyeOff(){
		// Hides the eye and the body but keeps goNurikabe, so spirit sight can show them again.
		goNurikabe.transform.FindChild("Eye").gameObject.SetActive(false);
		goNurikabe.transform.FindChild("Nurikabe").gameObject.SetActive(false);
	}
	/// <summary>
	/// 塗壁退散演出
	/// </summary>
	IEnumerator scNurikabeExit(){

		// Timeline: 1 s, then shake and colour tweens; 2.5 s, then fade; 2 s, then flag, item use
		// and destroy; 1 s, then input back and talk 9, about 6.5 s in all.
		yield return new WaitForSeconds(1.0f);
		goNurikabe.GetComponent<TweenPosition>().enabled=true;
		goNurikabe.transform.FindChild("Eye").gameObject.GetComponent<TweenPosition>().duration=0.05f;
		goNurikabe.GetComponent<TweenColor>().enabled=true;
		goNurikabe.transform.FindChild("Eye").gameObject.GetComponent<TweenColor>().enabled=true;
		goNurikabe.transform.FindChild("Nurikabe").gameObject.GetComponent<TweenColor>().enabled=true;
		
		yield return new WaitForSeconds(2.5f);
		gcAudio.setOneShot("fadeout");
		goNurikabe.transform.FindChild("Eye").gameObject.GetComponent<TweenAlpha>().enabled=true;
		goNurikabe.GetComponent<TweenAlpha>().enabled=true;

		yield return new WaitForSeconds(2f);
		// The flag is set before goNurikabe is destroyed, so a later Bg8 rebuild does not recreate
		// it.
		bNurikabe=true;
		ctrlCostItem(new string[]{"DryerConcent"});//アイテム消費
		Destroy(goNurikabe);
		goNurikabe=null;
		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(1f);
		gcGame.setAllNotActive(false);
		setTalkCtrl(9);
	}

	/// <summary>
	/// タップ コンセント
	/// </summary>
	public override void tapConcent(){

		// With the dryer selected, the dryer is used up and DryerConcent granted through
		// ctrlGetItem, which then plays talk 8; any other selection plays the cancel sound and
		// common talk 10.
		if(gcItem.chkTargetItemChoice("Dryer")){//ドライヤー選択中
			gcAudio.setOneShot("dryer1");
			goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg2DrierConcent");
			MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
			goTmp=null;
			ctrlCostItem(new string[]{"Dryer"});
			ctrlGetItem(new string[]{"DryerConcent"});
		}else{
			gcAudio.setOneShot("cancel");
			setTalkCtrl(10,true);
		}

	}
		
	//---------------------------
	//アズキアライ
	//---------------------------
	/// <summary>
	/// タップ アズキアライ
	/// </summary>
	public void tapAzukiarai(){

		// Taps advance in stages: first reveal, then talk 10 once, then talk 28 until the strainer
		// is selected, then the transformation.
		if (!bAzukiaraiAppearTap){
			//アズキアライ登場
			bAzukiaraiAppearTap=true;
			gcGame.setAllNotActive(true);
			gcAudio.playYoukaiAppearSE();//(SE)登場
			endReishiForcing();//霊視強制終了

			// Reuses the temporary instance that spirit sight created; its alpha tween's finish
			// leads to endAzukiAraiAppear.
			goTmp = GameObject.Find("Bg5Stg2AzukiArai(Clone)");
			TweenAlpha twaA = goTmp.GetComponent<TweenAlpha>();
			EventDelegate.Set(twaA.onFinished, endAzukiAraiAppear);
			setYoukaiAppearFlush();
			
			// Flush type 1 is set after setYoukaiAppearFlush, and the fade-out later changes it to
			// 3.
			gcGame.iYoukaiAppearFlushType=1;

			goTmp = MyMethod.setInstantiate("Game/Monster/AzukiAraiFire");
			MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");

			twaA.enabled=true;
		
		}else{
			//1回目の会話を済んでない場合
			if (!bAzukiAraiTalk){
				bAzukiAraiTalk=true;
				setTalkCtrl(10);
			}else{
				//タップ後 & 小豆ざる未選択
				if (bAzukiaraiAppearTap && !gcItem.chkTargetItemChoice("AzukiZaru")){
					setTalkCtrl(28);
				}else{
					if (gcItem.chkTargetItemChoice("AzukiZaru")){//小豆ざる選択中
						// Uses the strainer, starts talk 19, shows animated beans, swaps the old
						// Azukiarai for the Animator-driven AzukiArai2 and starts the gion loop.
						ctrlCostItem(new string[]{"AzukiZaru"});
						setTalkCtrl(19);
						gcAudio.setOneShot("azuki");
						//変化
						goTmp = MyMethod.setInstantiate("Game/Bg5/Bg5Stg2AzukiZaru");
						MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
						goTmp.transform.FindChild("Azuki").gameObject.GetComponent<UISpriteAnimation>().enabled=true;
						goTmp=null;
						goTmp = MyMethod.setInstantiate("Game/Bg5/Bg5Stg2AzukiArai2");
						MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
						// The Animator is taken before goTmp is reused, then enabled only after
						// the old instance is destroyed.
						Animator anmA = goTmp.GetComponent<Animator>();
						goTmp=null;
						goTmp = GameObject.Find("Bg5Stg2AzukiArai(Clone)");
						Destroy(goTmp);//旧パーツ削除
						goTmp=null;
						anmA.enabled=true;
						StartCoroutine("scAzukiGion");
					}else{
						setTalkCtrl(10);
					}
				}
			}
		}
	}
	/// <summary>
	/// アズキアライ出現演出終了
	/// </summary>
	public void endAzukiAraiAppear(){
		// Same chain as Nurikabe: 2 s hold, then the fire fade and gallery check in
		// setAzukiAraiAppearFadeOut.
		StartCoroutine("scAzukiAraiAppearEnd");
	}
	//アズキアライ出現演出終了
	IEnumerator scAzukiAraiAppearEnd(){
		yield return new WaitForSeconds(2.0f);
		setAzukiAraiAppearFadeOut();
	}
	/// <summary>
	/// からの フェードアウト
	/// </summary>
	public void setAzukiAraiAppearFadeOut(){
		// Same 1 s, 1-to-0 fade as the Nurikabe fire, with the Azukiarai gallery key and cut-in
		// name.
		goTmp = GameObject.Find("AzukiAraiFire(Clone)").gameObject;
		TweenAlpha twaAzukiAraiFire = goTmp.GetComponent<TweenAlpha>();
		twaAzukiAraiFire.duration = 1.0f;
		twaAzukiAraiFire.from = 1f;
		twaAzukiAraiFire.to = 0f;
		twaAzukiAraiFire.ResetToBeginning();
		twaAzukiAraiFire.enabled=true;
		gcGame.iYoukaiAppearFlushType=3;
		twaAzukiAraiFire=null;
		goTmp = null;

		//ギャラリー取得済みの場合、カットイン
		bool bGalleyExist = false;
		if(gcPP.iClearNormal==1) {
			bGalleyExist=getBoolChkGetGalleryState("Azukiarai");
		}

		//既に取得済み
		if (bGalleyExist) {
			gcAudio.stopYoukaiAppearSE(4.0f,false);
			gcPP.chkPPGalleryComp();
			setGalleyCutIn("Stg2Azukiarai");
		}else{
			gcAudio.stopYoukaiAppearSE(1.0f,true);
		}

	}
	/// <summary>
	/// ぎおん
	/// </summary>
	IEnumerator scAzukiGion(){
		// Each cycle adds the two gion prefabs 0.1 s apart, waits 0.1 s and restarts itself by
		// name, so StopCoroutine("scAzukiGion") in onTwaAzukiArai can end the loop.
		yield return new WaitForSeconds(0f);
		goTmp = MyMethod.setInstantiate("Game/Bg5/AzukiGion1");
		MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
		goTmp=null;

		yield return new WaitForSeconds(0.1f);
		goTmp = MyMethod.setInstantiate("Game/Bg5/AzukiGion2");
		MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
		goTmp=null;

		yield return new WaitForSeconds(0.1f);
		StartCoroutine("scAzukiGion");
	}
	/// <summary>
	/// アズキアライ消滅[onFinish]
	/// </summary>
	public void onTwaAzukiArai(){
		// Runs when the AzukiArai2 fade ends: stops the sound and loop, marks the exit, freezes
		// the beans on sprite "bg5_azuki1" and adds Aube1 for pickup.
		gcAudio.stopOneShot();
		StopCoroutine("scAzukiGion");
		bAzukiaraiExit=true;
		
		goTmp = GameObject.Find("Bg5Stg2AzukiZaru(Clone)/Azuki");
		goTmp.GetComponent<UISpriteAnimation>().enabled=false;
		goTmp.GetComponent<UISprite>().spriteName="bg5_azuki1";

		//燕脂出現
		goTmp = MyMethod.setInstantiate("Game/Bg5/Bg5Stg2Aube1");
		MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");
		goTmp=null;
	}


	//---------------------------
	//仁 燕脂に対応
	//---------------------------
	/// <summary>
	/// 仁タップ
	/// </summary>
	public override void tapJin(){
		// With Aube1 selected, setAubeOnJin(1) is called; otherwise the cancel sound plays and the
		// tap falls through to tapEntranceDoor.
		if(gcItem.chkTargetItemChoice("Aube1")){
			setAubeOnJin(1);
		}else{
			gcAudio.setOneShot("cancel");
			tapEntranceDoor();
		}
	}
}
