/*
 * Runs the first stage by overriding StgBase hooks: it builds each background's stage objects,
 * handles taps, and reacts to talk, item and Reishi events. Progress lives in boolean flags that
 * later calls read to choose prefabs and talk numbers. The main path goes like this: the Sayo
 * swoon is cleared by talk 4, the entrance door closes and Jin appears, and a Candle tapped on a
 * fire becomes CandleFire. That CandleFire then lights both lanterns on background 8, which starts
 * a door-tween and monster timeline. Spawned instances are destroyed and nulled when their
 * background is left, each followed by Resources.UnloadUnusedAssets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyLibrary;

public class Stg1 : StgBase
{
	/// <summary>
	/// Progress flags start false and this class only ever sets them to true, so each marks a
	/// one-way step in the stage.
	/// </summary>
	bool bFirstTalk;
	bool bDoorClose;
	bool bLanternDiscovery;
	bool bReishiTutorial;
	bool bJinAppear;
	bool bLanternLeftHikari;
	bool bLanternRighttHikari;

	/// <summary>
	/// Cached prefab instances. Each is null while its background is not built, and the null checks
	/// in ctrlViewChgBtnOption rely on the destroy paths clearing them.
	/// </summary>
	GameObject goSayoSwoon;
	GameObject goEntranceDoor;
	GameObject goEntranceDoorRight;
	GameObject goEntranceDoorLeft;
	GameObject goBg2MoveBtnBg4;
	GameObject goBg2MoveBtnBg6;
	GameObject goCandle;
	GameObject goUmbrella;
	GameObject goLanternLeft;
	GameObject goLanternRight;
	GameObject goReishiTutorial;

	bool bUmbrellaReishi;
	bool bUmbrellaKill;

	bool bJinInvocation = true;
	/// <summary>
	/// Starts true and is cleared only in setTalkCtrlOption for talk 4. While true, the door tap
	/// gives talk 45, the candle collider is off, and under-floor, sink and zoom talks stay silent.
	/// </summary>
	bool bSayoSwoon = true;

	/// <summary>
	/// Hides the Reishi button until talk 32 ends, and caches the two move-button children so
	/// ctrlViewChgBtn2 can rewire them.
	/// </summary>
	void Start()
	{
		gcGame.goReishi.SetActive(false);
		goBg2MoveBtnBg4 = gcGame.goBg2MoveBtn.transform.FindChild("Bg4Move").gameObject;
		goBg2MoveBtnBg6 = gcGame.goBg2MoveBtn.transform.FindChild("Bg6Move").gameObject;
	}

	/// <summary>
	/// The left and right footer buttons lead to backgrounds 1 and 3. The two background-8 move
	/// buttons only appear once bJinAppear is set by closing the door.
	/// </summary>
	public override void ctrlViewChgBtn2()
	{
		gcGame.c_Footer.goLeft.SetActive(true);
		MyMethod.setBm(ref gcGame.c_Footer.goLeft, "setBg", MyDataType.EnumBtnTarget.SceneManager, new string[]{"1"}, false);

		gcGame.c_Footer.goRight.SetActive(true);
		MyMethod.setBm(ref gcGame.c_Footer.goRight, "setBg", MyDataType.EnumBtnTarget.SceneManager, new string[]{"3"}, false);

		if (bJinAppear) {
			gcGame.goBg2MoveBtn.SetActive(true);
			MyMethod.setBm(ref goBg2MoveBtnBg4, "setBg", MyDataType.EnumBtnTarget.SceneManager, new string[]{"8", "4"}, false);
			MyMethod.setBm(ref goBg2MoveBtnBg6, "setBg", MyDataType.EnumBtnTarget.SceneManager, new string[]{"8", "6"}, false);
		}
	}

	/// <summary>
	/// Gives three outcomes: talk 45 while Sayo is swooning, the one-time door closing, and talk 1
	/// as a common talk on every later tap. Closing sets bDoorClose before anything else, so a
	/// second tap can never restart the tweens.
	/// </summary>
	public override void tapEntranceDoor()
	{
		if (bSayoSwoon) {
			setTalkCtrl(45, false);
		} else {
			if (!bDoorClose) {
				bDoorClose = true;
				bJinAppear = true;
				gcGame.setAllNotActive(true);
				var twpRightDoor = goEntranceDoorRight.GetComponent<TweenPosition>();
				var twpLeftDoor = goEntranceDoorLeft.GetComponent<TweenPosition>();
				twpRightDoor.enabled = true;
				twpLeftDoor.enabled = true;
				gcAudio.setOneShot("hikido");
				StartCoroutine("scJinAppearance");
			} else {
				setTalkCtrl(1, true);
			}
		}
	}
	/// <summary>
	/// Waits 0.2s, stops the door sound, then spawns the Jin scene 0.1s later. All six Fire
	/// children are wired to setCandleFire, so tapping any of them converts a selected Candle.
	/// Input locked by tapEntranceDoor is not released here.
	/// </summary>
	IEnumerator scJinAppearance()
	{
		yield return new WaitForSeconds(0.2f);
		gcAudio.stopOneShot();
		yield return new WaitForSeconds(0.1f);
		goTmp = MyMethod.setInstantiate("Game/Bg1/JinAppearance");
		MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		var goTmp2 = goTmp.transform.FindChild("Fire1").gameObject;
		MyMethod.setBm(ref goTmp2, "setCandleFire", MyDataType.EnumBtnTarget.SceneManager, null, false);
		goTmp2 = goTmp.transform.FindChild("Fire2").gameObject;
		MyMethod.setBm(ref goTmp2, "setCandleFire", MyDataType.EnumBtnTarget.SceneManager, null, false);
		goTmp2 = goTmp.transform.FindChild("Fire3").gameObject;
		MyMethod.setBm(ref goTmp2, "setCandleFire", MyDataType.EnumBtnTarget.SceneManager, null, false);
		goTmp2 = goTmp.transform.FindChild("Fire4").gameObject;
		MyMethod.setBm(ref goTmp2, "setCandleFire", MyDataType.EnumBtnTarget.SceneManager, null, false);
		goTmp2 = goTmp.transform.FindChild("Fire5").gameObject;
		MyMethod.setBm(ref goTmp2, "setCandleFire", MyDataType.EnumBtnTarget.SceneManager, null, false);
		goTmp2 = goTmp.transform.FindChild("Fire6").gameObject;
		MyMethod.setBm(ref goTmp2, "setCandleFire", MyDataType.EnumBtnTarget.SceneManager, null, false);
		goTmp = null;
	}

	public void setDoorCloseTalk()
	{
		setTalkCtrl(10, false);
	}

	public override void setTitleEndAct()
	{
		// Marks that the opening talk has started, then plays talk 1.
		bFirstTalk = true;
		setTalkCtrl(1, false);
	}

	/// <summary>
	/// Leaving background 1 drops the door instance and its cached halves, and leaving background 2
	/// drops Sayo. Entering background 2 after the swoon has ended also clears any Sayo instance
	/// left over.
	/// </summary>
	public override void ctrlViewChgBtnOption(int iBgNum)
	{
		if (iBgNum != 1 && goEntranceDoor != null) {
			Destroy(goEntranceDoor);
			goEntranceDoor = null;
			goEntranceDoorRight = null;
			goEntranceDoorLeft = null;
			Resources.UnloadUnusedAssets();
		}
		if (iBgNum != 2 && goSayoSwoon != null) {
			Destroy(goSayoSwoon);
			goSayoSwoon = null;
			Resources.UnloadUnusedAssets();
		}
		switch (iBgNum) {
			case 1:
				break;
			case 2:
				if (!bSayoSwoon) {
					Destroy(goSayoSwoon);
					goSayoSwoon = null;
					Resources.UnloadUnusedAssets();
				}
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
	}

	/// <summary>
	/// Before the door closes, spawns the stage door and caches both halves for the tapEntranceDoor
	/// tweens. Afterwards it spawns the common door and Jin as uncached instances.
	/// </summary>
	public override void addSetBg1Base()
	{
		if (!bDoorClose) {
			goEntranceDoor = MyMethod.setInstantiate("Game/Bg1/Bg1DoorStg1");
			MyMethod.setParrent(ref goEntranceDoor, ref gcGame.goPanel1, "Under");
			goEntranceDoorRight = goEntranceDoor.transform.FindChild("RightDoor").gameObject;
			goEntranceDoorLeft = goEntranceDoor.transform.FindChild("LeftDoor").gameObject;
		} else {
			goTmp = MyMethod.setInstantiate("Game/Bg1/Bg1DoorCommon");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
			goTmp = MyMethod.setInstantiate("Game/Bg1/Jin");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		addSetBg1Option();
	}

	public override void addSetBg1Option()
	{
		// The candle is shown until it has been picked up. Its collider stays disabled during the
		// swoon so it cannot be taken early.
		if (!gcItem.chkTargetItemGet("Candle")) {
			goCandle = MyMethod.setInstantiate("Game/Bg1/Stg1Bg1Candle");
			MyMethod.setParrent(ref goCandle, ref gcGame.goPanel1, "Under");
			if (bSayoSwoon) {
				goCandle.GetComponent<BoxCollider>().enabled = false;
			}
		}
		// The visible umbrella appears only with iClearNormal == 1, after the Reishi reveal and
		// before the kill.
		if (gcPP.iClearNormal == 1 && bUmbrellaReishi && !bUmbrellaKill) {
			goUmbrella = MyMethod.setInstantiate("Game/Bg1/Stg1Bg1Umbrella");
			MyMethod.setParrent(ref goUmbrella, ref gcGame.goPanel1, "Under");
		}
	}

	public override void addSetBg2Option()
	{
		if (bSayoSwoon) {
			goSayoSwoon = MyMethod.setInstantiate("Game/Bg2/Stg1Bg2Sayo");
			MyMethod.setParrent(ref goSayoSwoon, ref gcGame.goPanel1, "Under");
		}
	}

	public override void addSetBg8Option()
	{
		// Lanterns exist only on the move-4 variant of background 8. The first visit after the
		// swoon plays discovery talk 28, and later visits play talk 48. The left lantern is wired
		// to tapLanternHikari only once the tutorial is done.
		if (gcGame.iBg2MoveNum == 4) {
			goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8Stg1Lantern");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goLanternLeft = goTmp.transform.FindChild("Left").gameObject;
			goLanternRight = goTmp.transform.FindChild("Right").gameObject;
			goTmp = null;
			if (!bLanternDiscovery && !bSayoSwoon) {
				bLanternDiscovery = true;
				setTalkCtrl(28, false);
			} else {
				if (bReishiTutorial) {
					setTalkCtrl(48, false);
					MyMethod.setBm(ref goLanternLeft, "tapLanternHikari", MyDataType.EnumBtnTarget.SceneManager, new string[]{"Left"}, false);
				} else {
					setTalkCtrl(48, false);
				}
			}
			// While Reishi is active, the left lantern's pulsing alpha tween is stopped and its
			// colour fixed. The lines that follow restore each lit Hikari from the saved flags,
			// because the prefab is rebuilt on every visit.
			if (gcGame.bReishiInFlg) {
				goLanternLeft.GetComponent<TweenAlpha>().enabled = false;
				goLanternLeft.GetComponent<UISprite>().color = new Color(255f, 255f, 255f, 255f);
			}
			if (bLanternLeftHikari) {
				goLanternLeft.transform.FindChild("Hikari").gameObject.SetActive(true);
			}
			if (bLanternRighttHikari) {
				goLanternRight.transform.FindChild("Hikari").gameObject.SetActive(true);
			}
		}
	}

	public void tapSayo()
	{
		setTalkCtrl(3, false);
	}

	public override void setTalkCtrlOption(int iTalkNo, bool bCommon = false)
	{
		// Talk 4, when not common, ends the swoon for good and removes the Sayo instance.
		if (iTalkNo == 4 && !bCommon) {
			bSayoSwoon = false;
			Destroy(goSayoSwoon);
			goSayoSwoon = null;
			Resources.UnloadUnusedAssets();
		}
	}

	public override void setTalkEndOption(string[] strArrArg)
	{
		// Acts only when the second argument is "0", with the first argument as the talk number.
		// Talk 32 shows the Reishi button and tutorial overlay and disables view changes. Talk 34
		// finishes the tutorial, starts the effect timer and wires the left lantern. Talk 44
		// clears the stage.
		if ("0" == strArrArg[1]) {
			switch (strArrArg[0]) {
				case "32":
					gcGame.goReishi.SetActive(true);
					goReishiTutorial = MyMethod.setInstantiate("Game/Tutorial/ReishiTutorial");
					MyMethod.setParrent(ref goReishiTutorial, ref gcGame.goPanel1, "Top");
					ctrlViewChgOff();
					break;
				case "34":
					bReishiTutorial = true;
					StartCoroutine("scReishiEffect");
					MyMethod.setBm(ref goLanternLeft, "tapLanternHikari", MyDataType.EnumBtnTarget.SceneManager, new string[]{"Left"}, false);
					break;
				case "44":
					setStgClear();
					break;
			}
		}
	}

	public override void setReishiStart()
	{
		// The first press before the tutorial is done plays talk 33 and removes the overlay. After
		// that, each press toggles Reishi on bReishiInFlg: on switches it off with sprite eye1,
		// off switches it on with eye2.
		if (!bReishiTutorial) {
			setTalkCtrl(33, false);
			Destroy(goReishiTutorial);
			goReishiTutorial = null;
			Resources.UnloadUnusedAssets();
		}
		if (gcGame.bReishiInFlg) {
			gcGame.goReishi.GetComponent<UISprite>().spriteName = "button_eye1";
			endReishiForcing();
		} else {
			gcGame.goReishi.GetComponent<UISprite>().spriteName = "button_eye2";
			setReishiEffect();
		}
	}

	public override void setReishiEffect()
	{
		gcGame.goReishiEffect.SetActive(true);
		gcGame.bReishiInFlg = true;
		// The left lantern stops pulsing while Reishi is active. Before the tutorial no timer
		// starts, so the effect lasts until talk 34 ends and starts scReishiEffect.
		if (iNowBgNum == 8 && gcGame.iBg2MoveNum == 4) {
			goLanternLeft.GetComponent<TweenAlpha>().enabled = false;
			goLanternLeft.GetComponent<UISprite>().color = new Color(255f, 255f, 255f, 255f);
		}
		if (bReishiTutorial) {
			setReishiEffectOption();
			StartCoroutine("scReishiEffect");
		}
	}

	/// <summary>
	/// After fReishiTime seconds, resumes the lantern pulse if that view is still shown, then ends
	/// the effect.
	/// </summary>
	IEnumerator scReishiEffect()
	{
		yield return new WaitForSeconds(gcGame.fReishiTime);
		if (iNowBgNum == 8 && gcGame.iBg2MoveNum == 4 && goLanternLeft != null) {
			goLanternLeft.GetComponent<TweenAlpha>().enabled = true;
		}
		endReishiEffect();
	}

	/// <summary>
	/// Only "Candle" has a scene instance to remove. Unloading runs for any name.
	/// </summary>
	public override void destroyViewItem(string strItemName)
	{
		switch (strItemName) {
			case "Candle":
				Destroy(goCandle);
				goCandle = null;
				break;
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Plays talk 30 and makes the left lantern tappable for lighting.
	/// </summary>
	public void tapLanternDiscovery()
	{
		gcAudio.setOneShot("cancel");
		setTalkCtrl(30, false);
		MyMethod.setBm(ref goLanternLeft, "tapLanternHikari", MyDataType.EnumBtnTarget.SceneManager, new string[]{"Left"}, false);
	}

	public override void ctrlZmItemChoiceOption(string strItemName)
	{
		switch (strItemName) {
			case "Candle":
				setTalkCtrlNonTap(true, 46, false);
				break;
			case "CandleFire":
				setTalkCtrlNonTap(true, 47, false);
				break;
		}
	}

	public void tapLanternHikari(string[] strArrArg)
	{
		// Nothing lights unless CandleFire is the selected item. The left lantern lights only
		// while Reishi is active, and the right lantern at any time. Example: light Right, then
		// tap Left with Reishi on, and both flags become true.
		if (gcItem.chkTargetItemChoice("CandleFire")) {
			if (strArrArg[0] == "Left" && !bLanternLeftHikari) {
				if (gcGame.bReishiInFlg) {
					bLanternLeftHikari = true;
					goLanternLeft.transform.FindChild("Hikari").gameObject.SetActive(true);
					gcAudio.setOneShot("hi");
				}
			} else {
				if (strArrArg[0] == "Right" && !bLanternRighttHikari) {
					bLanternRighttHikari = true;
					goLanternRight.transform.FindChild("Hikari").gameObject.SetActive(true);
					gcAudio.setOneShot("hi");
				}
			}
		}
		// Once both lanterns are lit, this forces Reishi off, fixes the lantern colour, spends
		// CandleFire, locks input and starts the clear sequence.
		if (bLanternLeftHikari && bLanternRighttHikari) {
			if (gcGame.bReishiInFlg) {
				endReishiForcing();
			}
			goLanternLeft.GetComponent<TweenAlpha>().enabled = false;
			goLanternLeft.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
			ctrlCostItem(new string[]{"CandleFire"});
			gcGame.setAllNotActive(true);
			StartCoroutine("scLanternClear");
		}
	}

	/// <summary>
	/// Finds the background-8 door by its clone name after 1.5s. EventDelegate.Set replaces any
	/// earlier handler, so onLanternClear runs once per finish of the right half.
	/// </summary>
	IEnumerator scLanternClear()
	{
		yield return new WaitForSeconds(1.5f);
		goTmp = GameObject.Find("Bg8Stg1Door(Clone)");
		var twpLeftDoor = goTmp.transform.FindChild("Left").GetComponent<TweenPosition>();
		var twpRightDoor = goTmp.transform.FindChild("Right").GetComponent<TweenPosition>();
		goTmp = null;
		gcAudio.setOneShot("hiraku");
		twpLeftDoor.enabled = true;
		twpRightDoor.enabled = true;
		EventDelegate.Set(twpRightDoor.onFinished, onLanternClear);
	}

	/// <summary>
	/// Reconfigures the left lantern's looping tween into a one-shot fade from 1 to 0 over 2s.
	/// ResetToBeginning makes the fade start from full alpha.
	/// </summary>
	public void onLanternClear()
	{
		gcAudio.stopOneShot();
		var twa = goLanternLeft.GetComponent<TweenAlpha>();
		twa.style = UITweener.Style.Once;
		twa.from = 1f;
		twa.to = 0f;
		twa.duration = 2f;
		twa.ResetToBeginning();
		twa.enabled = true;
		twa = null;
		gcAudio.playYoukaiAppearSE();
		StartCoroutine("scLanternMonster");
	}

	/// <summary>
	/// Follows a 10s timeline. The footer is hidden, then after 2s the monster spawns and the
	/// lantern hides. It is shown for 6s, then reversed in alpha for 1s and scale for 1s, then
	/// destroyed.
	/// </summary>
	IEnumerator scLanternMonster()
	{
		gcGame.goPanel4.transform.FindChild("Footer").gameObject.SetActive(false);
		yield return new WaitForSeconds(2f);
		genMonster("Lantern");
		goLanternLeft.SetActive(false);
		yield return new WaitForSeconds(6f);
		setMonsterAlphaReverse();
		yield return new WaitForSeconds(1f);
		setMonsterScaleReverse();
		yield return new WaitForSeconds(1f);
		destroyMonster();
		gcAudio.stopYoukaiAppearSE(1f, false);
		bool bNew = false;
		// Gallery progress is checked only when iClearNormal == 1. A new entry plays the cut-in,
		// and scLanternGallery later does the same unlock and talk 37.
		if (gcPP.iClearNormal == 1) {
			bNew = getBoolChkGetGalleryState("Lantern");
		}
		if (bNew) {
			gcPP.chkPPGalleryComp();
			setGalleyCutIn("Stg1Bg8CutIn");
		} else {
			gcGame.setAllNotActive(false);
			setTalkCtrl(37, false);
			Resources.UnloadUnusedAssets();
		}
	}

	public override void endGalleryGetCutInOpt()
	{
		// Only the lantern cut-in is handled here. The umbrella cut-in ends through other code.
		if (gcGame.strLastGalleryEffectName == "Stg1Bg8CutIn") {
			StartCoroutine("scLanternGallery");
		}
	}

	IEnumerator scLanternGallery()
	{
		yield return new WaitForSeconds(1f);
		Resources.UnloadUnusedAssets();
		gcGame.setAllNotActive(false);
		setTalkCtrl(37, false);
	}

	public override void tapJin()
	{
		// Without a Candle selected this falls back to the door behaviour. Jin exists only after
		// the door closes, so that fallback gives talk 1.
		if (gcItem.chkTargetItemChoice("Candle")) {
			setCandleFire();
		} else {
			gcAudio.setOneShot("cancel");
			tapEntranceDoor();
		}
	}

	public void setCandleFire()
	{
		// Checks the item again because the Fire children call this directly. It then swaps Candle
		// for CandleFire.
		if (gcItem.chkTargetItemChoice("Candle")) {
			ctrlCostItem(new string[]{"Candle"});
			ctrlGetItem(new string[]{"CandleFire"});
		}
	}

	public override void ctrlGetItem(string[] strArrArg)
	{
		// Registers the item, shows it zoomed and removes its scene copy, so picking up the candle
		// destroys goCandle. It then plays the item's talk, 35 or 36.
		gcItem.getItemCommon(strArrArg[0]);
		gcItem.setZmItem(strArrArg[0]);
		destroyViewItem(strArrArg[0]);
		ctrlViewChgZmItem();
		switch (strArrArg[0]) {
			case "Candle":
				setTalkCtrl(35, false);
				break;
			case "CandleFire":
				setTalkCtrl(36, false);
				break;
		}
	}

	public override void setTalkEnd(string[] strArrArg)
	{
		// Resets the talk UI and restores either the zoomed item or the background buttons before
		// running stage-specific handling, so any UI changes in setTalkEndOption apply last.
		setTalkInit();
		goTalkTapEmpty.SetActive(false);
		if (gcGame.bZmItem) {
			ctrlViewChgZmItem();
		} else {
			ctrlViewChgBtn(iNowBgNum, false, false);
		}
		setTalkEndOption(strArrArg);
	}

	public override void setZmTypeTalk()
	{
		// Zoom views play their talks only after the swoon has ended.
		switch (gcGame.strZmViewName) {
			case "Reizouko":
				if (!bSayoSwoon) {
					setTalkCtrlNonTap(false, 8, true);
				}
				break;
			case "Yukashita":
				if (!bSayoSwoon) {
					setTalkCtrlNonTap(false, 4, true);
				}
				break;
			case "Kami":
				if (!bSayoSwoon) {
					setTalkCtrlNonTap(false, 66, false);
				}
				break;
		}
	}

	public override void tapUnderFloorSake()
	{
		// Under-floor and sink taps give nothing while Sayo is swooning, and give a common talk
		// afterwards.
		if (!bSayoSwoon) {
			gcAudio.setOneShot("cancel");
			setTalkCtrl(5, true);
		}
	}

	public override void tapUnderFloorIshi()
	{
		if (!bSayoSwoon) {
			gcAudio.setOneShot("cancel");
			setTalkCtrl(6, true);
		}
	}

	public override void tapBg3Nagashidai()
	{
		if (!bSayoSwoon) {
			gcAudio.setOneShot("cancel");
			setTalkCtrl(9, true);
		}
	}

	public override void setReishiEffectOption()
	{
		// During Reishi on background 1 in a cleared playthrough, shows a faint umbrella at 0.3
		// alpha until it has been revealed. The umbrella is later found again by its clone name.
		if (gcPP.iClearNormal == 1 && iNowBgNum == 1 && !bUmbrellaReishi) {
			goTmp = MyMethod.setInstantiate("Game/Bg1/Stg1Bg1Umbrella");
			goTmp.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}
	}

	public override void endReishiEffectOption()
	{
		// Removes that faint umbrella. Otherwise, on the lantern view, it resumes the left
		// lantern's pulse.
		if (gcPP.iClearNormal == 1 && iNowBgNum == 1 && !bUmbrellaReishi) {
			goTmp = GameObject.Find("Stg1Bg1Umbrella(Clone)");
			Destroy(goTmp);
			goTmp = null;
		} else {
			if (iNowBgNum == 8 && gcGame.iBg2MoveNum == 4) {
				goLanternLeft.GetComponent<TweenAlpha>().enabled = true;
			}
		}
	}

	public void tapUnbrella()
	{
		// The first tap reveals the umbrella. bUmbrellaReishi is set before endReishiForcing, so
		// endReishiEffectOption's umbrella branch no longer matches and the clone survives for the
		// Find below. The fade-in ends in endUmbrellaAppear.
		if (!bUmbrellaReishi) {
			gcGame.setAllNotActive(true);
			bUmbrellaReishi = true;
			gcAudio.playYoukaiAppearSE();
			endReishiForcing();
			setYoukaiAppearFlush();
			goTmp = MyMethod.setInstantiate("Game/Monster/UmbrellaFire");
			MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = GameObject.Find("Stg1Bg1Umbrella(Clone)");
			var twa = goTmp.GetComponent<TweenAlpha>();
			setYoukaiAppearAlpha(ref twa);
			EventDelegate.Set(twa.onFinished, endUmbrellaAppear);
			twa.enabled = true;
			twa = null;
			goTmp = null;
		} else {
			// The second tap kills the umbrella. It fades out from 1 to 0 over 2s, the fade-out
			// sound stops after 1s, and setUmbrellaKillEnd destroys the umbrella and unlocks
			// input.
			if (!bUmbrellaKill) {
				gcGame.setAllNotActive(true);
				bUmbrellaKill = true;
				goTmp = GameObject.Find("Stg1Bg1Umbrella(Clone)");
				var twa2 = goTmp.GetComponent<TweenAlpha>();
				twa2.enabled = false;
				twa2.ResetToBeginning();
				twa2.from = 1f;
				twa2.to = 0f;
				twa2.duration = 2f;
				gcAudio.playYoukaiFadeOutSE();
				EventDelegate.Set(twa2.onFinished, setUmbrellaKillEnd);
				twa2.enabled = true;
				StartCoroutine("scUmbrellaKill");
			}
		}
	}

	IEnumerator scUmbrellaKill()
	{
		yield return new WaitForSeconds(1f);
		gcAudio.stopYoukaiFadeOutSE(1f, false);
	}

	public void setUmbrellaKillEnd()
	{
		goTmp = GameObject.Find("Stg1Bg1Umbrella(Clone)");
		Destroy(goTmp);
		goTmp = null;
		gcGame.setAllNotActive(false);
	}

	public void endUmbrellaAppear()
	{
		// A new gallery entry ends the appearance with the cut-in. A known entry ends it directly
		// with the flag set to true.
		bool bNew = getBoolChkGetGalleryState("Umbrella");
		if (bNew) {
			setYoukaiAppearEndBase("Umbrella", false);
			gcPP.chkPPGalleryComp();
			setGalleyCutIn("Stg1Bg1CutIn");
		} else {
			setYoukaiAppearEndBase("Umbrella", true);
		}
	}
}
