/*
 * Runs one stage's scripted puzzle as overrides of StgBase hooks. Entering a background builds
 * that background's props, chosen by progress flags and item checks. Taps on the props advance
 * talks by number, and the talk-end hooks start the next step. Most visual steps chain tween
 * onFinished delegates or coroutines: input is locked with setAllNotActive(true) and unlocked when
 * the chain finishes. Scene objects are found by their "(Clone)" names. The shared goTmp field is
 * scratch storage, and some coroutines rely on it keeping its value across waits. The stage ends
 * by saving ending type 1 or 2 and loading "EndingScene".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stg7 : StgBase
{
	/// <summary>
	/// Child "Bg7Move" of the Bg2 move button, looked up once in StgAwake.
	/// </summary>
	private GameObject goBg2MoveBtnBg7;
	/// <summary>
	/// Set by setTitleEndAct; until then ctrlViewChgBtn2 does not show the Bg2 move button.
	/// </summary>
	private bool bTitleEnd = false;
	/// <summary>
	/// True while the sound started by the first tap on the Bg4 prop may still be playing, so a
	/// view change can stop it once and clear the flag.
	/// </summary>
	private bool bBg4YoukaiSE = false;
	/// <summary>
	/// Set on the first tap of Bg4Stg7Dokuro. After this, addSetBg4Option builds the prop at full
	/// strength, and the faint spirit-effect copy is no longer made.
	/// </summary>
	private bool bBg4Reishi = false;
	/// <summary>
	/// Set in scTakenokoGet. From then on Bg4 shows the ceiling instead of Bg4Stg7Dokuro, and the
	/// panel shake is not started for Bg4.
	/// </summary>
	private bool bBg4Kill = false;
	/// <summary>
	/// With bBg4takenokoOnPlay, splits later Bg4Stg7Dokuro taps: first talk 1, then talk 10 once,
	/// after which taps are ignored.
	/// </summary>
	private bool bBg4FirstTalk = false;
	private bool bBg4takenokoOnPlay = false;
	[HideInInspector]
	public int iTakenokoTapNum = 0;
	[HideInInspector]
	public bool binDokuroHeadShake = false;
	[HideInInspector]
	public bool bHeadMoveStart = false;
	/// <summary>
	/// 1 while the Bg4 ceiling is closed, 2 after it is opened; no other value is assigned.
	/// </summary>
	private int iBg4CeillingState = 1;
	/// <summary>
	/// First ceiling tap only plays talk 18; the ceiling opens on a later tap once this is true.
	/// </summary>
	private bool bBg4CeillingTalk = false;
	/// <summary>
	/// Buruburu goes through three states: revealed on the first tap, faded and killed on the
	/// second, and further taps do nothing.
	/// </summary>
	private bool bBuruburuReishi = false;
	private bool bBuruburuKill = false;
	/// <summary>
	/// Set only after the Gyuuki death fade begins in scGyuukiDead. It switches Bg10 to the Aube6
	/// drop and hides the weak spirit copy.
	/// </summary>
	private bool bGyuukiKill = false;
	/// <summary>
	/// Set at the start of scGyuukiAppear, so the silhouette entrance plays once and later visits
	/// start the Animator directly.
	/// </summary>
	private bool bGyuukiFirstAppear = false;
	private bool bGyuukiFirstTalk = false;
	/// <summary>
	/// The first tap of Gyuuki with KatanaSword chosen only sets this and plays talk 55; the attack
	/// needs a second tap.
	/// </summary>
	private bool bSlashOK = false;
	/// <summary>
	/// Set when the possession cut-in starts. Bg11 then shows Bg11Stg7Saya instead of
	/// Bg11Stg7SayoTati, and drawing the katana is allowed.
	/// </summary>
	private bool bSayoTamshii = false;
	/// <summary>
	/// Limits the drawing animation in tapBattou to one run.
	/// </summary>
	private bool bBattou = false;
	/* 逃走可のフラグ */
	private bool bEscapeStart = false;
	/* トゥルーエンディングルートなのかを判定 */
	private bool bTrueEndingRoot = false;

	/// <summary>
	/// Set by setAgainBg. It hides the Jin prefab on Bg1, changes what the entrance door does, and
	/// lets tapSayoHyoui rescue.
	/// </summary>
	[HideInInspector]
	public bool bTLFireExec = false;

	[HideInInspector]
	public float fTLOneTime = 3f;

	[HideInInspector]
	public int iTLVanishFire = 1;

	[HideInInspector]
	public float fTLFireTweenTime = 1f;

	/// <summary>
	/// Set by tapSayoHyoui in the fire route. The entrance door then opens straight into the light
	/// sequence, and endDoorOpenLight goes to the true ending.
	/// </summary>
	[HideInInspector]
	public bool bSayoRescue = false;

	/// <summary>
	/// Set when the door is tapped after the rescue.
	/// </summary>
	[HideInInspector]
	public bool bSayoRescueEnd = false;

	public override void StgAwake()
	{
		// Transform.FindChild returns null when the child is missing, so .gameObject would then
		// throw here at wake-up.
		this.goBg2MoveBtnBg7 = this.gcGame.goBg2MoveBtn.transform.FindChild("Bg7Move").gameObject;
		return;
	}

	public override void setTitleEndAct()
	{
		this.bTitleEnd = true;
		this.gcGame.goBg2MoveBtn.SetActive(true);
		return;
	}

	/// <summary>
	/// On Bg2 the left arrow leads to background 1 and the right to background 3.
	/// </summary>
	public override void ctrlViewChgBtn2()
	{
    	this.gcGame.c_Footer.goLeft.SetActive(true);
        MyLibrary.MyMethod.setBm(ref this.gcGame.c_Footer.goLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] {"1"}, false);
        this.gcGame.c_Footer.goRight.SetActive(true);
        MyLibrary.MyMethod.setBm(ref this.gcGame.c_Footer.goRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] {"3"}, false);

		if (this.bTitleEnd)
		{
			this.gcGame.goBg2MoveBtn.SetActive(true);
		}

		return;
	}

	/// <summary>
	/// Keeps the panel shake and the background audio on for Bg4, and for Bg8 when the room number
	/// is 4, while the Bg4 prop is alive. Anywhere else the shake stops unless Gyuuki is dead, and
	/// the panel is snapped back to the origin.
	/// </summary>
	public override void ctrlViewChgBtnOption(int iBgNum)
	{
		if ((iBgNum == 4) && (!this.bBg4Kill))
		{
			this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = true;
			this.gcGame.goBg.GetComponent<AudioSource>().enabled = true;
		}
		else if ((iBgNum == 8) && (this.gcGame.iRoomNum == 4) && (!this.bBg4Kill))
		{
			this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = true;
			this.gcGame.goBg.GetComponent<AudioSource>().enabled = true;
		}
		else
		{
			if (!this.bGyuukiKill)
			{
				this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = false;
			}
			
			this.gcGame.goPanel1.transform.localPosition = new Vector3(0f, 0f, 0f);
		}

		// After Gyuuki dies and Aube6 is taken, but before the fire route, the Bg2 and Bg4 move
		// buttons stay hidden on every view change.
		if ((this.bGyuukiKill) && (!this.bTLFireExec) && (this.gcItem.chkTargetItemGet("Aube6")))
		{
			this.gcGame.goBg2MoveBtn.SetActive(false);
			this.gcGame.goBg4MoveBtn.SetActive(false);
		}
	
		// A view change cuts off the pending appearance sound so it does not carry into the next
		// background.
		if (this.bBg4YoukaiSE)
		{
			this.bBg4YoukaiSE = false;
			this.gcAudio.stopOneShot();
		}

		return;
	}

	public override void destroyViewItem(string strItemName)
	{
		// Removes the scene copy of a collected item. Takenoko is a child of the Bg4 head, not a
		// top-level clone. An unknown name only triggers the asset unload.
		switch (strItemName)
		{
			case "Takenoko":
				this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)/Head/Takenoko");
				GameObject.Destroy(this.goTmp);
				break;
			case "Kagi":
				this.goTmp = GameObject.Find("Bg10Stg7Kagi(Clone)");
				GameObject.Destroy(this.goTmp);
				break;
			case "Katana":
				this.goTmp = GameObject.Find("Bg11Stg7Katana(Clone)");
				GameObject.Destroy(this.goTmp);
				break;
			case "Aube6":
				this.goTmp = GameObject.Find("Bg10Stg7Aube6(Clone)");
				GameObject.Destroy(this.goTmp);
				break;	
			case "Zukan":
				this.goTmp = GameObject.Find("Bg11Stg7Zukan(Clone)");
				GameObject.Destroy(this.goTmp);
				break;			
		}

		this.goTmp = null;

		// Frees assets that are no longer referenced now that the prop is destroyed.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Order matters: the item is registered and zoomed first, then its scene copy is destroyed and
	/// the zoom view redrawn, and only then does the item's pickup talk start. Only strArrArg[0] is
	/// read.
	/// </summary>
	public override void ctrlGetItem(string[] strArrArg)
	{
		this.gcItem.getItemCommon(strArrArg[0]);

		this.gcItem.setZmItem(strArrArg[0]);

		this.destroyViewItem(strArrArg[0]);

		this.ctrlViewChgZmItem();

		switch (strArrArg[0])
		{
			case "Takenoko":
				this.setTalkCtrl(14, false);
				break;
			case "Kagi":
				this.setTalkCtrl(25, false);
				break;
			case "Katana":
				this.setTalkCtrl(27, false);
				break;
			case "Aube6":
				this.setTalkCtrl(62, false);
				// Aube6 pickup restarts the panel shake, which scHouseBreakStart continues after
				// talk 62.
				this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = true;
				break;
			case "Zukan":
				this.setTalkCtrl(117, false);
				break;
		}

		this.goTmp = null;

		return; 
	}

	/// <summary>
	/// Registers the item with none of ctrlGetItem's zoom, destroy or talk steps. endBattou uses it
	/// to hand over KatanaSword while the katana zoom is open.
	/// </summary>
	public void ctrlGetItemKatana(string[] strArrArg)
	{
		this.gcItem.getItemCommon(strArrArg[0]);
	}

	/// <summary>
	/// Picks the talk shown when an item is chosen in the zoom view; Katana and KatanaSword share
	/// talk 126.
	/// </summary>
	public override void ctrlZmItemChoiceOption(string strItemName)
	{
		switch (strItemName)
		{
			case "Takenoko":
				this.setTalkCtrlNonTap(true, 118, false);
				break;
			case "Kagi":
				this.setTalkCtrlNonTap(true, 119, false);
				break;
			case "Katana":
			case "KatanaSword":
				this.setTalkCtrlNonTap(true, 126, false);
				break;			
			case "Aube6":
				this.setTalkCtrlNonTap(true, 125, false);
				break;
			case "Zukan":
				this.setTalkCtrlNonTap(true, 129, false);
				break;
		}
	}

	/// <summary>
	/// Resets the talk window and hides the tap catcher. It then redraws either the zoom view or
	/// the current background's buttons, and only after that runs the stage follow-up, so the
	/// follow-up can override the redrawn buttons.
	/// </summary>
	public override void setTalkEnd(string[] strArrArg)
	{
		this.setTalkInit();

		this.goTalkTapEmpty.SetActive(false);

		if (this.gcGame.bZmItem)
		{
			this.ctrlViewChgZmItem();
		}
		else
		{
			this.ctrlViewChgBtn(this.iNowBgNum, false, false);
		}

        this.setTalkEndOption(strArrArg);

		return; 
	}

	/// <summary>
	/// strArrArg[0] is the finished talk's number as text. Follow-ups run only when strArrArg[1] is
	/// "0", and numbers not listed do nothing.
	/// </summary>
	public override void setTalkEndOption(string[] strArrArg)
	{
		if ("0" == strArrArg[1])
		{
			if ((strArrArg[0] == "11"))
			{
				// Talk 11 closes the zoomed Bg4Stg7DokuroZm and hides the panel4 footer. It swaps
				// the animated head for the static Head and enables the Takenoko collider, so
				// tapTakenoko can be reached only from here.
				this.goTmp = GameObject.Find("Bg4Stg7DokuroZm(Clone)").gameObject;
				GameObject.Destroy(this.goTmp);
				this.goTmp = null;
				this.gcGame.goPanel4.transform.FindChild("Footer").gameObject.SetActive(false);
				GameObject.Find("Bg4Stg7Dokuro(Clone)/HeadAnim").gameObject.SetActive(false);
				this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)").gameObject;
				this.goTmp = this.goTmp.transform.FindChild("Head").gameObject;
				this.goTmp.SetActive(true);
				this.goTmp.transform.FindChild("Takenoko").gameObject.GetComponent<BoxCollider>().enabled = true;
				this.bHeadMoveStart = true;
				this.goTmp = null;
			}
			else if (strArrArg[0] == "12")
			{
				// Talk 12 follows each shaking tap, when the count is 1 to 4, so the head shake is
				// ended after each one.
				if (this.iTakenokoTapNum < 5)
				{
					this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)/Head").gameObject;
					this.goTmp.SendMessage("endDokuroShake");
				}
			}
			else if (strArrArg[0] == "17")
			{
				// Talk 17 leaves the Takenoko zoom and locks input; setDokuroFadeOut unlocks it
				// when its fade ends.
				ctrlZmItemOut(new string[] {"Takenoko"});
				this.gcGame.goPanel4.transform.FindChild("Footer").gameObject.SetActive(true);
				this.gcGame.setAllNotActive(true);
				this.setDokuroFadeOut();
			}
			else if (strArrArg[0] == "19")
			{
				this.gcGame.goBg4MoveBtn.SetActive(true);
			}
			else if (strArrArg[0] == "26")
			{
				this.gcGame.goBg6MoveBtn.SetActive(true);
			}
			else if (strArrArg[0] == "33")
			{
				// Talk 33 puts Bg11Stg7SayoTati on the current view.
				goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg11/Bg11Stg7SayoTati");
                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			}
			else if (strArrArg[0] == "49")
			{
				this.gcGame.setAllNotActive(true);
				this.setBg11CutIn();
			}
			else if (strArrArg[0] == "60")
			{
				this.gcGame.setAllNotActive(true);
				this.StartCoroutine("scGyuukiKill");
			}
			else if (strArrArg[0] == "98")
			{
				// Talk 98 picks the ending: the true ending if Zukan was ever obtained, otherwise
				// the normal ending.
				this.gcGame.setAllNotActive(false);

				if (this.gcItem.chkTargetItemGet("Zukan"))
				{
					this.setInTrueEnding();
				}
				else
				{
					this.setNormalEndingScene();
				}
			}
			else if (strArrArg[0] == "102")
			{
				this.gcGame.setAllNotActive(true);
				this.setTrueFireLit();
			}
			else if (strArrArg[0] == "115")
			{
				// Talk 115 starts the fire route back at Bg1.
				this.setAgainBg();
			}
		}

		return;	
	}

	public override void setTalkEndItemGetOption(string[] strArrArg)
	{
		if ("0" == strArrArg[1])
		{
			// Talk 62 follows the Aube6 pickup. It locks input, starts the shake and the panel
			// audio, and begins the escape coroutine.
			if ((strArrArg[0] == "62"))
			{
				this.gcGame.setAllNotActive(true);
				this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = true;
				this.gcGame.goPanel1.GetComponent<AudioSource>().enabled = true;
				this.StartCoroutine("scHouseBreakStart");
			}
		}

		return;	
	}

	/// <summary>
	/// Stage hooks keyed by talk number. Talk 10 opens the zoomed Bg4 prop, and talks 99 and 114
	/// show and hide TrueBook. Common talks (bCommon) never reach them.
	/// </summary>
	public override void setTalkCtrlOption(int iTalkNo, bool bCommon = false)
	{
		if (!bCommon)
		{
			if (iTalkNo == 10)
			{
				this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg4/Bg4Stg7DokuroZm");
                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
                this.goTmp = null;
			}
			else if (iTalkNo == 99)
			{
				this.gcGame.setAllNotActive(true);
				this.setTrueBookAppear();
			}
			else if (iTalkNo == 114)
			{
				this.gcGame.setAllNotActive(true);
				this.setTrueBookVanish();
			}
		}

		return;
	}

	public override void setTalkEndItemGetEndOption(string[] strArrArg)
	{
		if ("0" == strArrArg[1])
		{
			// Talk 27 is the Katana pickup; talk 28 follows after half a second, with input locked
			// in between.
			if ((strArrArg[0] == "27"))
			{
				this.gcGame.setAllNotActive(true);
				this.StartCoroutine("scTaimatouget"); 
			}
		}
	}

	private IEnumerator scTaimatouget()
	{
		yield return new WaitForSeconds(0.5f);
		this.gcGame.setAllNotActive(false);
		this.setTalkCtrl(28, false);
	}

	/// <summary>
	/// During the spirit-sight effect, builds faint copies of props not yet revealed. Bg4 gets one
	/// at alpha 0.3. Bg5 gets one only after a normal clear. Bg10 gets the weak Gyuuki until it
	/// dies.
	/// </summary>
	public override void setReishiEffectOption()
	{
		if ((this.iNowBgNum == 4) && (!this.bBg4Reishi))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg4/Bg4Stg7Dokuro");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
            this.goTmp.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
		}
		else if ((this.gcPP.iClearNormal == 1) && (this.iNowBgNum == 5) && (!this.bBuruburuReishi))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg5/Bg5Stg7Buruburu");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
            this.goTmp.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.3f);
		}
		else if ((this.iNowBgNum == 10) && (!this.bGyuukiKill))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7GyuukiWeak");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}

		this.goTmp = null;
	}

	public override void endReishiEffectOption()
	{
		// These conditions must match setReishiEffectOption exactly; otherwise a spirit copy would
		// be left in the scene or the wrong object destroyed.
		if ((this.iNowBgNum == 4) && (!this.bBg4Reishi))
		{
			this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)");
			GameObject.Destroy(this.goTmp);
		}
		else if ((this.gcPP.iClearNormal == 1) && (this.iNowBgNum == 5) && (!this.bBuruburuReishi))
		{
			this.goTmp = GameObject.Find("Bg5Stg7Buruburu(Clone)");
			GameObject.Destroy(this.goTmp);
		}
		else if ((this.iNowBgNum == 10) && (!this.bGyuukiKill))
		{
			this.goTmp = GameObject.Find("Bg10Stg7GyuukiWeak(Clone)");
			GameObject.Destroy(this.goTmp);
		}

		this.goTmp = null;
	}

	public override void addSetBg8Option()
	{
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg8/Bg8OpenDoor");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        this.goTmp = null;
	}

	/// <summary>
	/// The door prefab is always built. The Jin prefab is built only before the fire route.
	/// </summary>
	public override void addSetBg1Base()
	{
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg1/Bg1DoorCommon");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

		if (!this.bTLFireExec)
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg1/Jin");
	        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

			// Shows one orb per challenge stage from 3 upward and hides the matching fire. For
			// example, iChallengeStgNum 5 shows Orb1 to Orb3 and leaves Fire4 and Fire5 lit; 7 or
			// more shows all five.
			if (3 <= this.gcPP.iChallengeStgNum)
			{
				this.goTmp.transform.FindChild("Orb/Orb1").gameObject.SetActive(true);
				this.goTmp.transform.FindChild("Fire/Fire1").gameObject.SetActive(false);
			}

			if (4 <= this.gcPP.iChallengeStgNum)
			{
				this.goTmp.transform.FindChild("Orb/Orb2").gameObject.SetActive(true);
				this.goTmp.transform.FindChild("Fire/Fire2").gameObject.SetActive(false);
			}

			if (5 <= this.gcPP.iChallengeStgNum)
			{
				this.goTmp.transform.FindChild("Orb/Orb3").gameObject.SetActive(true);
				this.goTmp.transform.FindChild("Fire/Fire3").gameObject.SetActive(false);
			}

			if (6 <= this.gcPP.iChallengeStgNum)
			{
				this.goTmp.transform.FindChild("Orb/Orb4").gameObject.SetActive(true);
				this.goTmp.transform.FindChild("Fire/Fire4").gameObject.SetActive(false);
			}

			if (7 <= this.gcPP.iChallengeStgNum)
			{
				this.goTmp.transform.FindChild("Orb/Orb5").gameObject.SetActive(true);
				this.goTmp.transform.FindChild("Fire/Fire5").gameObject.SetActive(false);
			}
		}	

		this.goTmp = null;
		
		this.addSetBg1Option();
	}

	/// <summary>
	/// With Aube6 chosen, the base setAubeOnJin(6) runs; its end leads to endAubeSet. Any other tap
	/// falls through to the entrance door.
	/// </summary>
	public override void tapJin()
	{
		if (this.gcItem.chkTargetItemChoice("Aube6"))
		{
			this.setAubeOnJin(6);
		}
		else
		{
			this.gcAudio.setOneShot("cancel");
			this.tapEntranceDoor();
		}

		this.goTmp = null;
	}

	public override void endAubeSet()
	{
		this.StartCoroutine("scJinEnd");
	}

	/// <summary>
	/// Three door states: before the fire route it plays common talk 1; during the fire route
	/// before the rescue it plays talk 128; after the rescue it opens the door straight away.
	/// </summary>
	public override void tapEntranceDoor()
	{
		if (!this.bTLFireExec)
		{
			this.gcAudio.setOneShot("cancel");
			this.setTalkCtrl(1, true);
		}
		else if (!this.bSayoRescue)
		{
			this.gcAudio.setOneShot("cancel");
			this.setTalkCtrl(128, false);
		}
		else
		{
			bSayoRescueEnd = true;
			this.setEndJinAlpha();
		}	
	}

	/// <summary>
	/// Blinks the Orb node off and on twice at 0.1 s steps, then fades the whole Jin prefab. goTmp
	/// must keep the Orb across the waits.
	/// </summary>
	private IEnumerator scJinEnd()
	{
		yield return new WaitForSeconds(1f);

		this.goTmp = GameObject.Find("Jin(Clone)/Orb");

		this.goTmp.SetActive(false);

		yield return new WaitForSeconds(0.1f);

		this.goTmp.SetActive(true);

		yield return new WaitForSeconds(0.1f);

		this.goTmp.SetActive(false);

		yield return new WaitForSeconds(0.1f);

		this.goTmp.SetActive(true);

		yield return new WaitForSeconds(0.1f);

		TweenAlpha twaTmp = GameObject.Find("Jin(Clone)").gameObject.GetComponent<TweenAlpha>();
		// EventDelegate.Set replaces any earlier onFinished handlers, so only this callback fires.
		EventDelegate.Set(twaTmp.onFinished, this.setEndJinAlpha);
		twaTmp.enabled = true;

		twaTmp = null;
		this.goTmp = null;
	}

	/// <summary>
	/// Door-light fade. It is reached from the Jin fade and, after the rescue, directly from
	/// tapEntranceDoor.
	/// </summary>
	public void setEndJinAlpha()
	{
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg1/Bg1Stg7DoorLight");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

        TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		EventDelegate.Set(twaTmp.onFinished, this.endBg1DoorLight);
		twaTmp.enabled = true;
 
		twaTmp = null;
		this.goTmp = null;
	}

	public void endBg1DoorLight()
	{
		TweenPosition twpTmpRightDoor = GameObject.Find("Bg1DoorCommon(Clone)/RightDoor").gameObject.GetComponent<TweenPosition>();
		TweenPosition twpTmpLeftDoor = GameObject.Find("Bg1DoorCommon(Clone)/LeftDoor").gameObject.GetComponent<TweenPosition>();
		// Only the left door's finish is hooked, so endBg1DoorOpen runs once even though both
		// doors move.
		EventDelegate.Set(twpTmpLeftDoor.onFinished, this.endBg1DoorOpen);
		twpTmpRightDoor.enabled = true;
		twpTmpLeftDoor.enabled = true;
		this.gcAudio.setOneShot("tobira");
		twpTmpRightDoor = null;
		twpTmpLeftDoor = null;
	}

	/// <summary>
	/// The white flash is put on goPanel5, above the content that endDoorOpenLight replaces.
	/// </summary>
	public void endBg1DoorOpen()
	{
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeIn");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");
        TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		EventDelegate.Set(twaTmp.onFinished, this.endDoorOpenLight);
		twaTmp.enabled = true;
		twaTmp = null;
		this.goTmp = null;
	}

	/// <summary>
	/// Stops the shake and the panel audio first, so the next scene does not inherit them. The
	/// rescue route goes to the true-ending data instead of rebuilding the view.
	/// </summary>
	public void endDoorOpenLight()
	{
		this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = false;
		this.gcGame.goPanel1.transform.localPosition = Vector3.zero;
		this.gcGame.goPanel1.GetComponent<AudioSource>().enabled = false;

		if (!this.bSayoRescue)
		{
			this.gcAudio.setBgm("yashiki_bgm", 0.5f);
			this.goTmp = null;
	        // Clears objects tagged DestroyViewChg and BgScript, then builds Bg100 under the
	        // still-opaque white flash.
	        MyLibrary.MyMethod.setDestroyTag("DestroyViewChg");
	        MyLibrary.MyMethod.setDestroyTag("BgScript");
	        this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg/Bg100");
	        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
	        this.gcGame.goPanel4.SetActive(false);
			TweenAlpha twaTmp = GameObject.Find("WhiteFadeIn(Clone)").gameObject.GetComponent<TweenAlpha>();
			EventDelegate.Set(twaTmp.onFinished, this.endWhiteFlashReverse);
			// Plays the same white fade backwards to reveal Bg100; endWhiteFlashReverse then
			// removes it.
			twaTmp.PlayReverse();
		}
		else
		{
			this.setTrueEndingData();
		}
	}

	public void endWhiteFlashReverse()
	{
		this.gcAudio.stopOneShot();
		this.gcGame.setAllNotActive(false);
		this.goTmp = GameObject.Find("WhiteFadeIn(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.setTalkCtrl(67, false);
	}

	/// <summary>
	/// Before the Bg4 prop is killed, it is rebuilt only if already revealed. After the kill, the
	/// ceiling is shown, opened if state 2. The move button appears before Gyuuki's death or during
	/// the fire route, not during the escape in between.
	/// </summary>
	public override void addSetBg4Option()
	{
		if (!this.bBg4Kill)
		{
			if (this.bBg4Reishi)
			{
				this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg4/Bg4Stg7Dokuro");
		        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			}
		}
		else if (this.bBg4Kill)
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg4/Bg4Stg7Ceiling");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

			if (this.iBg4CeillingState == 2)
			{
				this.goTmp.GetComponent<UISprite>().spriteName = "bg4_tenjyou2";

				if ((!this.bGyuukiKill) || (this.bTLFireExec))
				{
					this.gcGame.goBg4MoveBtn.SetActive(true);
				}
			}
		}		
	}

	/// <summary>
	/// Both Bg4 arrows lead to background 8.
	/// </summary>
	public override void ctrlViewChgBtn4()
	{
    	this.gcGame.c_Footer.goLeft.SetActive(true);
        MyLibrary.MyMethod.setBm(ref this.gcGame.c_Footer.goLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] {"8"}, false);
        this.gcGame.c_Footer.goRight.SetActive(true);
        MyLibrary.MyMethod.setBm(ref this.gcGame.c_Footer.goRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] {"8"}, false);

		if (this.iBg4CeillingState == 2)
		{
			this.gcGame.goBg4MoveBtn.SetActive(true);
		}

		return;
	}

	/// <summary>
	/// Ignored once talk 10 has been started. The first tap reveals the prop with the appearance
	/// effect. Later taps play talk 1 once and then talk 10.
	/// </summary>
	public void tapDokuro()
	{
		if (!this.bBg4takenokoOnPlay)
		{
			if (!this.bBg4Reishi)
			{
				this.gcGame.setAllNotActive(true);
				this.gcAudio.playYoukaiAppearSE();
				this.bBg4Reishi = true;
				this.bBg4YoukaiSE = true;
				this.endReishiForcing();
				this.setYoukaiAppearOpt("Dokuro");
				this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)");
				TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
				this.setYoukaiAppearAlpha(ref twaTmp);
				EventDelegate.Set(twaTmp.onFinished, this.endDokuroAppear);
				twaTmp.enabled = true;
				twaTmp = null;
				this.goTmp = null;
			}
			else if (this.bBg4Reishi)
			{
				this.gcAudio.setOneShot("cancel");

				if (!this.bBg4FirstTalk)
				{
					this.bBg4FirstTalk = true;
					this.setTalkCtrl(1, false);
				}
				else
				{
					this.bBg4takenokoOnPlay = true;
					this.setTalkCtrl(10, false);
				}
			}
		}
	}

	public void endDokuroAppear()
	{
		bool bNew = false;

		// Gallery unlocks are checked only after a normal clear. A new entry uses the gallery
		// variant and plays the Stg7Bg4 cut-in.
		if (this.gcPP.iClearNormal == 1)
		{
			bNew = this.getBoolChkGetGalleryState("Stg7Bg4");
		}	

		if (bNew)
		{
			this.setYoukaiAppearEndBaseGallery("Dokuro", false);
			this.gcPP.chkPPGalleryComp();
			this.setGalleyCutIn("Stg7Bg4");
		}
		else
		{
			this.setYoukaiAppearEndBase("Dokuro", true);
		}
	}
	
	/// <summary>
	/// Worked case: with a count of 3, a tap shakes the head and raises it to 4. The next tap fails
	/// the test below 4, so it raises the count to 5 and goes to the pickup.
	/// </summary>
	public void tapTakenoko()
	{
		if (this.iTakenokoTapNum < 4)
		{
			this.binDokuroHeadShake = true;
			this.iTakenokoTapNum = this.iTakenokoTapNum + 1;
			this.setTalkCtrl(12, false);
			this.gcAudio.setOneShot("zoukin");
			this.gcGame.setAllNotActive(true);
			// Input is locked for the shake; the base coroutine is started with a 1 s delay to
			// release it.
			this.StartCoroutine(this.scAllNotActiveFalse(1f, true));
		}
		else
		{		
			this.gcGame.setAllNotActive(true);
			this.iTakenokoTapNum = this.iTakenokoTapNum + 1;
			this.gcAudio.setOneShot("sen");
			// Stops the Animator, DokuroHead and the head tween, and also the background audio and
			// panel shake. The pose then holds still while scTakenokoGet sets it.
			this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)").gameObject;
			this.goTmp.GetComponent<Animator>().enabled = false;
			GameObject goTmpHead = this.goTmp.transform.FindChild("Head").gameObject;
			goTmpHead.GetComponent<DokuroHead>().enabled = false;
			goTmpHead.GetComponent<TweenPosition>().enabled = false;
			goTmpHead = null;
			this.goTmp = null;
			this.gcGame.goBg.GetComponent<AudioSource>().enabled = false;
			this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = false;
			this.gcGame.goPanel1.transform.localPosition = Vector3.zero;
			this.StartCoroutine("scTakenokoGet");
		}
	}

	/// <summary>
	/// After one second it hands over Takenoko and marks the prop killed. It then pins each body
	/// part at a fixed local position with zero rotation, since no animation moves them any more.
	/// </summary>
	private IEnumerator scTakenokoGet()
	{
		yield return new WaitForSeconds(1f);
		this.gcGame.setAllNotActive(false);
		this.ctrlGetItem(new string[] {"Takenoko"});
		this.bBg4Kill = true;
		this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)").gameObject;
		GameObject goTmp2 = this.goTmp.transform.FindChild("Body").gameObject;
		goTmp2.transform.localPosition = new Vector3(321f, -275f, 0f);
		goTmp2.transform.localRotation = Quaternion.Euler(Vector3.zero);
		goTmp2 = this.goTmp.transform.FindChild("BackHand").gameObject;
		goTmp2.transform.localPosition = new Vector3(117f, 83f, 0f);
		goTmp2.transform.localRotation = Quaternion.Euler(Vector3.zero);
		goTmp2 = this.goTmp.transform.FindChild("FrontHand").gameObject;
		goTmp2.transform.localPosition = new Vector3(320f, 201f, 0f);
		goTmp2.transform.localRotation = Quaternion.Euler(Vector3.zero);
		goTmp2 = this.goTmp.transform.FindChild("Keukegen").gameObject;
		goTmp2.transform.localPosition = new Vector3(132, -127, 0f);
		goTmp2.transform.localRotation = Quaternion.Euler(Vector3.zero);
		goTmp2 = this.goTmp.transform.FindChild("Head").gameObject;
		goTmp2.GetComponent<DokuroHead>().enabled = false;
		goTmp2.GetComponent<TweenPosition>().enabled = false;
		goTmp2.transform.localPosition = new Vector3(-27f, 109f, 0f);
		goTmp2.transform.localRotation = Quaternion.Euler(Vector3.zero);
		goTmp2 = null;
		this.goTmp = null;
	}

	/// <summary>
	/// The ceiling is placed first so it is already there when the prop fades away. The prop's own
	/// alpha tween is reset and reused as a 2 s fade from 1 to 0.
	/// </summary>
	public void setDokuroFadeOut()
	{
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg4/Bg4Stg7Ceiling");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        this.goTmp = null;
        this.gcAudio.playYoukaiFadeOutSE();
		TweenAlpha twaTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)").gameObject.GetComponent<TweenAlpha>();
		twaTmp.ResetToBeginning();
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.duration = 2f;
		EventDelegate.Set(twaTmp.onFinished, this.endDokuroFadeOut);
		// The fade-out sound is told to stop after one second of the two-second fade.
		this.StartCoroutine("scDokuroFadeOutSe"); 
		twaTmp.enabled = true;
	}

	private IEnumerator scDokuroFadeOutSe()
	{
		yield return new WaitForSeconds(1f);
		this.gcAudio.stopYoukaiFadeOutSE(1f, false);
	}

	public void endDokuroFadeOut()
	{
		this.goTmp = GameObject.Find("Bg4Stg7Dokuro(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.goTmp = null;
		this.gcGame.setAllNotActive(false);
	}

	/// <summary>
	/// First tap plays talk 18 only. The next tap opens the ceiling (state 2), shows the move
	/// button and plays talk 19. After that, taps do nothing.
	/// </summary>
	public void tapBg4Ceilling()
	{
		if (!this.bBg4CeillingTalk)
		{
			this.gcAudio.setOneShot("cancel");
			this.bBg4CeillingTalk = true;
			this.setTalkCtrl(18, false);
		}
		else if (this.iBg4CeillingState == 1)
		{
			this.gcAudio.setOneShot("hasigo");
			this.iBg4CeillingState = 2;
			GameObject.Find("Bg4Stg7Ceiling(Clone)").gameObject.GetComponent<UISprite>().spriteName = "bg4_tenjyou2";
			this.gcGame.goBg4MoveBtn.SetActive(true);
			this.setTalkCtrl(19, false);
		}
	}

	/// <summary>
	/// First tap reveals Bg5Stg7Buruburu and adds the BuruburuFire prefab. Second tap reuses the
	/// same alpha tween as a 2 s fade-out that ends in setBuruburuKillEnd.
	/// </summary>
	public void tapBuruburu()
	{
		if (!this.bBuruburuReishi)
		{
			this.gcGame.setAllNotActive(true);
			this.bBuruburuReishi = true;
			this.gcAudio.playYoukaiAppearSE();
			this.endReishiForcing();
			this.setYoukaiAppearFlush();
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Monster/BuruburuFire");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			this.goTmp = GameObject.Find("Bg5Stg7Buruburu(Clone)");
			TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
			this.setYoukaiAppearAlpha(ref twaTmp);
			EventDelegate.Set(twaTmp.onFinished, this.endBuruburuAppear);
			twaTmp.enabled = true;
			twaTmp = null;
			this.goTmp = null;
		}
		else if (!this.bBuruburuKill)
		{
			this.gcGame.setAllNotActive(true);
			this.bBuruburuKill = true;
			this.goTmp = GameObject.Find("Bg5Stg7Buruburu(Clone)");
			TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
			twaTmp.enabled = false;
			twaTmp.ResetToBeginning();
			twaTmp.from = 1f;
			twaTmp.to = 0f;
			twaTmp.duration = 2f;
			this.gcAudio.playYoukaiFadeOutSE();
			EventDelegate.Set(twaTmp.onFinished, this.setBuruburuKillEnd);
			twaTmp.enabled = true;
			this.StartCoroutine("scBuruburuKill"); 
		}
	}

	private IEnumerator scBuruburuKill()
	{
		yield return new WaitForSeconds(1f);
		this.gcAudio.stopYoukaiFadeOutSE(1f, false);
	}

	public void setBuruburuKillEnd()
	{
		this.goTmp = GameObject.Find("Bg5Stg7Buruburu(Clone)");
		GameObject.Destroy(this.goTmp);
		this.goTmp = null;
		this.gcGame.setAllNotActive(false);
	}

	/// <summary>
	/// Here the gallery key is "Buruburu" while the cut-in name is "Stg7Buruburu".
	/// </summary>
	public void endBuruburuAppear()
	{
		bool bNew = false;

		if (this.gcPP.iClearNormal == 1)
		{
			bNew = this.getBoolChkGetGalleryState("Buruburu");
		}	

		if (bNew)
		{
			this.setYoukaiAppearEndBase("Buruburu", false);
			this.gcPP.chkPPGalleryComp();
			this.setGalleyCutIn("Stg7Buruburu");
		}
		else
		{
			this.setYoukaiAppearEndBase("Buruburu", true);
		}
	}

	/// <summary>
	/// Kagi obtained and still held gives the tappable tatami. Kagi obtained and already spent
	/// gives the opened tatami and the move button. Before Kagi is found, nothing is added.
	/// </summary>
	public override void addSetBg6Option()
	{
		if ((this.gcItem.chkTargetItemGet("Kagi")) && (this.gcItem.chkTargetItemHave("Kagi")))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg6/Bg6Stg7TatamiBtn");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}
		else if ((this.gcItem.chkTargetItemGet("Kagi")) && (!this.gcItem.chkTargetItemHave("Kagi")))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg6/Bg6Stg7Tatami");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
            this.gcGame.goBg6MoveBtn.SetActive(true);
		}

		this.goTmp = null;
	}

	public override void ctrlViewChgBtn6()
	{
    	this.gcGame.c_Footer.goLeft.SetActive(true);
        MyLibrary.MyMethod.setBm(ref this.gcGame.c_Footer.goLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] {"8"}, false);
        this.gcGame.c_Footer.goRight.SetActive(true);
        MyLibrary.MyMethod.setBm(ref this.gcGame.c_Footer.goRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] {"8"}, false);

		if ((this.gcItem.chkTargetItemGet("Kagi")) && (!this.gcItem.chkTargetItemHave("Kagi")))
		{
			this.gcGame.goBg6MoveBtn.SetActive(true);
		}

		return;
	}

	/// <summary>
	/// Acts only when Kagi is the chosen item; other taps are ignored.
	/// </summary>
	public void tapTatami()
	{
		if (this.gcItem.chkTargetItemChoice("Kagi"))
		{
			this.gcGame.setAllNotActive(true);
			this.ctrlCostItem(new string[] {"Kagi"});
			this.gcAudio.setOneShot("tatami");
			this.StartCoroutine("scTatami");
		}
	}

	/// <summary>
	/// Removes the tatami button, waits 1.5 s, places the opened tatami, then waits 1 s. It then
	/// plays talk 26, whose end shows the Bg6 move button.
	/// </summary>
	private IEnumerator scTatami()
	{
		this.goTmp = GameObject.Find("Bg6Stg7TatamiBtn(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);

		yield return new WaitForSeconds(1.5f);

		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg6/Bg6Stg7Tatami");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        this.goTmp = null;

		yield return new WaitForSeconds(1f);

		this.gcAudio.stopOneShot();

		this.setTalkCtrl(26, false);
		this.gcGame.setAllNotActive(false);
	}

	/// <summary>
	/// Kagi stays on the floor until obtained. While Gyuuki lives, it is rebuilt on each visit;
	/// after its death, Aube6 is placed until picked up.
	/// </summary>
	public override void addSetBg10Option()
	{
		if (!this.gcItem.chkTargetItemGet("Kagi"))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7Kagi");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}

		if (!this.bGyuukiKill)
		{
			if (!this.bGyuukiFirstAppear)
			{
				this.gcGame.setAllNotActive(true);
				this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7GyuukiEye");
	            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
				this.goTmp.GetComponent<TweenAlpha>().enabled = true;
			}

			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7Gyuuki");

			if (!this.bGyuukiFirstAppear)
			{
				// On the first visit every part starts black and is then faded by its TweenColor.
				// Later visits skip this and start the Animator at once.
				this.goTmp.transform.FindChild("Body").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
				this.goTmp.transform.FindChild("Tail").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
				this.goTmp.transform.FindChild("Head").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
				this.goTmp.transform.FindChild("URHand").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
				this.goTmp.transform.FindChild("ULHand").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
				this.goTmp.transform.FindChild("TRHand").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
				this.goTmp.transform.FindChild("TLHand").gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
			}
			else
			{
				this.goTmp.GetComponent<Animator>().enabled = true;
			}
			
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

			if (!this.bGyuukiFirstAppear)
			{
				this.StartCoroutine("scGyuukiAppear");
				this.goTmp.transform.FindChild("Body").gameObject.GetComponent<TweenColor>().enabled = true;
				this.goTmp.transform.FindChild("Tail").gameObject.GetComponent<TweenColor>().enabled = true;
				this.goTmp.transform.FindChild("Head").gameObject.GetComponent<TweenColor>().enabled = true;
				this.goTmp.transform.FindChild("URHand").gameObject.GetComponent<TweenColor>().enabled = true;
				this.goTmp.transform.FindChild("ULHand").gameObject.GetComponent<TweenColor>().enabled = true;
				this.goTmp.transform.FindChild("TRHand").gameObject.GetComponent<TweenColor>().enabled = true;
				this.goTmp.transform.FindChild("TLHand").gameObject.GetComponent<TweenColor>().enabled = true;
			}
		}
		else if (!this.gcItem.chkTargetItemGet("Aube6"))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7Aube6");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}

		this.goTmp = null;
	}

	/// <summary>
	/// The flag is set before the first wait, so a revisit during these 2.5 s does not restart the
	/// entrance.
	/// </summary>
	private IEnumerator scGyuukiAppear()
	{
		this.bGyuukiFirstAppear = true;
		yield return new WaitForSeconds(1f);
		this.gcAudio.setOneShot("gyuu1");
		GameObject.Find("Bg10Stg7Gyuuki(Clone)").gameObject.GetComponent<Animator>().enabled = true;
		yield return new WaitForSeconds(1.5f);
		bool bNew = false;

		if (this.gcPP.iClearNormal == 1)
		{
			bNew = this.getBoolChkGetGalleryState("Gyuuki");
		}	

		// When a gallery cut-in plays, input stays locked; endGalleryGetCutInOpt then unlocks it
		// and calls tapGyuuki.
		if (bNew)
		{
			this.gcPP.chkPPGalleryComp();
			this.setGalleyCutIn("Stg7Gyuuki");
		}
		else
		{
			this.gcGame.setAllNotActive(false);
			this.tapGyuuki();
		}
	}

	public override void endGalleryGetCutInOpt()
	{
		if (this.gcGame.strLastGalleryEffectName == "Stg7Gyuuki")
		{
			this.gcGame.setAllNotActive(false);
			this.tapGyuuki();
		}
	}

	/// <summary>
	/// Escalating checks. The first tap plays talk 21. Without KatanaSword it plays 120. With
	/// KatanaSword obtained but not chosen it plays 124. With it chosen, it plays 55 first and then
	/// 60, and 60 only while the spirit-sight flag is on. Otherwise nothing happens.
	/// </summary>
	public void tapGyuuki()
	{
		if (!this.bGyuukiFirstTalk)
		{
			this.setTalkCtrl(21, false);
			this.bGyuukiFirstTalk = true;
		}
		else if ((this.bGyuukiFirstTalk) && (!this.gcItem.chkTargetItemGet("KatanaSword")))
		{
			this.setTalkCtrl(120, false);
		}
		else if ((!this.gcItem.chkTargetItemChoice("KatanaSword")))
		{
			this.setTalkCtrl(124, false);
		}
		else if ((!this.bSlashOK) && (this.gcItem.chkTargetItemChoice("KatanaSword")))
		{
			this.bSlashOK = true;
			this.setTalkCtrl(55, false);
		}
		else if ((this.bSlashOK) && (this.gcItem.chkTargetItemChoice("KatanaSword")) && (this.gcGame.bReishiInFlg))
		{
			// Stops the base spirit-effect coroutine before the kill talk, whose end starts
			// scGyuukiKill.
			this.StopCoroutine("scReishiEffect");
			this.setTalkCtrl(60, false);
		}
	}

	/// <summary>
	/// Plays the slash sound and effect and fades out the weak spirit copy. One second later it
	/// adds the flash.
	/// </summary>
	private IEnumerator scGyuukiKill()
	{
		this.gcAudio.setOneShot("taima");
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7Slash");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        this.goTmp = GameObject.Find("Bg10Stg7GyuukiWeak(Clone)").gameObject;
		this.goTmp.GetComponent<TweenAlpha>().enabled = true;
		yield return new WaitForSeconds(1f);
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7Flash");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        this.goTmp = null;
	}

	/// <summary>
	/// Ends spirit sight and removes the flash. Gyuuki switches from its Animator to a position
	/// tween. Aube6 is dropped while the death coroutine runs.
	/// </summary>
	public void endSlashFlush()
	{
		this.endReishiForcing();
		this.goTmp = GameObject.Find("Bg10Stg7Flash(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.gcAudio.stopOneShot();
		this.goTmp = GameObject.Find("Bg10Stg7Gyuuki(Clone)").gameObject;
		this.goTmp.GetComponent<Animator>().enabled = false;
		this.goTmp.GetComponent<TweenPosition>().enabled = true;
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg10/Bg10Stg7Aube6");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		this.gcAudio.setOneShot("gyuu2");
		this.StartCoroutine("scGyuukiDead");
		this.goTmp = null;
	}

	/// <summary>
	/// The sword is spent at once. The kill flag is set only after 4 s. goTmp must still hold
	/// Gyuuki when it is destroyed one second after its fade starts.
	/// </summary>
	private IEnumerator scGyuukiDead()
	{
		this.ctrlCostItem(new string[] {"KatanaSword"});
		yield return new WaitForSeconds(4f);
		this.bGyuukiKill = true;
		this.goTmp = GameObject.Find("Bg10Stg7Gyuuki(Clone)").gameObject;
		this.goTmp.GetComponent<TweenAlpha>().enabled = true;
		yield return new WaitForSeconds(1f);
		GameObject.Destroy(this.goTmp);
		this.gcGame.setAllNotActive(false);
		this.goTmp = null;
	}

	public override void addSetBg11Option()
	{
		// Bg11 goes through stages: Katana until taken, then Bg11Stg7SayoTati until the
		// possession, then Bg11Stg7Saya until the rescue.
		if (!this.gcItem.chkTargetItemGet("Katana"))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg11/Bg11Stg7Katana");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}
		else if (!this.bSayoTamshii)
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg11/Bg11Stg7SayoTati");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}

		if ((this.bSayoTamshii) && (!this.bSayoRescue))
		{
			this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg11/Bg11Stg7Saya");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		}

		// Zukan is offered only when the gallery is complete and it has not been taken yet.
		if (this.gcPP.iGalleryComp == 1)
		{
			if (!this.gcItem.chkTargetItemGet("Zukan"))
			{
				this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg11/Bg11Stg7Zukan");
	            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
			}
		}

		this.goTmp = null;
	}

	public void tapBg11Sayo()
	{
		// Choosing Takenoko spends it and plays talk 34; any other tap plays talk 122.
		if (this.gcItem.chkTargetItemChoice("Takenoko"))
		{
			this.ctrlCostItem(new string[] {"Takenoko"});
			this.setTalkCtrl(34, false);
		}
		else
		{
			this.setTalkCtrl(122, false);
		}
	}

	public void setBg11CutIn()
	{
		this.goTmp = GameObject.Find("Bg11Stg7SayoTati(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.gcAudio.setOneShot("hyoui");
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg11/Stg7CutIn");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		this.StartCoroutine("scBg11CutIn");
		this.goTmp = null;
	}

	/// <summary>
	/// The possession flag is set first. The cut-in shows its Face after 3 s, and 1 s later a 2 s
	/// white fade covers the swap in endHyouiCutin.
	/// </summary>
	private IEnumerator scBg11CutIn()
	{
		this.bSayoTamshii = true;
		yield return new WaitForSeconds(3f);
		this.goTmp = GameObject.Find("Stg7CutIn(Clone)").gameObject;
		this.goTmp.transform.FindChild("Face").gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeIn");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		twaTmp.duration = 2f;
		EventDelegate.Set(twaTmp.onFinished, this.endHyouiCutin);
		twaTmp.enabled = true;
	}

	/// <summary>
	/// Places Bg11Stg7Saya and the white fade-out, then destroys the fade-in and the cut-in. The
	/// fade-out is enabled last, so the new scene is only uncovered after the old objects are gone.
	/// </summary>
	public void endHyouiCutin()
	{
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg11/Bg11Stg7Saya");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeOut");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		twaTmp.duration = 2f;
		EventDelegate.Set(twaTmp.onFinished, this.endHyouiCutinFadeOut);
		this.goTmp = GameObject.Find("WhiteFadeIn(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.goTmp = GameObject.Find("Stg7CutIn(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		twaTmp.enabled = true;
	}

	public void endHyouiCutinFadeOut()
	{
		this.goTmp = GameObject.Find("WhiteFadeOut(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.gcGame.setAllNotActive(false);
		this.setTalkCtrl(50, false);
	}

	/// <summary>
	/// Before the fire route, this only plays talk 127. During it, the possessed figure is removed,
	/// the rescue flag is set, and talk 116 plays.
	/// </summary>
	public void tapSayoHyoui()
	{
		if (!this.bTLFireExec)
		{
			this.gcAudio.setOneShot("cancel");
			this.setTalkCtrl(127, false);
		}
		else
		{
			this.gcAudio.setOneShot("cancel");
			this.bSayoRescue = true;
			this.goTmp = GameObject.Find("Bg11Stg7Saya(Clone)").gameObject;
			GameObject.Destroy(this.goTmp);
			this.goTmp = null;
			this.setTalkCtrl(116, false);
		}
	}

	/// <summary>
	/// Works once, and only after the possession; it animates the Saya node inside the zoomed
	/// katana.
	/// </summary>
	public void tapBattou()
	{
		if ((this.bSayoTamshii) && (!this.bBattou))
		{
			this.gcGame.setAllNotActive(true);
			this.gcAudio.setOneShot("cancel");
			this.goTmp = GameObject.Find("ZmItemKatana(Clone)/Saya").gameObject;
			this.goTmp.GetComponent<Animator>().enabled = true;
			this.goTmp = null;
			this.StartCoroutine("scBattou");
		}
	}

	/// <summary>
	/// After 1.1 s it hides the Saya node and fades the Fire child in from alpha 0. The end of that
	/// fade swaps the items in endBattou.
	/// </summary>
	private IEnumerator scBattou()
	{
		yield return new WaitForSeconds(1.1f);
		GameObject.Find("ZmItemKatana(Clone)/Saya").gameObject.SetActive(false);
		this.gcAudio.setOneShot("hi");
		this.goTmp = GameObject.Find("ZmItemKatana(Clone)").gameObject;
		this.goTmp = this.goTmp.transform.FindChild("Fire").gameObject;
		this.goTmp.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
		TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		EventDelegate.Set(twaTmp.onFinished, this.endBattou);
		twaTmp.enabled = true;
		this.goTmp.SetActive(true);
	}

	/// <summary>
	/// Katana is spent and KatanaSword registered without a zoom refresh. The talk tap catcher is
	/// re-enabled before talk 51.
	/// </summary>
	public void endBattou()
	{
		this.ctrlCostItem(new string[] {"Katana"});
		this.ctrlGetItemKatana(new string[] {"KatanaSword"});
		this.bBattou = true;
		this.gcGame.setAllNotActive(false);
		C_TALKWINDOW.goTap.SetActive(true);
		this.setTalkCtrl(51, false);
	}

	/// <summary>
	/// Marks the escape as started, then after one second switches music and plays talk 63.
	/// </summary>
	private IEnumerator scHouseBreakStart()
	{
		this.bEscapeStart = true;
		yield return new WaitForSeconds(1f);
		this.gcAudio.setBgm("kuzure_bgm", 0.5f);
		this.setTalkCtrl(63, false);
		this.gcGame.setAllNotActive(false);
	}

	/// <summary>
	/// White fade on goPanel5; when it finishes, the normal ending is saved and the scene loaded.
	/// </summary>
	public void setNormalEndingScene()
	{
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeIn");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");
        TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		EventDelegate.Set(twaTmp.onFinished, this.setNormalEndingData);
		twaTmp.enabled = true;
	}

	public void setNormalEndingData()
	{
		this.gcPP.setPPEndingType(1);
		Application.LoadLevel("EndingScene");
	}

	/// <summary>
	/// Marks the true route and covers the screen in white. The talk starts one second after the
	/// fade ends.
	/// </summary>
	public void setInTrueEnding()
	{
		this.bTrueEndingRoot = true;
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeIn");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");
        TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		EventDelegate.Set(twaTmp.onFinished, this.setTrueEndingStartTalk);
		twaTmp.enabled = true;
	}

	public void setTrueEndingStartTalk()
	{
		this.StartCoroutine("scTrueEndingStartTalk");
	}

	/// <summary>
	/// Talk 99 makes setTalkCtrlOption bring in TrueBook.
	/// </summary>
	private IEnumerator scTrueEndingStartTalk()
	{
		yield return new WaitForSeconds(1f);
		this.setTalkInit();
		this.goTmp = GameObject.Find("WhiteFadeIn(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.goTmp = null;
		this.setTalkCtrl(99, false);
	} 

	/// <summary>
	/// Fades TrueBook in from 0 to 1 over 2 s with input locked; input is released at the end.
	/// </summary>
	public void setTrueBookAppear()
	{
		Debug.Log("setTrueBookAppear");
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/True/TrueBook");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
		TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
		twaTmp.from = 0f;
		twaTmp.to = 1f;
		twaTmp.duration = 2f;
		EventDelegate.Set(twaTmp.onFinished, this.endTrueBookAppear);
		this.gcAudio.setOneShot("kotodama");
		twaTmp.enabled = true;
	}

	public void endTrueBookAppear()
	{
		this.gcGame.setAllNotActive(false);
	}

	/// <summary>
	/// Reverses the book's tween to a 2 s fade from 1 to 0, then destroys it and frees the unused
	/// assets.
	/// </summary>
	public void setTrueBookVanish()
	{
		Debug.Log("setTrueBookVanish");
		this.goTmp = GameObject.Find("TrueBook(Clone)").gameObject;
		TweenAlpha twaTmp = GameObject.Find("TrueBook(Clone)").gameObject.GetComponent<TweenAlpha>();
		twaTmp.enabled = false;
		twaTmp.ResetToBeginning();
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.duration = 2f;
		EventDelegate.Set(twaTmp.onFinished, this.endTrueBookVanish);
		this.gcAudio.setOneShot("kotodama");
		twaTmp.enabled = true;
	}

	public void endTrueBookVanish()
	{
		this.goTmp = GameObject.Find("TrueBook(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.goTmp = null;
		Resources.UnloadUnusedAssets();
		this.gcGame.setAllNotActive(false);
	}

	/// <summary>
	/// goTmp is left holding the TrueFire instance because scTrueFirelit and
	/// setEffectTrueFireLitTwa read it.
	/// </summary>
	public void setTrueFireLit()
	{
		Debug.Log("setTrueFireLit");
		
		this.goTmp = MyLibrary.MyMethod.setInstantiate("Game/True/TrueFire");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel2, "Under");
		this.StartCoroutine("scTrueFirelit");
	}

	/// <summary>
	/// Lights Fire1 to Fire8 one second apart, 8 s in all. It then unlocks input and plays talk
	/// 103.
	/// </summary>
	private IEnumerator scTrueFirelit()
	{
		float fWaitTime = 1f;
		this.setEffectTrueFireLitTwa(1);
		yield return new WaitForSeconds(fWaitTime);
		this.setEffectTrueFireLitTwa(2);
		yield return new WaitForSeconds(fWaitTime);
		this.setEffectTrueFireLitTwa(3);
		yield return new WaitForSeconds(fWaitTime);
		this.setEffectTrueFireLitTwa(4);
		yield return new WaitForSeconds(fWaitTime);
		this.setEffectTrueFireLitTwa(5);
		yield return new WaitForSeconds(fWaitTime);
		this.setEffectTrueFireLitTwa(6);
		yield return new WaitForSeconds(fWaitTime);
		this.setEffectTrueFireLitTwa(7);
		yield return new WaitForSeconds(fWaitTime);
		this.setEffectTrueFireLitTwa(8);
		yield return new WaitForSeconds(fWaitTime);	
		this.gcGame.setAllNotActive(false);
		this.setTalkCtrl(103, false);
	}

	/// <summary>
	/// Builds the child name from the number, so 3 becomes "Fire3". The child is activated, then
	/// faded in from 0 to 1 over 1 s with a sound.
	/// </summary>
	public void setEffectTrueFireLitTwa(int iNo)
	{
		this.gcAudio.setOneShot("hi");
		this.goTmp.transform.FindChild("Fire" + iNo.ToString()).gameObject.SetActive(true);

		TweenAlpha twaTmp = this.goTmp.transform.FindChild("Fire" + iNo.ToString()).gameObject.GetComponent<TweenAlpha>();

		twaTmp.from = 0f;
		twaTmp.to = 1f;
		twaTmp.duration = 1f;

		twaTmp.enabled = true;
	}

	/// <summary>
	/// Restarts the shake, panel audio and collapse music and shows panel4 again. It sets the
	/// fire-route flag before setBg(1), so addSetBg1Base skips Jin.
	/// </summary>
	public void setAgainBg()
	{
		this.gcGame.goPanel1.GetComponent<TweenPosition>().enabled = true;
		this.gcGame.goPanel1.GetComponent<AudioSource>().enabled = true;
		this.gcAudio.setBgm("kuzure_bgm", 0.5f);
		this.gcGame.goPanel4.SetActive(true);
		this.bTLFireExec = true;
		this.setBg(1);
	}

	/// <summary>
	/// Saves ending type 2, then loads the ending scene after 1.5 s.
	/// </summary>
	public void setTrueEndingData()
	{
		this.gcPP.setPPEndingType(2);
		this.StartCoroutine("scTrueEndingData");
	}

	private IEnumerator scTrueEndingData()
	{
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("EndingScene");
	}

	/// <summary>
	/// Locks input, removes TrueFire and sends the stage to the normal ending.
	/// </summary>
	public void overFireLimit()
	{
		this.gcGame.setAllNotActive(true);
		this.goTmp = GameObject.Find("TrueFire(Clone)").gameObject;
		GameObject.Destroy(this.goTmp);
		this.goTmp = null;

		this.setNormalEndingScene();
	}
}
