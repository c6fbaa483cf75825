/*
 * Runs stage 3 of a room-to-room puzzle. It adds stage-specific sprites to each background view,
 * sets up the footer and door buttons, and handles four spirit encounters: MokuMokuRen behind the
 * door reached from view 2, Nurarihyon in view 4, Turube at the room-6 door, and Aburasumasi in
 * view 3. Each encounter moves forward through private flags: spirit sight builds a faint sprite,
 * tapping it sets the Reishi flag and plays an appearance tween, and talks or a placed item lead
 * to the Kill flag and a fade-out. The addSetBgNOption methods rebuild views from those flags and
 * from item get/have state, so they depend on flags the tap handlers set earlier. Many steps block
 * input with setAllNotActive(true) and give it back in a tween onFinished callback or a coroutine.
 * goTmp is a shared scratch reference that is set to null after use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyLibrary;

/// <summary>
/// 怪「物の怪蔵」
/// 怪「枕返し物語」
/// </summary>
public class Stg3 : StgBase
{
//********************************************************************************
// 変数宣言
//********************************************************************************
	private GameObject	goBg2MoveBtnBg6;			// 「2」の中にあるBg6に行く用の矢印

	/// <summary>
	/// Set once by setTitleEndAct. Until then, ctrlViewChgBtn2 shows only the left and right footer
	/// arrows and leaves the in-view-2 move button alone.
	/// </summary>
	private bool		bTitleEnd;					// タイトルが終わったかどうか
	/// <summary>
	/// Set true when MokuMokuRen is summoned. ctrlViewChgBtnOption clears it on every view change
	/// together with bReishiNurarihyonSE and stops the one-shot audio.
	/// </summary>
	private bool		bReishiMokuMokuRenSE;		// もくもくれんの霊視をした時のSEを鳴らしてるかどうか
	/// <summary>
	/// Set on the first tap on the revealed MokuMokuRen. Once it is true, choosing Charcoal at the
	/// door places it, and a door tap without Charcoal replays talk 1 instead of talk 2.
	/// </summary>
	private bool		bTalkMokuMokuRen;			// もくもくれんの会話が出終わったかどうか
	/// <summary>
	/// Becomes true when MokuMokuRen is summoned in tapBg8DoorOpen. From then on, addSetBg8Option
	/// builds the sprite on each visit, and the spirit-sight hooks no longer create or destroy it.
	/// </summary>
	private bool		bReishiMokuMokuRen;			// もくもくれんが霊視状態かどうか
	/// <summary>
	/// Set at the start of scMokuMokuRenKill1, before the fade finishes, so the next door tap takes
	/// the door-opening branch.
	/// </summary>
	private bool		bKillMokuMokuRen;			// もくもくれんを倒したかどうか

	/// <summary>
	/// Public but hidden from the Inspector; within this class it is only written, set true when
	/// the Charcoal is placed at the door.
	/// </summary>
	[HideInInspector]
	public bool			bMokumokurenSitirinSet;		// もくもくれんにチャコールを置いたかどうか
	// ギャラリー用
	private bool		bMokuMokuRenDoorOpen;		// もくもくれんを倒して扉が開いたかどうか

	/// <summary>
	/// Set together with bReishiNurarihyon in tapNurari; ctrlViewChgBtnOption clears it and stops
	/// the one-shot audio.
	/// </summary>
	private bool		bReishiNurarihyonSE;		// ぬらりひょんの霊視をした時のSEを鳴らしてるかどうか
	/// <summary>
	/// True after the first tap on Nurarihyon. It also gates picking up Charcoal in ctrlGetItem:
	/// before this, the pickup plays cancel and talk 19.
	/// </summary>
	private bool		bReishiNurarihyon;			// ぬらりひょんが霊視状態かどうか
	/// <summary>
	/// Marks that the first post-reveal talk (talk 2) has been played; later taps without Sake
	/// chosen still reach talk 2 through the final else.
	/// </summary>
	private bool		bNurariTalk;				// ぬらりひょんの会話が出終わったかどうか
	/// <summary>
	/// Set when talk 6 ends with "0" sentences left in setTalkEndOption. Charcoal can only be taken
	/// after this.
	/// </summary>
	private bool		bKillNurarihyon;			// ぬらりひょんを倒したかどうか

	/// <summary>
	/// Set by setTurubeKillEffectEnd. After that, room 6 builds the open door, door taps go to view
	/// 2, and ctrlViewChgBtn8 shows the Bg8 move button.
	/// </summary>
	private bool		bKillTurube;				// つるべ落としを浄化したかどうか
	/// <summary>
	/// Set on the first opening of the room-6 door. Together with a chosen Kenzan, it selects the
	/// branch that places Kenzan at the door.
	/// </summary>
	private bool 		bTurubeFirstEncount;		// つるべ落としと初めて遭遇したかどうか
	/// <summary>
	/// addSetBg8Option resets this to false each time room 6's view 8 is built before Turube is
	/// killed, so leaving and returning lets the appearance run again.
	/// </summary>
	private bool		bTurubeAppear;				// つるべ落としが現れた後かどうか

	/// <summary>
	/// Set on the first tap on Aburasumasi. Its sight sprite is only offered when gcPP.iClearNormal
	/// is 1.
	/// </summary>
	private bool		bReishiAburasumasi;			// 油すましが霊視状態かどうか
	private bool		bKillAburasumasi;			// 油すましを倒したかどうか
	
//********************************************************************************
// スタートアップ
//********************************************************************************
	public override void StgAwake()
	{
		// 「2」の中にあるBg6に行く用の矢印
		goBg2MoveBtnBg6 = gcGame.goBg2MoveBtn.transform.FindChild("Bg6Move").gameObject;
	}
//********************************************************************************
//	セルフ処理
//********************************************************************************
	/// <summary>
	/// タイトル終わり時の判定
	/// </summary>
	public override void setTitleEndAct()
	{
		// タイトルが終わった
		bTitleEnd = true;
		// 「2」の中での矢印移動ボタンをセット
		gcGame.goBg2MoveBtn.SetActive(true);
		// 「2」の中での矢印移動ボタンのBGをセット
		MyMethod.setBm(ref goBg2MoveBtnBg6, "setBg",
		               MyDataType.EnumBtnTarget.SceneManager,
		               new string[] {"8", "6"});
	}

	/// <summary>
	/// ビューの切り替えイベント
	/// </summary>
	public override void ctrlViewChgBtn2()
	{
		// 左ボタンをセット
		gcGame.c_Footer.goLeft.SetActive(true);								// 矢印表示
		// The left arrow is given the "setBg" handler name with argument "1" and the right arrow
		// with "3", so view 2 sits between views 1 and 3.
		MyMethod.setBm(ref gcGame.c_Footer.goLeft, "setBg",					// 矢印BG表示
		               MyDataType.EnumBtnTarget.SceneManager,
		               new string[] {"1"});
		// 右ボタンをセット
		gcGame.c_Footer.goRight.SetActive(true);							// 矢印表示
		MyMethod.setBm(ref gcGame.c_Footer.goRight, "setBg",				// 矢印BG表示
		               MyDataType.EnumBtnTarget.SceneManager,
		               new string[] {"3"});
		// Before the title ends, this method does not touch the in-view-2 move button.
		if (bTitleEnd)	// タイトルが終了時
		{
			// 「2」の中での矢印移動ボタンをセット
			gcGame.goBg2MoveBtn.SetActive(true);
			// Until the MokuMokuRen door has opened, the Bg6 arrow passes both "8" and "6" to
			// setBg. Afterwards it passes only "6", matching what tapBg8DoorOpen does once the
			// door is open.
			if (!bMokuMokuRenDoorOpen)
			{
				// 「2」の中での矢印移動ボタンのBGをセット
				MyMethod.setBm(ref goBg2MoveBtnBg6, "setBg",
				               MyDataType.EnumBtnTarget.SceneManager,
				               new string[] {"8", "6"});
			}
			else
			{
				MyMethod.setBm(ref goBg2MoveBtnBg6, "setBg",
				               MyDataType.EnumBtnTarget.SceneManager,
				               new string[] {"6"});
			}
		}
	}

	/// <summary>
	/// 部屋の扉を閉めた時のトーク
	/// </summary>
	public void setDoorCloseTalk()
	{
		// Reuses talk 10, the same talk ctrlGetItem plays after Hana is taken.
		setTalkCtrl(10, false);
	}

	/// <summary>
	/// ビューの切り替えイベント(その他の部分)
	/// </summary>
	/// <param name="iBgNum">部屋番号</param>
	public override void ctrlViewChgBtnOption(int iBgNum)
	{
		// Every case is empty, so the room number does not change the outcome; only the
		// spirit-sight SE reset below acts.
		switch (iBgNum)
		{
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
		}
		// ビュー切り替え時に霊視のSEが鳴っていたら止める
		if (bReishiNurarihyonSE || bReishiMokuMokuRenSE)
		{
			// それぞれの霊視フラグを切る
			bReishiNurarihyonSE = false;
			// Both flags are cleared together because a single stopOneShot call ends whichever
			// one-shot is still playing.
			bReishiMokuMokuRenSE = false;
			// 鳴り続けてるSEを止める
			gcAudio.stopOneShot();
		}
	}
//********************************************************************************
//	ビュー追加
//********************************************************************************
	/// <summary>
	/// 「1」の画面の表示するものを定義
	/// </summary>
	public override void addSetBg1Option()				// 「1」の画面
	{
	}
	/// <summary>
	/// 「2」の画面の表示するものを定義
	/// </summary>
	public override void addSetBg2Option()				// 「2」の画面
	{

	}
	/// <summary>
	/// 「3」の画面の表示するものを定義
	/// </summary>
	public override void addSetBg3Option()				// 「3」の画面
	{
		// Found by clone name, so the view-3 floor button must already exist in the scene when
		// this runs.
		goTmp = GameObject.Find("Bg3BtnUnderFloor(Clone)");
		// Once Sake has been obtained, the floor button gets the same setZmBg3UnderFloor arguments
		// ("0", "1") that tapUnderFloorSake sets when Sake is taken.
		if (gcItem.chkTargetItemGet("Sake"))
		{
			MyMethod.setBm(ref goTmp, "setZmBg3UnderFloor",
			               MyDataType.EnumBtnTarget.SceneManager,
			               new string[] { "0", "1" });
		}
		// 油すましのエフェクト
		if (bReishiAburasumasi && !bKillAburasumasi)
		{
			// Once revealed and not yet killed, Aburasumasi is rebuilt on every visit to view 3 at
			// the prefab's own color. This differs from the 0.3-alpha sprite that spirit sight
			// creates.
			goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg3Aburasumasi");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}
	}
	/// <summary>
	/// 「4」の画面の表示するものを定義
	/// </summary>
	public override void addSetBg4Option()				// 「4」の画面
	{
		// ぬらりひょん
		if (bReishiNurarihyon && !bKillNurarihyon)
		{
			goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg3Nurari");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			// Forced to opaque white (alpha 1) so a revealed Nurarihyon appears in full when the
			// player comes back to view 4.
			goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
		}
		// Charcoal stays drawn in view 4 until it has been obtained; destroyViewItem removes this
		// clone by its "(Clone)" name when it is picked up.
		if (!gcItem.chkTargetItemGet("Charcoal"))
		{
			// 置かれてる状態のチャコール
			goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg3Charcoal");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}
		goTmp = null;
	}
	/// <summary>
	/// 「5」の画面の表示するものを定義
	/// </summary>
	public override void addSetBg5Option()				// 「5」の画面
	{

	}
	/// <summary>
	/// 「6」の画面の表示するものを定義
	/// </summary>
	public override void addSetBg6Option()				// 「6」の画面
	{
		// あぶら
		if (!gcItem.chkTargetItemGet("Aube2"))
		{
			// Each view-6 pickup is drawn only while not yet obtained. The prefab clone names must
			// match the names destroyViewItem searches for.
			goTmp = MyMethod.setInstantiate("Game/Bg6/Bg6Stg3Aube2");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		// はな
		if (!gcItem.chkTargetItemGet("Hana"))
		{
			goTmp = MyMethod.setInstantiate("Game/Bg6/Bg6Stg3Hana");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		// こけし
		if (!gcItem.chkTargetItemGet("Kenzan"))
		{
			goTmp = MyMethod.setInstantiate("Game/Bg6/Bg6Stg3Kenzan");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}

		// Sara has no item check, so it is added on every build of view 6.
		goTmp = MyMethod.setInstantiate("Game/Bg6/Bg6Stg3Sara");
		MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		goTmp = null;
	}
	/// <summary>
	/// 「8」の画面の表示するものを定義
	/// </summary>
	public override void addSetBg8Option()				// 「8」の画面
	{
		// This branch builds the MokuMokuRen door. The door prefab here is always the closed one,
		// opened later by tween, and the spirit sprite is built only between its summoning and its
		// kill.
		if (gcGame.iBg2MoveNum == 6)	// BG6にある扉
		{
			// とびらBG作成
			goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8CloseOpenDoor");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

			// もくもくれん
			if (bReishiMokuMokuRen && !bKillMokuMokuRen)
			{
				// もくもくれんのBG作成
				goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg3MokuMokuRen");
				MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
				// Opaque so a returning player sees the already summoned MokuMokuRen without its
				// appearance fade replaying.
				goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
			}
		}
		else
		{
			// Room 4 always shows the open-door layout; room 6 depends on Turube's state.
			if (gcGame.iRoomNum == 4)							// 神棚がある部屋
			{
				// 扉状態のBG(左右)
				goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8OpenDoor");
				MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			}
			else if (gcGame.iRoomNum == 6)						// 囲炉裏がある部屋
			{
				// つるべ落とし(kill)
				if (!bKillTurube)
				{
					// Resetting here lets tapBg8DoorOpen replay Turube's appearance after the
					// player leaves and returns, as long as Turube is not killed.
					bTurubeAppear = false;
				}
				// 扉
				if (bKillTurube)
				{
					goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8OpenDoor");
					MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
				}
				else
				{
					// とびらBG作成
					goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8CloseOpenDoor");
					MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
				}

				// 以下、つるべ落としが出現する前に見てった場合
				if (!bKillTurube && gcItem.chkTargetItemGet("Kenzan") && !gcItem.chkTargetItemHave("Kenzan"))
				{
					// 普通の扉のレイアウトに戻す
					goTmp.transform.FindChild("Right").gameObject.transform.localPosition = new Vector3(38, 0, 0);
					goTmp.transform.FindChild("Left").gameObject.transform.localPosition = new Vector3(-38, 0, 0);

					// 伝言は既にもらってるので、こけしは置いたままで。
					goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg3Kenzan");
					MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
				}
			}
		}
		goTmp = null;
	}
	/// <summary>
	/// 「８」の中にある扉を開けるタップイベント
	/// </summary>
	public void tapBg8DoorOpen()
	{
		// BGを切り替えて扉を開けたことにする
		if (gcGame.iRoomNum == 2 && gcGame.iBg2MoveNum == 6)		// BG6にある扉(もくもくれん)
		{
			// もくもくれんを倒して扉が開いてる場合
			if (bMokuMokuRenDoorOpen)
			{
				// 「6」に戻る
				setBg(new string[]{"6"});
			}
			else if (bKillMokuMokuRen)	// 祓い終わり(扉が開いてない時)
			{
				// 扉が開くSE
				gcAudio.setOneShot("hiraku");
				// 全操作不可
				gcGame.setAllNotActive(true);

				// 扉開いてくアニメーション
				goTmp = GameObject.Find("Bg8CloseOpenDoor(Clone)");
				// Both halves start together, but only the Left tween gets the finish handler, so
				// endMokuMokuRenOpen runs once. EventDelegate.Set replaces any earlier handler on
				// onFinished.
				goTmp.transform.FindChild("Right").gameObject.GetComponent<TweenPosition>().enabled = true;
				TweenPosition twpTmp = goTmp.transform.FindChild("Left").gameObject.GetComponent<TweenPosition>();
				EventDelegate.Set(twpTmp.onFinished, endMokuMokuRenOpen);
				twpTmp.enabled = true;
				twpTmp = null;
			}
			else if (bTalkMokuMokuRen && gcItem.chkTargetItemChoice("Charcoal"))	// 会話終了(扉が開いてない時)
			{
				// 置いたときのSE
				gcAudio.setOneShot("shitirin");
				// 全操作不可
				gcGame.setAllNotActive(true);

				// チャコールを置く
				ctrlCostItem(new string[] {"Charcoal"});
				// Charcoal is spent and the placed-Charcoal sprite is added before the kill
				// coroutine starts; setMokumokurenKillAlphaEnd later destroys that sprite by its
				// clone name.
				bMokumokurenSitirinSet = true;
				goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg3Charcoal");
				MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
				goTmp = null;

				// それに対して動くアニメーション
				StartCoroutine("scMokuMokuRenKill1");
			}
			else if (bReishiMokuMokuRen && !bTalkMokuMokuRen)		// もくもくれんセリフ呼び出し
			{
				// 一度でもトークに入ったらTrue
				bTalkMokuMokuRen = true;

				gcAudio.setOneShot("cancel");
				// 会話を呼び出す
				setTalkCtrl(1, false);
			}
			else if (gcGame.bReishiInFlg)							// もくもくれんだす
			{
				// 全操作不可
				gcGame.setAllNotActive(true);
				
				// もくもくれんSEを流さなくて良くする
				bReishiMokuMokuRenSE = true;
				// もくもくれんを霊視フラグをSE停止も含めて各ゲームオブジェクト達を破棄する前に
				bReishiMokuMokuRen = true;

				// 妖怪SE開始
				gcAudio.playYoukaiAppearSE();

				// 霊視状態終了
				endReishiForcing();

				// 妖怪だすための光照らす光だしリセット
				setYoukaiAppearFlush();

				// もくもくれん開始位置までのタイマー開始
				goTmp = GameObject.Find("Bg8Stg3MokuMokuRen(Clone)").gameObject;
				// The sight sprite from setReishiEffectOption must still exist for this Find. Its
				// TweenAlpha is captured before goTmp is reused for the fire prefab.
				TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();

				// もくもくれんのAlphatは変動無しでもくもくの火にして登場の雰囲気作ってくれるさん
				gcGame.iYoukaiAppearFlushType = 1;

				// もくもくれんの登場アニメーション
				goTmp = MyMethod.setInstantiate("Game/Monster/MokumokurenFire");
				MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

				// もくもくれん登場の終了処理
				EventDelegate.Set(twaTmp.onFinished, endMokumokurenAppear);
				// When this sprite's alpha tween finishes, endMokumokurenAppear starts the
				// 2-second wait coroutine.
				twaTmp.enabled = true;
			}
			else	// 扉が開かない場合
			{
				// Reached when no earlier state applies. If the spirit has already talked but no
				// Charcoal is chosen, talk 1 replays. If it has not talked, it cannot have been
				// revealed either (that case matched earlier), so talk 2 plays with true.
				gcAudio.setOneShot("cancel");
				if (bTalkMokuMokuRen)	// もくもくれんの会話済み
				{
					// もくもくれん用のチャコールが無い場合
					setTalkCtrl(1, false);
				}
				else					// もくもくれん用のチャコールがある場合
				{
					setTalkCtrl(2, true);
				}
			}
		}
		else
		{
			// Room 6 checks run in this order: killed goes to view 2; Kenzan placed plays the
			// final opening; Turube not out, already met and Kenzan chosen places Kenzan;
			// otherwise the first-appearance opening runs.
			if (gcGame.iRoomNum == 6)	// つるべ落としがある扉
			{
				if (bKillTurube)	// つるべ落としを祓ってる場合
				{
					// 扉を開いたことにする
					setBg(new string[]{"2"});
				}
				else if (gcItem.chkTargetItemGet("Kenzan") && !gcItem.chkTargetItemHave("Kenzan"))
				{
					// 扉が開くSE
					gcAudio.setOneShot("hiraku");
					// 全操作不可
					gcGame.setAllNotActive(true);

					// Both doors are reset and tweened from the placement positions outward: Right
					// from 38 to 298 and Left from -38 to -298, so each half slides a further 260
					// units.
					goTmp = GameObject.Find("Bg8CloseOpenDoor(Clone)");
					// 他の扉の開き方と逆パターンにする(左右反対になった時用)
					TweenPosition twpTmp = goTmp.transform.FindChild("Right").GetComponent<TweenPosition>();
					twpTmp.ResetToBeginning();
					twpTmp.from = new Vector3(38, 0, 0);
					twpTmp.to = new Vector3(298, 0, 0);
					twpTmp.PlayForward();
					twpTmp = null;
					twpTmp = goTmp.transform.FindChild("Left").GetComponent<TweenPosition>();
					twpTmp.ResetToBeginning();
					twpTmp.from = new Vector3(-38, 0, 0);
					twpTmp.to = new Vector3(-298, 0, 0);
					// Only Left's finish calls setTurubeKill, which starts the kill animation.
					EventDelegate.Set(twpTmp.onFinished, setTurubeKill);
					twpTmp.PlayForward();
					twpTmp = null;
				}
				else if (!bTurubeAppear && bTurubeFirstEncount && gcItem.chkTargetItemChoice("Kenzan"))	// つるべ落としの伝言持ってたら
				{
					// 扉が開くSE
					gcAudio.setOneShot("hiraku");
					// 全操作不可
					gcGame.setAllNotActive(true);

					// こけしを置く
					ctrlCostItem(new string[] {"Kenzan"});
					// Kenzan is consumed here, so later checks see it as obtained but not held;
					// that is the state addSetBg8Option and the kill branch above test for.
					goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg3Kenzan");
					MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
					goTmp = null;

					goTmp = GameObject.Find("Bg8CloseOpenDoor(Clone)");
					// こけしが動くので扉の開き方を変える
					TweenPosition twpTmp1 = goTmp.transform.FindChild("Right").GetComponent<TweenPosition>();
					// Only the end points are changed, so each half keeps its own start and stops
					// at x = 38 or -38.
					twpTmp1.to = new Vector3(38, 0, 0);
					twpTmp1.enabled = true;
					twpTmp1 = goTmp.transform.FindChild("Left").GetComponent<TweenPosition>();
					twpTmp1.to = new Vector3(-38, 0, 0);
					twpTmp1.enabled = true;

					// 伝言がある＆つるべ落とし初登場の場合のみのアニメーション
					EventDelegate.Set(twpTmp1.onFinished, setBg8Kenzan);
					twpTmp1 = null;
					goTmp = null;
				}
				else
				{
					// While Turube is not out, the door opens and setTurubeEndount plays the
					// appearance. Once bTurubeAppear is set, further taps fall through to the log
					// lines until view 8 is rebuilt.
					if (!bTurubeAppear)				// つるべ落としが出ていない
					{
						if (bTurubeFirstEncount && gcItem.chkTargetItemChoice("Kenzan"))	// 初めてつるべが出現して伝言もてる場合はなにもしない
						{}
						else
						{
							// 全操作不可
							gcGame.setAllNotActive(true);
							// つるべ落としが出ている扱いにする
							bTurubeAppear = true;
							// つるべ落としが初出現出ていない場合
							if (!bTurubeFirstEncount)
							{
								// つるべ落としが初めて出現した扱いにする
								bTurubeFirstEncount = true;
							}
							// 扉が開くSE
							gcAudio.setOneShot("hiraku");
							// 全操作不可
							gcGame.setAllNotActive(true);
							// 扉開いてるアニメーション再生
							goTmp = GameObject.Find("Bg8CloseOpenDoor(Clone)");
							goTmp.transform.FindChild("Right").gameObject.GetComponent<TweenPosition>().enabled = true;
							TweenPosition twpTmp = goTmp.transform.FindChild("Left").gameObject.GetComponent<TweenPosition>();
							EventDelegate.Set(twpTmp.onFinished, setTurubeEndount);
							twpTmp.enabled = true;
							twpTmp = null;
							// Returning here skips the debug output below.
							return;
						}
					}
					// Reached when Turube is already out and no other branch applies; only debug
					// output follows.
					Debug.Log("Test4");
					Debug.Log("bTurubeAppear => " + bTurubeAppear);
					Debug.Log("bTurubeFirstEncount => " + bTurubeFirstEncount);
					Debug.Log("Choice Kenzan => " + gcItem.chkTargetItemChoice("Kenzan"));
				}
			}
		}
	}

	/// <summary>
	/// もくもくれん登場の終了処理
	/// </summary>
	public void endMokumokurenAppear()
	{
		// もくもくれん登場エフェクト終了処理
		StartCoroutine("scMokumokurenAppearEnd");
	}
	/// <summary>
	/// もくもくれん登場の終了処理群
	/// </summary>
	IEnumerator scMokumokurenAppearEnd()
	{
		// もくもくれん開始位置で待機
		yield return new WaitForSeconds(2f);

		// 毎回全体照らす光のAlphatは変動無しになってもとに戻す
		goTmp = GameObject.Find("MokumokurenFire(Clone)").gameObject;
		// The fire's own tween is reused for the fade-out: it is restarted from the beginning and
		// runs 1 second from alpha 1 to 0.
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();

		// 白っぽい光の戻りの速度を早める
		twaTmp.duration = 1f;
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.ResetToBeginning();
		twaTmp.enabled = true;
		// もくもくerの戻りの炎のAlphatは変動無しに戻す
		gcGame.iYoukaiAppearFlushType = 3;

		// Gallery registration is only checked when gcPP.iClearNormal is 1. Otherwise bNew stays
		// false and the short 1-second SE stop runs instead.
		bool bNew = false;
		if (gcPP.iClearNormal == 1)			// 通常
		{
			bNew = getBoolChkGetGalleryState("Mokumokuren");
		}

		if (bNew)							// ギャラリーへの登録
		{
			// ジングル再生
			gcAudio.stopYoukaiAppearSE(4f, false);
			
			// Waits 1 second into the 4-second SE stop before the gallery completion check and the
			// cut-in.
			yield return new WaitForSeconds(1f);
			
			gcPP.chkPPGalleryComp();
			
			// ギャラリーカットイン
			setGalleyCutIn("Stg3Mokumokuren");
		}
		else
		{
			// 妖怪小SE終了
			gcAudio.stopYoukaiAppearSE(1f, true);
		}
		twaTmp = null;
		goTmp = null;
	}
	/// <summary>
	/// ビューの切り替えイベント(ボタン用)
	/// </summary>
	public override void ctrlViewChgBtn8()
	{
		// View 8 reached through the in-view-2 arrows (4 or 6) only offers back buttons, and both
		// go to view 2.
		if (gcGame.iBg2MoveNum == 4 || gcGame.iBg2MoveNum == 6)	// 左実物側の扉
		{
			gcGame.c_Footer.goBackLeft.SetActive(true);
			gcGame.c_Footer.goBackRight.SetActive(true);

			MyMethod.setBm(ref gcGame.c_Footer.goBackLeft, "setBg",
			               MyDataType.EnumBtnTarget.SceneManager,
			               new string[] {"2"});
			MyMethod.setBm(ref gcGame.c_Footer.goBackRight, "setBg",
			               MyDataType.EnumBtnTarget.SceneManager,
			               new string[] {"2"});
		}
		else
		{
			// 左ボタンをセット
			gcGame.c_Footer.goLeft.SetActive(true);								// 矢印表示
			// Both arrows pass the current room number to setBg; for example, from room 6 both
			// call setBg with "6".
			MyMethod.setBm(ref gcGame.c_Footer.goLeft, "setBg",					// 矢印BG表示
			               MyDataType.EnumBtnTarget.SceneManager,
			               new string[] {gcGame.iRoomNum.ToString()});
			// 右ボタンをセット
			gcGame.c_Footer.goRight.SetActive(true);							// 矢印表示
			MyMethod.setBm(ref gcGame.c_Footer.goRight, "setBg",				// 矢印BG表示
			               MyDataType.EnumBtnTarget.SceneManager,
			               new string[] {gcGame.iRoomNum.ToString()});

			// The Bg8 move button shows in room 4 always, and in any room once Turube is killed.
			if (gcGame.iRoomNum == 4 || bKillTurube)				// 扉のある部屋
			{
				gcGame.goBg8MoveBtn.SetActive(true);
			}
		}
	}
	/// <summary>
	/// 戻る部分クリア
	/// </summary>
	public override void tapBg8DoorClose()				// BG8 扉
	{
	}
//********************************************************************************
//	アイテム取得処理
//********************************************************************************
	/// <summary>
	/// 表示アイテム削除
	/// </summary>
	/// <param name="strItemName">取得したアイテム名</param>
	public override void destroyViewItem(string strItemName)
	{
		// Each case finds its view object by name and destroys it. Names with no case only reach
		// the unload call below.
		switch (strItemName)
		{
		case "Charcoal":
			// 置いてあった状態のチャコールのBgアイテムを削除
			goTmp = GameObject.Find("Bg4Stg3Charcoal(Clone)");
			Destroy(goTmp);
			goTmp = null;
			break;
		case "Sake":
			// SakeのBgアイテムを削除
			goTmp = GameObject.Find("Sake");
			Destroy(goTmp);
			goTmp = null;
			break;
		case "Aube2":
			// Aube2のBgアイテムを削除
			goTmp = GameObject.Find("Bg6Stg3Aube2(Clone)");
			Destroy(goTmp);
			goTmp = null;
			break;
		case "Hana":
			// Hanaのアイテムを削除
			goTmp = GameObject.Find("Bg6Stg3Hana(Clone)");
			Destroy(goTmp);
			goTmp = null;
			break;
		case "Kenzan":
			// Kenzanのアイテムを削除
			goTmp = GameObject.Find("Bg6Stg3Kenzan(Clone)");
			Destroy(goTmp);
			goTmp = null;
			break;
		}
		// Runs on every call, including names with no case.
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// アイテム取得処理
	/// </summary>
	/// <param name="strArrArg">0:アイテム名 </param>
	public override void ctrlGetItem(string[] strArrArg)
	{
		// Charcoal gate: before Nurarihyon is revealed, the tap plays cancel and talk 19. After
		// the reveal but before the kill, it returns silently without taking the item.
		if (strArrArg[0] == "Charcoal")
		{
			if (!bReishiNurarihyon)
			{
				gcAudio.setOneShot("cancel");
				setTalkCtrl(19, false);
				return;	// 霊視前は取らせない
			}
			else if (!bKillNurarihyon)	// ぬらりひょんを祓う前は取らせない
			{
				return;
			}
		}
		// The steps run in a fixed order: record the item, put it in the item bar, remove its view
		// object, then refresh the zoom view before the item's talk starts.
		gcItem.getItemCommon(strArrArg[0]);
		// アイテムバーに取得したアイテムを入れる
		gcItem.setZmItem(strArrArg[0]);
		// 部屋にあるアイテムを消す
		destroyViewItem(strArrArg[0]);
		// 切り替え
		ctrlViewChgZmItem();
		switch (strArrArg[0])
		{
		case "Charcoal":
			if (bKillNurarihyon)
			{	// ぬらりひょんを祓ってからトークを開始
				setTalkCtrl(7, false);
			}

			break;
		case "Sake":
			// Sake plays talk 3. Hana's talk 10 is the same talk setDoorCloseTalk plays.
			setTalkCtrl(3, false);
			break;
		case "Aube2":
			setTalkCtrl(9, false);
			break;
		case "Hana":
			setTalkCtrl(10, false);
			break;
		case "Kenzan":
			setTalkCtrl(11, false);
			break;
		}
	}
	/// <summary>
	/// アイテム使用
	/// </summary>
	/// <param name="strItemName">使用アイテム</param>
	public override void ctrlZmItemChoiceOption(string strItemName)
	{
		// Each choosable item maps to its own non-tap talk: Sake 20, Charcoal 21, Aube2 22, Hana
		// 23, Kenzan 24. Any other name plays nothing.
		switch (strItemName)
		{
		case "Charcoal":
			setTalkCtrlNonTap(true, 21, false);
			break;
		case "Sake":
			setTalkCtrlNonTap(true, 20, false);
			break;
		case "Aube2":
			setTalkCtrlNonTap(true, 22, false);
			break;
		case "Hana":
			setTalkCtrlNonTap(true, 23, false);
			break;
		case "Kenzan":
			setTalkCtrlNonTap(true, 24, false);
			break;
		}
	}
//********************************************************************************
// 会話シナリオ
//********************************************************************************
	/// <summary>
	/// 会話終了後の処理
	/// </summary>
	/// <param name="strArrArg">0:トークファイルナンバー 1:表示させる文章数</param>
	public override void setTalkEnd(string[] strArrArg)
	{
		// トーク使用状態を初期化
		setTalkInit();
		// トークの終わりきってない段階をタップされたらドンペリになってしまうので
		goTalkTapEmpty.SetActive(false);
		
		// ズームビューだったら
		if (gcGame.bZmItem)
		{
			// The view is refreshed before setTalkEndOption, so any follow-up effect starts from a
			// rebuilt view.
			ctrlViewChgZmItem();
		}
		else
		{
			// BGボタン00-13作成=挙句死ぬとタップが効かなくなるので
			ctrlViewChgBtn(iNowBgNum, false, false);
		}
		// ステージ個別処理
		setTalkEndOption(strArrArg);
	}
	/// <summary>
	/// 会話終了後の処理(その他の部分)
	/// </summary>
	/// <param name="strArrArg">0:トークファイルナンバー 1:表示させる文章数</param>
	public override void setTalkEndOption(string[] strArrArg)
	{
		// Acts only when the second argument is "0", so the follow-up runs once, after the last
		// sentence.
		if ("0" == strArrArg[1])
		{
			// The end of talk 6 kills Nurarihyon: its sprite fades from alpha 1 to 0 over 3
			// seconds, then endNurariAlpha stops the SE and destroys the sprite.
			if (strArrArg[0] == "6")		// ぬらりひょんのトーク
			{
				// 消えていく音
				gcAudio.playYoukaiFadeOutSE();

				// 全操作不可
				gcGame.setAllNotActive(true);

				// ぬらりひょんの後処理済みにする
				bKillNurarihyon = true;

				// ぬらりひょんが消えていくBG
				TweenAlpha twaTmp = GameObject.Find("Bg4Stg3Nurari(Clone)").GetComponent<TweenAlpha>();
				twaTmp.ResetToBeginning();
				twaTmp.from = 1f;
				twaTmp.to = 0f;
				twaTmp.duration = 3f;
				EventDelegate.Set(twaTmp.onFinished, endNurariAlpha);
				twaTmp.enabled = true;
				twaTmp = null;
			}
			else if (strArrArg[0] == "18")	// Falseエンディングのトーク終わり
			{
				// The end of talk 18 clears the stage.
				setStgClear();
			}
		}
	}
	/// <summary>
	/// 会話を決められた順番に進行(その他の部分)
	/// </summary>
	/// <param name="iTalkNo">対象となる会話</param>
	/// <param name="bCommon">共通会話が終わったかどうか(暫定)</param>
	public override void setTalkCtrlOption(int iTalkNo, bool bCommon = false)
	{

	}
//********************************************************************************
// ふすまイベント
//********************************************************************************
	/// <summary>
	/// ふすまイベント
	/// </summary>
	public override void tapBg4Fusuma()
	{
		
		// 開閉する音
		gcAudio.setOneShot("hiraku");
		
		// ふすま開閉
		if (bBg4FusumaDoorOpen)
		{
			// The flag is flipped before the tween plays, so tapBg4FusumaOption sees the new open
			// or closed state.
			bBg4FusumaDoorOpen = false;
			twpBg4Fusuma.PlayReverse();
		}
		else
		{
			bBg4FusumaDoorOpen = true;
			twpBg4Fusuma.PlayForward();
		}

		// 固体処理
		tapBg4FusumaOption();
		
		// The finish handler is attached after the tween starts. EventDelegate.Set replaces the
		// previous handler, and input stays blocked until it runs.
		EventDelegate.Set(twpBg4Fusuma.onFinished, onTwpFusumaEnd);
		
		// 全ボタンをタップ否にする
		gcGame.setAllNotActive(true);
	}
	/// <summary>
	/// ステージ個別処理
	/// </summary>
	public override void tapBg4FusumaOption()
	{
	}
//********************************************************************************
// 霊視状態
//********************************************************************************
	/// <summary>
	/// 霊視を向けると表示される演出
	/// </summary>
	public override void setReishiEffectOption()
	{
		// 霊視を向けると表示される演出
		if (iNowBgNum == 8 && gcGame.iBg2MoveNum == 6
			&& !bReishiMokuMokuRen && !bKillMokuMokuRen)
		{
			// 出現するなら間違いなくこのタイミングでは出してる(もくもくれん)
			goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg3MokuMokuRen");
			// The three sight cases are chosen by view: view 8 through the Bg6 door shows
			// MokuMokuRen, view 4 shows Nurarihyon, and view 3 shows Aburasumasi after a clear.
			// Each appears only while that spirit is not yet revealed.
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		else if (iNowBgNum == 4 && !bReishiNurarihyon && !bKillNurarihyon)
		{
			// ぬらりひょん
			goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg3Nurari");
			// The scale tween plays while the sprite is only seen; tapNurari stops it and resets
			// the scale to one.
			goTmp.GetComponent<TweenScale>().enabled = true;
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		else if (gcPP.iClearNormal == 1 && iNowBgNum == 3 && !bReishiAburasumasi)
		{
			// 油すまし(1周目終了後)
			goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg3Aburasumasi");
			// Shown at alpha 0.3 while only sensed; tapAburasumasi later hands its TweenAlpha to
			// setYoukaiAppearAlpha.
			goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.3f);
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
	}
	/// <summary>
	/// 霊視を外すと消える演出
	/// </summary>
	public override void endReishiEffectOption()
	{
		// 霊視を外すと消える演出
		if (iNowBgNum == 8 && gcGame.iBg2MoveNum == 6
			&& !bReishiMokuMokuRen && !bKillMokuMokuRen)
		{
			// These conditions match setReishiEffectOption (the Aburasumasi case also checks the
			// kill flag), so a sprite is destroyed only if sight built it. A revealed spirit is no
			// longer destroyed here.
			goTmp = GameObject.Find("Bg8Stg3MokuMokuRen(Clone)");
			Destroy(goTmp);
			goTmp = null;
		}
		else if (iNowBgNum == 4 && !bReishiNurarihyon && !bKillNurarihyon)
		{
			goTmp = GameObject.Find("Bg4Stg3Nurari(Clone)");
			Destroy(goTmp);
			goTmp = null;
		}
		else if (gcPP.iClearNormal == 1 && iNowBgNum == 3 && !bReishiAburasumasi && !bKillAburasumasi)
		{
			goTmp = GameObject.Find("Bg3Stg3Aburasumasi(Clone)");
			Destroy(goTmp);
			goTmp = null;
		}
	}
//********************************************************************************
//	神：仕事系
//********************************************************************************
	/// <summary>
	/// 神：仕事系
	/// </summary>
	public override void tapJin()
	{
		// どこにあべを置くか判定
		if (gcItem.chkTargetItemChoice("Aube2"))
		{
			// With Aube2 chosen, it is placed with argument 2. Any other tap plays cancel and
			// falls back to tapEntranceDoor.
			setAubeOnJin(2);
		}
		else
		{
			// 置いてくキャンセル音
			gcAudio.setOneShot("cancel");
			tapEntranceDoor();
		}
	}
//********************************************************************************
// もくもくれん用
//********************************************************************************
	/// <summary>
	/// もくもくれんを倒して扉が開く処理
	/// </summary>
	public void endMokuMokuRenOpen()
	{
		// Recorded first, so ctrlViewChgBtn2 now passes only "6" and later door taps go straight
		// to view 6.
		bMokuMokuRenDoorOpen = true;
		gcGame.setAllNotActive(false);
		goTmp = MyMethod.setInstantiate("Game/Bg8/Stg3Bg8Move");
		MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		goTmp = null;
	}
	/// <summary>
	/// もくもくれん浄化演出
	/// </summary>
	IEnumerator scMokuMokuRenKill1()
	{
		// ちょい経ってから
		bKillMokuMokuRen = true;
		// Timeline: kill flag at 0 s, slide tween at 0.5 s, fade SE and purple door tweens at 1 s.
		// At 2.5 s a 1-second alpha fade from 1 to 0 starts and ends in
		// setMokumokurenKillAlphaEnd.
		yield return new WaitForSeconds(0.5f);

		// もくもくれんが消えるアニメーション再生
		GameObject.Find("Bg8Stg3MokuMokuRen(Clone)").GetComponent<TweenPosition>().enabled = true;
		// ちょい経ってから
		yield return new WaitForSeconds(0.5f);

		// 浄化したSE
		gcAudio.playYoukaiFadeOutSE();

		// 扉の壁を紫色にする
		goTmp = GameObject.Find("Bg8CloseOpenDoor(Clone)");
		goTmp.transform.FindChild("Right").gameObject.GetComponent<TweenColor>().enabled = true;
		goTmp.transform.FindChild("Left").gameObject.GetComponent<TweenColor>().enabled = true;
			
		// ちょい経ってから(紫色になる時間)
		yield return new WaitForSeconds(1.5f);
			
		TweenAlpha twaTmp = GameObject.Find("Bg8Stg3MokuMokuRen(Clone)").GetComponent<TweenAlpha>();
		twaTmp.ResetToBeginning();
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.duration = 1f;
		EventDelegate.Set(twaTmp.onFinished, setMokumokurenKillAlphaEnd);
		twaTmp.enabled = true;
	}
	/// <summary>
	/// もくもくれん浄化処理群
	/// </summary>
	public void setMokumokurenKillAlphaEnd()
	{
		// 消えていく音を止める
		gcAudio.stopYoukaiFadeOutSE(1f, true);

		// 使わなくなった演出を消して行く
		goTmp = GameObject.Find("Bg8CloseOpenDoor(Clone)");
		// On both door halves the color tween is stopped and reset and the sprite forced back to
		// white, so later views show normal doors.
		goTmp.transform.FindChild("Right").gameObject.GetComponent<TweenColor>().enabled = false;
		goTmp.transform.FindChild("Right").gameObject.GetComponent<TweenColor>().ResetToBeginning();
		goTmp.transform.FindChild("Right").gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
		goTmp.transform.FindChild("Left").gameObject.GetComponent<TweenColor>().enabled = false;
		goTmp.transform.FindChild("Left").gameObject.GetComponent<TweenColor>().ResetToBeginning();
		goTmp.transform.FindChild("Left").gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
		// Input returns here, at the end of the sequence started by the Charcoal tap.
		gcGame.setAllNotActive(false);
		goTmp = null;

		// なんか鳴ってるのとめるやーーーつ
		gcAudio.stopOneShot();

		// チャコール消してくゾ
		goTmp = GameObject.Find("Bg8Stg3Charcoal(Clone)").gameObject;
		// Removes the Charcoal placed in tapBg8DoorOpen now that the spirit has faded.
		Destroy(goTmp);
		goTmp = null;
	}
//********************************************************************************
// つるべ落とし用
//********************************************************************************	
	/// <summary>
	/// つるべ落とし出現獲得後に実行する処理
	/// </summary>
	public void setTurubeEndount()
	{
		// なんか鳴ってるのとめるやーーーつ
		gcAudio.stopOneShot();

		// つるべ落としのSEを鳴らす
		gcAudio.setOneShot("turube");

		// 動きアニメーションを作成
		goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg3Turube");
		// The Turube animation is parented under goPanel1 before the coroutine freezes it 1.1
		// seconds later.
		MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		goTmp = null;

		// 待機してから次の処理
		StartCoroutine("setTurubeEncountEnd");
	}
	/// <summary>
	/// つるべ落とし獲得の終了処理群
	/// </summary>
	IEnumerator setTurubeEncountEnd()
	{
		// アニメーションを終了させて
		yield return new WaitForSeconds(1.1f);
		
		// つるべ落としが扉開けっ放し状態で止まる
		GameObject.Find("Bg8Stg3Turube(Clone)").gameObject.GetComponent<Animator>().enabled = false;
		
		// つるべ落としがズムってく
		GameObject.Find("Bg8Stg3Turube(Clone)").gameObject.GetComponent<TweenScale>().enabled = true;
		
		// After 1.1 s the Animator is frozen with the door open and the scale tween starts. The
		// gallery check then follows the same iClearNormal rule as the other spirits.
		bool bNew = false;
		if (gcPP.iClearNormal == 1)			// 通常
		{
			bNew = getBoolChkGetGalleryState("Turube");
		}
		
		if (bNew)							// ギャラリーへの登録
		{
			// On the new-gallery path, talk 12 waits for endGalleryGetCutInOpt after the cut-in;
			// the other path gives input back and plays it at once.
			gcPP.chkPPGalleryComp();
			
			// ギャラリーカットイン
			setGalleyCutIn("Stg3Turube");
		}
		else
		{
			gcGame.setAllNotActive(false);
			// つるべからこけしを置いて欲しい旨のトーク-->動きアニメーション-->ぐわりグランフラッシュ
			setTalkCtrl(12, false);
		}
	}
	/// <summary>
	/// つるぺ専用ギャラリー表示方法
	/// </summary>
	override public void endGalleryGetCutInOpt()
	{
		// Only the Turube cut-in continues here; other cut-in names do nothing in this stage.
		if (gcGame.strLastGalleryEffectName == "Stg3Turube")
		{
			gcGame.setAllNotActive(false);
			// つるべからこけしを置いて欲しい旨のトーク-->動きアニメーション-->ぐわりグランフラッシュ
			setTalkCtrl(12, false);
		}
	}
	/// <summary>
	/// こけしを置いた状態の部屋の画像初出/アニメーション
	/// </summary>
	public void setBg8Kenzan()
	{
		// なんか鳴ってるのとめるやーーーつ
		gcAudio.stopOneShot();
		// Returns input after the Kenzan placement opening, leaving Turube's kill for a later door
		// tap.
		gcGame.setAllNotActive(false);
	}
	/// <summary>
	/// つるべ落としのトークが終わってから浄化演出
	/// </summary>
	public void setTurubeKill()
	{
		// なんか鳴ってるのとめるやーーーつ
		gcAudio.stopOneShot();
		
		// つるべ落としのSEを鳴らす
		gcAudio.setOneShot("turube");
		
		// 動きアニメーションを作成
		goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg3TurubeKill");
		// Plays the "turube" one-shot and adds the kill animation; bKillTurube is not set until
		// setTurubeKillEffectEnd.
		MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		goTmp = null;
	}
	/// <summary>
	/// つるべ落とし浄化の終了処理
	/// </summary>
	public void setTurubeKillEffectEnd()
	{
		// Set first so any rebuild of view 8 shows the open door and routes taps to view 2.
		bKillTurube = true;

		// 消えてく音止める
		gcAudio.stopYoukaiFadeOutSE(1f, true);
		
		// こけし消してくゾ
		goTmp = GameObject.Find("Bg8Stg3Kenzan(Clone)");
		Destroy(goTmp);
		goTmp = null;

		// エフェクトが終わるまで待機
		StartCoroutine("waitTurubeKillEffectEnd");
	}
	/// <summary>
	/// Waits 1 second for the effect to finish, then gives input back and plays talk 14.
	/// </summary>
	IEnumerator waitTurubeKillEffectEnd()
	{
		yield return new WaitForSeconds(1f);

		gcGame.setAllNotActive(false);

		// 隙間から祓われていく旨のトークを呼び出す
		setTalkCtrl(14, false);
	}
//********************************************************************************
//	倉庫部屋会話
//********************************************************************************
	/// <summary>
	/// 倉庫酒獲得
	/// </summary>
	public override void tapUnderFloorSake()					// 倉の床下
	{
		// 酒の下にある床をタップいないって判断
		goTmp = GameObject.Find("Bg3BtnUnderFloor(Clone)");
		// Gives the floor button the same arguments addSetBg3Option uses once Sake is obtained,
		// then takes Sake through ctrlGetItem.
		MyMethod.setBm(ref goTmp, "setZmBg3UnderFloor", MyDataType.EnumBtnTarget.SceneManager,
		               new string[] { "0", "1" });
		// 投げアイテムの処理系呼び出し
		ctrlGetItem(new string[] {"Sake"});
	}
//********************************************************************************
// 囲炉裏部屋会話
//********************************************************************************
	/// <summary>
	/// ぬらりひょんタップ
	/// </summary>
	public void tapNurari()
	{
		// Taps run in this order: the first summons; the second plays talk 2 once; later, with
		// Sake chosen, the Sake is spent and talk 4 plays; otherwise talk 2 plays again.
		if (!bReishiNurarihyon)
		{
			bReishiNurarihyon = true;
			bReishiNurarihyonSE = true;
			gcGame.setAllNotActive(true);

			// 妖怪だすための光照らす光だしリセット
			setYoukaiAppearFlush();

			// ぬらりひょん登場SE
			gcAudio.playYoukaiAppearSE();

			// 霊視状態終了
			if (gcGame.bReishiInFlg)
			{
				endReishiForcing();
			}

			// ぬらりひょん開始位置までのタイマー開始
			goTmp = GameObject.Find("Bg4Stg3Nurari(Clone)");
			TweenScale twsTmp = goTmp.GetComponent<TweenScale>();
			twsTmp.enabled = false;			//　拡大率を戻す処理とタイミングが同じのでタイマー停止
			goTmp.transform.localScale = Vector3.one;
			TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
			// endNurariAppear is attached before the fire prefab takes over goTmp. The alpha tween
			// is enabled only after the fire exists.
			EventDelegate.Set(twaTmp.onFinished, endNurariAppear);

			// ぬらりひょんの登場アニメーション
			goTmp = MyMethod.setInstantiate("Game/Monster/NurariFire");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

			twaTmp.enabled = true;
			twaTmp = null;
			twsTmp = null;

			goTmp = null;
		}
		else if (!bNurariTalk)		// ぬらりひょんの会話が終わってないなら
		{
			gcAudio.setOneShot("cancel");
			bNurariTalk = true;
			setTalkCtrl(2, false);
		}
		else if (gcItem.chkTargetItemChoice("Sake"))
		{
			// 酒を置いてく
			gcAudio.setOneShot("cancel");
			ctrlCostItem(new string[] {"Sake"});
			setTalkCtrl(4, false);
		}
		else		//(ぬらりひょんの会話が終わってるなら)
		{
			gcAudio.setOneShot("cancel");
			setTalkCtrl(2, false);
		}
	}
	/// <summary>
	/// ぬらりひょん登場の終了処理
	/// </summary>
	public void endNurariAppear()
	{
		// ぬらりひょん登場エフェクト終了処理
		StartCoroutine("scNurariAppearEnd");
	}
	/// <summary>
	/// ぬらりひょん登場の終了処理群
	/// </summary>
	IEnumerator scNurariAppearEnd()
	{
		// ぬらりひょん開始位置で待機
		yield return new WaitForSeconds(2f);
		
		// 毎回全体照らす光のAlphatは変動無しになってもとに戻す
		goTmp = GameObject.Find("NurariFire(Clone)").gameObject;
		// Same 1-second fade from alpha 1 to 0 as in scMokumokurenAppearEnd, applied to
		// NurariFire.
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
		
		// 白っぽい光の戻りの速度を早める
		twaTmp.duration = 1f;
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.ResetToBeginning();
		twaTmp.enabled = true;
		// 戻りの炎のAlphatは変動無しに戻す
		gcGame.iYoukaiAppearFlushType = 3;

		bool bNew = false;
		if (gcPP.iClearNormal == 1)			// 通常
		{
			bNew = getBoolChkGetGalleryState("Nurari");
		}

		if (bNew)							// ギャラリーへの登録
		{
			// ジングル再生
			gcAudio.stopYoukaiAppearSE(4f, false);

			// Waits 1 second into the 4-second SE stop before the gallery completion check and the
			// cut-in.
			yield return new WaitForSeconds(1f);
			
			gcPP.chkPPGalleryComp();
			
			// ギャラリーカットイン
			setGalleyCutIn("Stg3Nurari");
		}
		else
		{
			// 妖怪小SE終了
			gcAudio.stopYoukaiAppearSE(1f, true);
		}
		twaTmp = null;
		goTmp = null;
	}
	/// <summary>
	/// ぬらりひょんを倒す演出
	/// </summary>
	public void endNurariAlpha()
	{
		// 消えていく音を止める
		gcAudio.stopYoukaiFadeOutSE(1f, true);

		// The faded Nurarihyon goes too, so nothing is left to tap.
		goTmp = GameObject.Find("Bg4Stg3Nurari(Clone)");
		Destroy(goTmp);
		goTmp = null;
	}
//********************************************************************************
// 油すまし
//********************************************************************************
	/// <summary>
	/// 油すましタップ
	/// </summary>
	public void tapAburasumasi()
	{
		// The first tap reveals Aburasumasi and plays its appearance; the second kills it with a
		// 2-second fade from alpha 1 to 0.
		if (!bReishiAburasumasi)
		{
			gcGame.setAllNotActive(true);
			// 油すましを霊視状態にする
			bReishiAburasumasi = true;
			// 妖怪SE開始
			gcAudio.playYoukaiAppearSE();
			// 霊視状態終了
			endReishiForcing();
			// 妖怪だすための光照らす光だしリセット
			setYoukaiAppearFlush();
			// 油すましの登場アニメーション
			goTmp = MyMethod.setInstantiate("Game/Monster/AburasumasiFire");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			// 油すまし登場の終了処理
			goTmp = GameObject.Find("Bg3Stg3Aburasumasi(Clone)");
			TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
			// setYoukaiAppearAlpha prepares the tween before the finish handler is attached and
			// the tween is enabled.
			setYoukaiAppearAlpha(ref twaTmp);
			EventDelegate.Set(twaTmp.onFinished, endAburasumasiAppear);
			twaTmp.enabled = true;
			twaTmp = null;
			goTmp = null;
		}
		else if (!bKillAburasumasi)
		{
			// 操作殺す
			gcGame.setAllNotActive(true);
			// 祓い終り
			bKillAburasumasi = true;

			// 「3」の油すましを消していく
			goTmp = GameObject.Find("Bg3Stg3Aburasumasi(Clone)");
			TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
			// Disabled first so the reset and the new from, to and duration take effect before the
			// tween restarts.
			twaTmp.enabled = false;
			twaTmp.ResetToBeginning();
			twaTmp.from = 1f;
			twaTmp.to = 0f;
			twaTmp.duration = 2f;
			// 消えていく音
			gcAudio.playYoukaiFadeOutSE();
			EventDelegate.Set(twaTmp.onFinished, setAburasumasiKillEnd);
			twaTmp.enabled = true;
			// The coroutine stops the fade SE after 1 second, halfway through the 2-second fade;
			// setAburasumasiKillEnd then removes the sprite and gives input back.
			StartCoroutine("scAburasumasiKill");
		}
	}
	IEnumerator scAburasumasiKill()
	{
		yield return new WaitForSeconds(1);
		// 消えていく音を止める
		gcAudio.stopYoukaiFadeOutSE(1f, false);
	}
	/// <summary>
	/// Called when the kill fade finishes. Because bKillAburasumasi is already set, addSetBg3Option
	/// will not rebuild the sprite.
	/// </summary>
	public void setAburasumasiKillEnd()
	{
		goTmp = GameObject.Find("Bg3Stg3Aburasumasi(Clone)");
		Destroy (goTmp);
		goTmp = null;
		gcGame.setAllNotActive(false);
	}

	/// <summary>
	/// Unlike the other spirits, the end step goes through setYoukaiAppearEndBase. Its second
	/// argument is false when a new gallery entry was made and true otherwise.
	/// </summary>
	public void endAburasumasiAppear()
	{
		bool bNewGallery = false;
		if (gcPP.iClearNormal == 1)		// 通常
		{
			bNewGallery = getBoolChkGetGalleryState("Aburasumasi");
		}

		if (bNewGallery)
		{
			setYoukaiAppearEndBase("Aburasumasi", false);
			
			gcPP.chkPPGalleryComp();
			
			// ギャラリーカットイン
			setGalleyCutIn("Stg3Aburasumasi");
		}
		else
		{
			setYoukaiAppearEndBase("Aburasumasi", true);
		}
	}
}
