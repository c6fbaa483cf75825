/*
 * Runs one game stage with a set of backgrounds, each holding spirits that are first revealed,
 * then talked to, then defeated, plus items to collect and combine. The base class calls the
 * add-set hooks whenever a background is rebuilt, so those hooks redraw each spirit or item from
 * the private flags. Tap handlers and talk endings move the flags forward. Timed coroutines play
 * the reveal and defeat sequences and call gcGame.setAllNotActive(true) at the start and false
 * when done. Many steps find scene objects by their prefab name plus "(Clone)", so renaming a
 * prefab means changing every matching Find string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MyLibrary;

public class Stg5 : StgBase
{
	/// <summary>
	/// Set to 2 when the bath plug is first pulled or the defeat starts, and to 3 when the defeat
	/// runs with the plug already out. It is public, so other classes may read it.
	/// </summary>
	[HideInInspector]public int iFunaYuureiState = 1;
	[HideInInspector]public int iFunaYuureiHisyaku = 1;
	
	/// <summary>
	/// Bath water stage that is on screen now. scBathWaterAlphaAct updates it only when a crossfade
	/// ends, so it can trail iBathWaterState by up to 2.5 s.
	/// </summary>
	private int iBathWaterNowState = 1;
	/// <summary>
	/// Bath water stage asked for: 1 and 2 are the two water images, and 3 is drained, which shows
	/// the item "Kusi" in place of the water and plug.
	/// </summary>
	private int iBathWaterState = 1;
	
	[HideInInspector]public int iRokurokubiState = 1;

	[HideInInspector]public bool bFunaYuureiStop;
	[HideInInspector]public bool bFunaYuureiKill;
	
	private GameObject goBg2MoveBtnBg6;
	
	/// <summary>
	/// Progress flags for each spirit. Reishi means revealed, Talk means talked to, Kill means
	/// defeated, and the SE flags mark an appear sound that is still playing. Nothing in the class
	/// sets these back to false, except that the SE flags are cleared in ctrlViewChgBtnOption.
	/// </summary>
	private bool
		bTitleEnd,
		bYukiOnnaReishiSE,
		bYukiOnnaReishi,
		bYukiOnnaKill,
		bYukionnaTalk,
		bBg3Concent,
		
		bBathPlugOut,
		
		bBg5Reishi,
		bBg5ReishiAlpha,
		bAkanameKill,
		
		bBg6Reishi,
		bBg6ReishiAlpha,
		bBg6ReishiSE,
		bRokurokubiTalk,
		bBg6Kill,
		
		bOnibiReishi,
		bOnibiKill;
		
	public override void StgAwake ()
	{
		// Caches the "Bg6Move" child of the Bg2 move button.
		goBg2MoveBtnBg6 = gcGame.goBg2MoveBtn.transform.FindChild ("Bg6Move").gameObject;
	}

	#region //view
	
	public override void setTitleEndAct ()
	{
		// ctrlViewChgBtn2 reads this flag, so the Bg2 move button keeps showing after the view is
		// rebuilt.
		bTitleEnd = true;
		gcGame.goBg2MoveBtn.SetActive(true);
	}
	
	public override void ctrlViewChgBtn2 ()
	{
		gcGame.c_Footer.goLeft.SetActive(true);
		// On background 2 the left footer button goes to background "1" and the right one to "3".
		// Both call setBg on the SceneManager.
		MyMethod.setBm (ref gcGame.c_Footer.goLeft, "setBg", MyDataType.EnumBtnTarget.SceneManager, new string[]{ "1" }, false);
		gcGame.c_Footer.goRight.SetActive(true);
		MyMethod.setBm (ref gcGame.c_Footer.goRight, "setBg", MyDataType.EnumBtnTarget.SceneManager, new string[]{ "3" }, false);

		if(bTitleEnd)
			gcGame.goBg2MoveBtn.SetActive(true);
	}
	
	public override void ctrlViewChgBtnOption (int iBgNum)
	{		
		// Every case is empty, so the background number changes nothing here. Only the sound check
		// below acts.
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
		// If a reveal sound is still flagged when the view changes, the one-shot is stopped and
		// both flags are cleared, so it does not carry into the next background.
		if (bYukiOnnaReishiSE || bBg6ReishiSE)
		{
			bYukiOnnaReishiSE = false;
			bBg6ReishiSE = false;
			gcAudio.stopOneShot ();
		}
	}
	
	public override void addSetBg1Option ()
	{
		// The item is redrawn on background 1 only until it has been picked up.
		if(!gcItem.chkTargetItemGet("Kanazuti"))
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg1/Bg1Stg5Kanazuti");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
	} 
	
	public override void addSetBg2Option ()
	{
	}
	
	public override void addSetBg3Option ()
	{
		// Background 3 is rebuilt from the flags. The SE object stays until the defeat. The spirit
		// shows only between reveal and defeat. The outlet shows until bBg3Concent is set. The
		// item "Hisyaku" shows after the defeat until it is picked up.
		if(!bYukiOnnaKill)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Stg5YukiOnnaSE");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
		}
		if(bYukiOnnaReishi && !bYukiOnnaKill)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Stg5YukiOnna");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
		}
		if(!bBg3Concent)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Stg5ReizoukoConcent");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
		}
		if(bYukiOnnaKill && !gcItem.chkTargetItemGet("Hisyaku"))
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Stg5Hisyaku");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		goTmp = null;
	}
	
	public override void addSetBg4Option ()
	{
		if(bOnibiReishi && !bOnibiKill)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg4/Bg4Stg5Onibi");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
	}
	
	public override void addSetBg5Option ()
	{
		// 船幽霊
		if(bBg5Reishi && !bAkanameKill)
		{
			if(!bFunaYuureiKill)
			{
				goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5FunaYuurei");
				MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
				goTmp = null;
			}

			// 垢嘗（あかなめ）
			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5Akaname");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		else if(!bBg5Reishi)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5FunaYuurei");
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0f);
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}

		// 風呂の水演出
		if(iBathWaterState != 3)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5BathWater");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;

			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5BathPlug");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;

			setBathPlug ();
		}
		else if(!gcItem.chkTargetItemGet("Kusi"))
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5Kushi");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		
	}
	
	public override void addSetBg6Option ()
	{
		// 濡れ女
		if(bBg6Reishi && !bBg6Kill)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Stg5NureOnna");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
			
			// ろくろ首
			goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Stg5RokuroKubi");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			if(bRokurokubiTalk)
			{
				goTmp.transform.FindChild ("Type2/Face2").gameObject.transform.localPosition=Vector3.zero;
				goTmp.transform.FindChild ("Type2/Face2").gameObject.GetComponent<TweenPosition>().enabled=true;
				goTmp.transform.FindChild ("Type2/Kubi2").gameObject.GetComponent<UISprite> ().color 
					=new Color32 (255, 255, 255, 255);
				goTmp.transform.FindChild ("Type2/Kubi2").gameObject.GetComponent<TweenScale>().enabled=true;
				goTmp.transform.FindChild ("Type1").gameObject.SetActive (false);
				goTmp.transform.FindChild ("Type2").gameObject.SetActive (true);
			}
			goTmp = null;
		}
		// The item "Aube4" appears once the spirit is defeated, and again on each rebuild until it
		// is picked up.
		if(bBg6Kill && !gcItem.chkTargetItemGet("Aube4"))
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Stg5Aube4");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
	}
	
	
	public override void addSetBg8Option ()
	{
		// Background 8 places the open-door object every time it is built.
		goTmp = MyMethod.setInstantiate ("Game/Bg8/Bg8OpenDoor");
		MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
		goTmp = null;
	}

	/// <summary>
	/// Removes the scene copy of a picked-up item by looking up its "(Clone)" name. Unused assets
	/// are unloaded for any name, even one with no match.
	/// </summary>
	public override void destroyViewItem (string strItemName)
	{
		switch (strItemName)
		{
		case "Hisyaku":
			goTmp = UnityEngine.GameObject.Find ("Bg3Stg5Hisyaku(Clone)");
			UnityEngine.Object.Destroy (goTmp);
			goTmp = null;
			break;

			case "Kanazuti":
				goTmp = UnityEngine.GameObject.Find ("Bg1Stg5Kanazuti(Clone)");
				UnityEngine.Object.Destroy (goTmp);
				goTmp = null;
				break;

		case "Kusi":
			goTmp = UnityEngine.GameObject.Find ("Bg5Stg5Kushi(Clone)");
			UnityEngine.Object.Destroy (goTmp);
			goTmp = null;
			break;

		case "Aube4":
			goTmp = UnityEngine.GameObject.Find ("Bg6Stg5Aube4(Clone)");
			UnityEngine.Object.Destroy (goTmp);
			goTmp = null;
			break;
		}
		Resources.UnloadUnusedAssets();
	}
	
	#endregion//ビュー
	
	
	#region //item
	
	/// <summary>
	/// strArrArg[0] is the item name. The common pickup, the zoom item update and the view cleanup
	/// run first, then an item-specific talk starts. For example, "Kusi" leads to talk 26, and an
	/// unlisted name starts no talk.
	/// </summary>
	public override void ctrlGetItem (string[] strArrArg)
	{
		gcItem.getItemCommon (strArrArg [0]);
		gcItem.setZmItem (strArrArg [0]);
		destroyViewItem (strArrArg [0]);
		ctrlViewChgZmItem ();

		switch (strArrArg [0])
		{
		case "Hisyaku":
			setTalkCtrl (20);
			break;
		case "HisyakuVacancy":
			setTalkCtrl (22);
			break;

			case "Kanazuti":
				setTalkCtrl (21);
				break;
			
		case "Kusi":
			setTalkCtrl (26);
			break;
		case "Aube4":
			setTalkCtrl (34);
			break;
		}
	}

	/// <summary>
	/// Choosing an item in the zoom view starts a fixed non-tap talk for that item: 41, 45, 42, 43
	/// or 44.
	/// </summary>
	public override void ctrlZmItemChoiceOption (string strItemName)
	{
		switch (strItemName)
		{
		case "Hisyaku":
			setTalkCtrlNonTap (true, 41);
			break;

		case "HisyakuVacancy":
			setTalkCtrlNonTap (true, 45);
			break;

			case "Kanazuti":
				setTalkCtrlNonTap (true, 42);
				break;

		case "Kusi":
			setTalkCtrlNonTap (true, 43);
			break;

		case "Aube4":
			setTalkCtrlNonTap (true, 44);
			break;
		}
	}

	#endregion//item
	
	#region //talk
	
	/// <summary>
	/// The talk state is reset before the view is restored, either to the zoom item view or to the
	/// buttons of the current background. Then the stage-specific follow-up runs.
	/// </summary>
	public override void setTalkEnd (string[] strArrArg)
	{
		setTalkInit ();
		goTalkTapEmpty.SetActive(false);
		if (gcGame.bZmItem)
			ctrlViewChgZmItem ();
		else
			ctrlViewChgBtn (iNowBgNum, false, false);
		setTalkEndOption (strArrArg);
	}

	public override void setTalkEndOption (string[] strArrArg)
	{
		// strArrArg[1] must be "0" for any follow-up to run. strArrArg[0] holds the talk number as
		// a string, and each number listed starts the next story step. Any other number does
		// nothing.
		if ("0" == strArrArg [1])
		{
			// Talk 4 starts the rokurokubi neck sequence.
			if (strArrArg [0] == "4")
			{
				gcGame.setAllNotActive (true);
				setRokurokubiNobiru ();
			}
			else if (strArrArg [0] == "16")
			{
				// Talk 16 plays a sound, marks the outlet as done and removes it. That meets one
				// of the conditions in tapYukiOnna for reaching talk 17.
				gcAudio.setOneShot ("dryer1");
				bBg3Concent = true;
				goTmp = UnityEngine.GameObject.Find ("Bg3Stg5ReizoukoConcent(Clone)");
				UnityEngine.Object.Destroy (goTmp);
				goTmp = null;
			}
			else if (strArrArg [0] == "18")
			{
				// Talk 18 plays the defeat animation, places the item "Hisyaku" right away and
				// leaves the removal of the spirit to scYukiOnnnaInReizouko.
				gcGame.setAllNotActive (true);
				gcAudio.playYoukaiFadeOutSE ();
				goTmp = UnityEngine.GameObject.Find ("Bg3Stg5YukiOnna(Clone)");
				goTmp.GetComponent<Animator> ().enabled = true;
				goTmp = null;

				goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Stg5Hisyaku");
				MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
				goTmp = null;

				StartCoroutine ("scYukiOnnnaInReizouko");
			}
			else if (strArrArg [0] == "24")
			{
				// Talk 24 runs the same defeat path that tapBathPlug can start.
				setFunaYuureiKill ();
			}
			else if (strArrArg [0] == "25")
			{
				// Talk 25 starts the akaname's face animation. scAkanameKill then fades it out and
				// destroys it.
				gcAudio.stopOneShot ();
				gcGame.setAllNotActive (true);
				goTmp = UnityEngine.GameObject.Find ("Bg5Stg5Akaname(Clone)");
				goTmp.transform.FindChild ("Face").gameObject.GetComponent<UISpriteAnimation> ().enabled = true;
				goTmp = null;
				StartCoroutine ("scAkanameKill");
			}
			else if (strArrArg [0] == "33")
			{
				gcGame.setAllNotActive (true);
				setKillNureOnna ();
			}
			else if (strArrArg [0] == "40")
			{
				setStgClear ();
			}
		}
	}
	
	public override void setTalkCtrlOption (int iTalkNo,bool bCommon=false)
	{
		// The "nure" sound plays only for stage talk 2, not for common talk 2.
		if (!bCommon && iTalkNo == 2)
		{
			gcAudio.setOneShot ("nure");
		}
	}
	#endregion//talk
	
	#region //gui official

	/// <summary>
	/// Each tap flips the open flag and plays the same tween forward or in reverse.
	/// EventDelegate.Set replaces any earlier listener on onFinished, so onTwpFusumaEnd is attached
	/// once per tap, not stacked.
	/// </summary>
	public override void tapBg4Fusuma ()
	{
		gcAudio.setOneShot ("hiraku");
		if (bBg4FusumaDoorOpen)
		{
			bBg4FusumaDoorOpen = false;
			twpBg4Fusuma.PlayReverse ();
		}
		else
		{
			bBg4FusumaDoorOpen = true;
			twpBg4Fusuma.PlayForward ();
		}
		tapBg4FusumaOption ();
		EventDelegate.Set (twpBg4Fusuma.onFinished, onTwpFusumaEnd);
		gcGame.setAllNotActive (true);
	}

	public override void tapBg4FusumaOption ()
	{
	}
	
	
	#endregion//GUI公式

	
	#region //GUIオリジナル

	
	#region //reishi

	/// <summary>
	/// While the reveal effect is on, a 0.3-alpha scaling copy of the current background's hidden
	/// spirit is shown, unless that spirit is already revealed. Background 4 also needs
	/// gcPP.iClearNormal == 1. These conditions must match endReishiEffectOption case by case, or
	/// objects are left behind.
	/// </summary>
	public override void setReishiEffectOption ()
	{
		if (iNowBgNum == 3 && !bYukiOnnaReishi)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Stg5YukiOnna");
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0.3f);
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp.GetComponent<TweenScale> ().enabled = true;
			goTmp = null;
		}
		else if (gcPP.iClearNormal == 1 && iNowBgNum == 4 && !bOnibiReishi)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg4/Bg4Stg5Onibi");
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0.3f);
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
		else if (iNowBgNum == 5 && !bBg5Reishi)
		{
			// The funa yuurei is not created here. It relies on the transparent copy made by
			// addSetBg5Option.
			goTmp = GameObject.Find ("Bg5Stg5FunaYuurei(Clone)").gameObject;
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0.3f);
			goTmp.GetComponent<TweenScale> ().enabled = true;
			goTmp = null;

			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5Akaname");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0.3f);
			goTmp.GetComponent<TweenScale> ().enabled = true;
			goTmp = null;
		}
		else if (iNowBgNum == 6 && !bBg6Reishi)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Stg5NureOnna");
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0.3f);
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp.GetComponent<TweenScale> ().enabled = true;
			goTmp = null;

			goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Stg5RokuroKubi");
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0.3f);
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp.GetComponent<TweenScale> ().enabled = true;
			goTmp = null;
		}
	}

	/// <summary>
	/// Removes what setReishiEffectOption showed, using the same conditions. The funa yuurei is set
	/// back to alpha 0 instead of destroyed, because the background keeps that object.
	/// </summary>
	public override void endReishiEffectOption ()
	{
		if (iNowBgNum == 3 && !bYukiOnnaReishi)
		{
			goTmp = GameObject.Find ("Bg3Stg5YukiOnna(Clone)");
			UnityEngine.Object.Destroy (goTmp);
		}
		else if (gcPP.iClearNormal == 1 && iNowBgNum == 4 && !bOnibiReishi)
		{
			goTmp = GameObject.Find ("Bg4Stg5Onibi(Clone)");
			UnityEngine.Object.Destroy (goTmp);
		}
		else if (iNowBgNum == 5 && !bBg5Reishi)
		{
			goTmp = GameObject.Find ("Bg5Stg5FunaYuurei(Clone)");
			goTmp.GetComponent<UISprite> ().color = new Color (1f, 1f, 1f, 0f);
			goTmp = GameObject.Find ("Bg5Stg5Akaname(Clone)");
			UnityEngine.Object.Destroy (goTmp);
		}
		else if (iNowBgNum == 6 && !bBg6Reishi)
		{
			goTmp = GameObject.Find ("Bg6Stg5NureOnna(Clone)");
			UnityEngine.Object.Destroy (goTmp);
			goTmp = GameObject.Find ("Bg6Stg5RokuroKubi(Clone)");
			UnityEngine.Object.Destroy (goTmp);
		}
		goTmp = null;
	}
	
	#endregion//reishi

	public override void tapJin ()
	{
		// With "Aube4" chosen, it is placed on the Jin. Otherwise a cancel sound plays and the tap
		// is treated as a tap on the entrance door.
		if (gcItem.chkTargetItemChoice("Aube4"))
			setAubeOnJin (4);
		else
		{
			gcAudio.setOneShot ("cancel");
			tapEntranceDoor ();
		}
	}

	
	public override void ctrlZmEndViewChgOption ()
	{
	}
	
	#region //ポップアップ

	public override void setZmBg3ReizoukoOption ()
	{
		// After the defeat, the zoomed view shows a spirit object. Tapping it calls tapZmYukiOnna.
		if(bYukiOnnaKill)
		{
			goTmp = MyMethod.setInstantiate ("Game/Bg3/Bg3Stg5ZmYukiOnna");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp = null;
		}
	}

	#endregion//ポップアップ


	#region //stg onibi

	/// <summary>
	/// The first tap reveals the spirit. The tween scale is stopped and reset to 1, the fade-in
	/// comes from setYoukaiAppearAlpha, and endYukionnnaAppear runs when the fade ends. Later taps
	/// move through the talks in order: talk 12 sets bYukionnaTalk, which lets tapReizoukoConcent
	/// start talk 15. Once the outlet flag is also set, the next tap gives talk 17 and marks the
	/// defeat at once.
	/// </summary>
	public void tapYukiOnna()
	{
		if(!bYukiOnnaReishi)
		{
			bYukiOnnaReishiSE=true;
			bYukiOnnaReishi=true;
			gcGame.setAllNotActive (true);
			endReishiForcing ();

			gcAudio.playYoukaiAppearSE ();
			setYoukaiAppearOpt ("Yukionna");
			goTmp = GameObject.Find ("Bg3Stg5YukiOnna(Clone)");
			goTmp.GetComponent<TweenScale> ().enabled = false;
			goTmp.transform.localScale = Vector3.one;
			TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
			setYoukaiAppearAlpha (ref twaTmp);
			EventDelegate.Set (twaTmp.onFinished,endYukionnnaAppear);
			twaTmp.enabled = true;

			twaTmp = null;
			goTmp = null;
		}
		else
		{
			// bYukiOnnaKill is set when talk 17 starts, before the talk 18 animation runs, so any
			// rebuild of background 3 in between already leaves the spirit out.
			if(bYukionnaTalk && bBg3Concent && !bYukiOnnaKill)
			{
				gcAudio.setOneShot ("cancel");
				setTalkCtrl (17);
				bYukiOnnaKill=true;
			}
			else
			{
				gcAudio.setOneShot ("cancel");
				setTalkCtrl (12);
				bYukionnaTalk=true;
			}
		}
	}

	/// <summary>
	/// Runs when the reveal fade ends. After a normal clear, if the gallery image can still be
	/// collected, the gallery ending and cut-in run. Otherwise the base ending runs.
	/// </summary>
	public void endYukionnnaAppear()
	{
		bool bGaImgState = false;
		if (gcPP.iClearNormal == 1)
			bGaImgState=getBoolChkGetGalleryState ("Yukionna");
		
		if(bGaImgState)
		{
			setYoukaiAppearEndBaseGallery ("Yukionna",false);
			gcPP.chkPPGalleryComp ();
			setGalleyCutIn ("Stg5Yukionna");
		}
		else
			setYoukaiAppearEndBase ("Yukionna",true);
	}
	
	/// <summary>
	/// Timeline from the talk 18 ending: at 0.5 s the fade-out sound stops and the SE object is
	/// destroyed. At 1.5 s the screen is released and the spirit is destroyed.
	/// </summary>
	IEnumerator scYukiOnnnaInReizouko()
	{
		yield return new WaitForSeconds (0.5f);
		gcAudio.stopYoukaiFadeOutSE (1f,true);
		goTmp = UnityEngine.GameObject.Find ("Bg3Stg5YukiOnnaSE(Clone)");
		UnityEngine.Object.Destroy (goTmp);
		yield return new WaitForSeconds (1f);
		gcGame.setAllNotActive(false);
		goTmp = UnityEngine.GameObject.Find ("Bg3Stg5YukiOnna(Clone)");
		UnityEngine.Object.Destroy (goTmp);
		goTmp = null;
	}

	public void tapReizoukoConcent()
	{
		// Before the first talk with the spirit, tapping the outlet does nothing.
		if(!bBg3Concent && bYukionnaTalk)
		{
			gcAudio.setOneShot ("cancel");
			setTalkCtrl (15);
		}
	}
	
	public void tapZmYukiOnna()
	{
		gcAudio.setOneShot ("cancel");
		// The talk tap area is turned on before talk 19 starts.
		C_TALKWINDOW.goTap.SetActive(true);
		setTalkCtrl (19);
	}


	/// <summary>
	/// Crossfades between the two water images toward iBathWaterState. If the target is already on
	/// screen, it returns at once. Stage 1 fades the first image in and the second out, stage 2
	/// does the reverse, and stage 3 fades the second image out and places the item if it is not
	/// yet held. gcGame.setAllNotActive(false) runs at the end, which is why the coroutines that
	/// call this set it back to true straight after.
	/// </summary>
	public void setBathWater()
	{
		gcGame.setAllNotActive(true);
		if(iBathWaterState==iBathWaterNowState)
		{
			gcGame.setAllNotActive(false);
			return;
		}

		switch (iBathWaterState)
		{
		case 1:
			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5BathWater");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp.GetComponent<UISprite>().color=new Color(1f,1f,1f,0f);
			goTmp.GetComponent<TweenAlpha>().from=0f;
			goTmp.GetComponent<TweenAlpha>().to=1f;
			goTmp.GetComponent<TweenAlpha>().PlayForward();
			goTmp=null;

			goTmp = UnityEngine.GameObject.Find ("Bg5Stg5BathWater2(Clone)");
			goTmp.GetComponent<TweenAlpha>().ResetToBeginning();
			goTmp.GetComponent<TweenAlpha>().from=1f;
			goTmp.GetComponent<TweenAlpha>().to=0f;
			goTmp.GetComponent<TweenAlpha>().PlayForward();
			goTmp=null;

			StartCoroutine ("scBathWaterAlphaAct");
			break;

		case 2:
			goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5BathWater2");
			MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
			goTmp.GetComponent<UISprite>().color=new Color(1f,1f,1f,0f);
			goTmp.GetComponent<TweenAlpha>().from=0f;
			goTmp.GetComponent<TweenAlpha>().to=1f;
			goTmp.GetComponent<TweenAlpha>().PlayForward();
			goTmp=null;

			goTmp = UnityEngine.GameObject.Find ("Bg5Stg5BathWater(Clone)");
			goTmp.GetComponent<TweenAlpha>().ResetToBeginning();
			goTmp.GetComponent<TweenAlpha>().from=1f;
			goTmp.GetComponent<TweenAlpha>().to=0f;
			goTmp.GetComponent<TweenAlpha>().PlayForward();
			goTmp=null;

			StartCoroutine ("scBathWaterAlphaAct");
			break;

		case 3:
			goTmp = UnityEngine.GameObject.Find ("Bg5Stg5BathWater2(Clone)");
			goTmp.GetComponent<TweenAlpha>().ResetToBeginning();
			goTmp.GetComponent<TweenAlpha>().from=1f;
			goTmp.GetComponent<TweenAlpha>().to=0f;
			// Stage 3 calls Play() on the tween, not PlayForward(); from and to are still set to 1
			// and 0.
			goTmp.GetComponent<TweenAlpha>().Play();
			goTmp=null;

			if(!gcItem.chkTargetItemGet("Kusi"))
			{
				goTmp = MyMethod.setInstantiate ("Game/Bg5/Bg5Stg5Kushi");
				MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
				goTmp=null;
			}

			StartCoroutine ("scBathWaterAlphaAct");
			break;
		}
		gcGame.setAllNotActive(false);
	}
	/// <summary>
	/// Finishes a crossfade after 2.5 s. It records the new stage and destroys whichever image
	/// faded out: the second image for stages 1 and 3, the first for stage 2. The coroutines wait
	/// 2.5 s between stages to match this delay.
	/// </summary>
	IEnumerator scBathWaterAlphaAct()
	{
		yield return new WaitForSeconds (2.5f);
		iBathWaterNowState = iBathWaterState;
		if(iBathWaterNowState==1 || iBathWaterNowState==3)
		{
			goTmp = UnityEngine.GameObject.Find ("Bg5Stg5BathWater2(Clone)");
			UnityEngine.Object.Destroy (goTmp);
			goTmp=null;
		}
		else if(iBathWaterNowState==2)
		{
			goTmp = UnityEngine.GameObject.Find ("Bg5Stg5BathWater(Clone)");
			UnityEngine.Object.Destroy (goTmp);
			goTmp=null;
		}
	}


	/// <summary>
	/// "bg5_sen2" is the pulled-out plug sprite and "bg5_sen1" is the plug in place. The plug copy
	/// must already exist, because Find is called directly.
	/// </summary>
	public void setBathPlug()
	{
		if(bBathPlugOut)
		{
			UISprite uisTmp = UnityEngine.GameObject.Find ("Bg5Stg5BathPlug(Clone)").GetComponent<UISprite> ();
			uisTmp.spriteName="bg5_sen2";
			uisTmp =null;
		}
		else
		{
			UISprite uisTmp = UnityEngine.GameObject.Find ("Bg5Stg5BathPlug(Clone)").GetComponent<UISprite> ();
			uisTmp.spriteName="bg5_sen1";
			uisTmp=null;
		}
	}

	/// <summary>
	/// Works only once, because nothing here sets bBathPlugOut back to false. If the emptied item
	/// has been obtained and is no longer held (setFunaYuureiKill uses it up), the defeat runs now.
	/// Otherwise the water only rises and falls.
	/// </summary>
	public void tapBathPlug()
	{
		if(!bBathPlugOut)
		{
			gcAudio.setOneShot ("sen");
			gcGame.setAllNotActive(true);
			bBathPlugOut=true;
			setBathPlug();
			if (gcItem.chkTargetItemGet ("HisyakuVacancy") && !gcItem.chkTargetItemHave ("HisyakuVacancy"))
			{
				setFunaYuureiKill ();
			}
			else
			{
				StartCoroutine ("scFirstFunaYuureiState2");
			}
		}
	}
	/// <summary>
	/// At 0.5 s the water moves to stage 2 and iFunaYuureiState becomes 2. At 3.0 s it returns to
	/// stage 1, and then the screen is released.
	/// </summary>
	IEnumerator scFirstFunaYuureiState2()
	{
		yield return new WaitForSeconds (0.5f);
		iBathWaterState = 2;
		setBathWater ();
		gcGame.setAllNotActive(true);
		iFunaYuureiState=2;
		yield return new WaitForSeconds (2.5f);
		iBathWaterState = 1;
		setBathWater ();
		gcGame.setAllNotActive(false);
	}
	/// <summary>
	/// Reveals both background 5 spirits together. Only the funa yuurei's fade has an onFinished
	/// callback, so the end logic runs once for the pair.
	/// </summary>
	public void setBg5ReishiZumi()
	{
		gcGame.setAllNotActive (true);
		bBg5Reishi=true;
		endReishiForcing ();
		
		gcAudio.playYoukaiAppearSE ();
		setYoukaiAppearOpt ("Bg5Stg5");
		goTmp = GameObject.Find ("Bg5Stg5FunaYuurei(Clone)");
		goTmp.GetComponent<TweenScale> ().enabled = false;
		goTmp.transform.localScale = Vector3.one;
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		setYoukaiAppearAlpha (ref twaTmp);
		EventDelegate.Set (twaTmp.onFinished,endBg5Stg5Appear);
		goTmp = GameObject.Find ("Bg5Stg5Akaname(Clone)");
		goTmp.GetComponent<TweenScale> ().enabled = false;
		goTmp.transform.localScale = Vector3.one;
		TweenAlpha twaTmpA = goTmp.GetComponent<TweenAlpha> ();
		setYoukaiAppearAlpha (ref twaTmpA);
		twaTmpA.enabled = true;
		
		twaTmp.enabled = true;
		twaTmpA = null;
		twaTmp = null;
		goTmp = null;
	}
	public void endBg5Stg5Appear()
	{
		// bBg5ReishiAlpha stops the ending and gallery steps from running twice if this callback
		// fires again.
		if (!bBg5ReishiAlpha)
		{
			bBg5ReishiAlpha=true;
			bool bGaImgState = false;
			if (gcPP.iClearNormal == 1)
				bGaImgState=getBoolChkGetGalleryState ("Stg5Bg5");
			
			if(bGaImgState)
			{
				setYoukaiAppearEndBaseGallery ("Bg5Stg5",false);
				gcPP.chkPPGalleryComp ();
				setGalleyCutIn ("Stg5Bg5");
			}
			else
				setYoukaiAppearEndBase ("Bg5Stg5",true);
		}
	}
	
	public void tapFunaYuurei()
	{
		if(!bBg5Reishi)
		{
			setBg5ReishiZumi ();
		}
		else
		{
			// Talk 23 needs both a pulled plug and the emptied item chosen. In every other case
			// talk 8 starts.
			if(!bBathPlugOut || !gcItem.chkTargetItemChoice("HisyakuVacancy"))
			{
				gcAudio.setOneShot ("cancel");
				setTalkCtrl (8);
			}
			else if (bBathPlugOut && gcItem.chkTargetItemChoice ("HisyakuVacancy"))
			{
				gcAudio.setOneShot ("cancel");
				setTalkCtrl (23);
			}
		}
	}
	public void tapAkaname()
	{
		if(!bBg5Reishi)
		{
			setBg5ReishiZumi ();
		}
		else if (bBg5Reishi)
		{
			gcAudio.setOneShot ("cancel");
			setTalkCtrl (9);
		}
	}

	/// <summary>
	/// Reached from the talk 24 ending or from tapBathPlug. The emptied item is used up if held. If
	/// the plug is still in, only the states change, and the sequence waits until tapBathPlug sees
	/// the item was obtained but is no longer held.
	/// </summary>
	public void setFunaYuureiKill()
	{
		iFunaYuureiState=2;
		iFunaYuureiHisyaku=2;

		if(gcItem.chkTargetItemHave ("HisyakuVacancy"))
			ctrlCostItem (new string[]{ "HisyakuVacancy" });

		if(bBathPlugOut)
		{
			iFunaYuureiState=3;
			gcGame.setAllNotActive (true);
			StartCoroutine ("scFunaYuureiKill");
		}
	}
	/// <summary>
	/// Timeline: at 0.5 s the water goes to stage 2, at 3.0 s it drains to stage 3 and the item
	/// appears, and at 5.5 s the spirit is marked defeated and moves. At 7.0 s a 1 s fade starts,
	/// and at 8.0 s the screen is released, the spirit is destroyed and talk 25 starts.
	/// </summary>
	IEnumerator scFunaYuureiKill()
	{
		yield return new WaitForSeconds (0.5f);
		iBathWaterState = 2;
		setBathWater ();
		gcGame.setAllNotActive(true);
		yield return new WaitForSeconds (2.5f);
		iBathWaterState = 3;
		setBathWater ();
		gcGame.setAllNotActive(true);
		yield return new WaitForSeconds (2.5f);
		bFunaYuureiKill=true;

		goTmp = UnityEngine.GameObject.Find ("Bg5Stg5FunaYuurei(Clone)");
		goTmp.GetComponent<TweenPosition>().enabled=true;

		gcAudio.playYoukaiFadeOutSE ();
		yield return new WaitForSeconds(1.5f);
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		twaTmp.ResetToBeginning();
		twaTmp.from=1f;
		twaTmp.to=0f;
		twaTmp.duration=1f;
		twaTmp.style=UITweener.Style.Once;
		twaTmp.enabled=true;

		gcAudio.stopYoukaiFadeOutSE (1f,false);
		yield return new WaitForSeconds (1f);
		gcGame.setAllNotActive (false);
		goTmp = UnityEngine.GameObject.Find ("Bg5Stg5FunaYuurei(Clone)");
		UnityEngine.Object.Destroy (goTmp);
		twaTmp = null;
		goTmp = null;
		setTalkCtrl (25);
	}


	/// <summary>
	/// At 3 s the akaname is marked defeated and a 2 s fade starts. The sound stops at 4 s. At 5 s,
	/// when the fade ends, the screen is released and the object is destroyed.
	/// </summary>
	IEnumerator scAkanameKill()
	{
		yield return new WaitForSeconds (3f);
		gcAudio.playYoukaiFadeOutSE ();
		bAkanameKill=true;

		goTmp = UnityEngine.GameObject.Find ("Bg5Stg5Akaname(Clone)");
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		twaTmp.ResetToBeginning();
		twaTmp.from=1f;
		twaTmp.to=0f;
		twaTmp.duration=2f;
		twaTmp.style=UITweener.Style.Once;
		twaTmp.enabled=true;

		yield return new WaitForSeconds (1f);
		gcAudio.stopYoukaiFadeOutSE (1f,false);
		yield return new WaitForSeconds (1f);

		gcGame.setAllNotActive (false);
		UnityEngine.Object.Destroy (goTmp);
		goTmp = null;
		twaTmp = null;
	}

	public void tapNureOnna()
	{
		if(!bBg6Reishi)
		{
			setBg6ReishiZumi ();
		}
		else
		{
			gcAudio.setOneShot ("cancel");
			setTalkCtrl (1);
		}
	}
	public void tapRokuroKubi()
	{

		// Taps move through the steps in order: reveal, then talk 4 until the neck sequence sets
		// bRokurokubiTalk, then talk 6 until "Kusi" is chosen. Choosing it uses the item up and
		// starts talk 27.
		if(!bBg6Reishi)
		{
			setBg6ReishiZumi ();
		}
		else if (!bRokurokubiTalk)
		{
			gcAudio.setOneShot ("cancel");
			setTalkCtrl (4);
		}
		else if (!gcItem.chkTargetItemChoice ("Kusi"))
		{
			gcAudio.setOneShot ("cancel");
			setTalkCtrl (6);
		}
		else if (gcItem.chkTargetItemChoice ("Kusi"))
		{
			gcAudio.setOneShot ("cancel");
			ctrlCostItem (new string[]{"Kusi"});
			setTalkCtrl (27);
		}
	}
	/// <summary>
	/// Reveals both background 6 spirits together. Only the nure onna's fade reports completion.
	/// bBg6ReishiSE lets a change of view stop the appear sound.
	/// </summary>
	public void setBg6ReishiZumi()
	{
		gcGame.setAllNotActive (true);
		gcAudio.playYoukaiAppearSE ();
		setYoukaiAppearOpt ("Bg6Stg5");

		bBg6ReishiSE = true;
		bBg6Reishi = true;
		goTmp = GameObject.Find ("Bg6Stg5NureOnna(Clone)");
		goTmp.GetComponent<TweenScale> ().enabled = false;
		goTmp.transform.localScale = Vector3.one;
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		setYoukaiAppearAlpha (ref twaTmp);
		EventDelegate.Set (twaTmp.onFinished,endBg6Stg5Appear);
		goTmp = GameObject.Find ("Bg6Stg5RokuroKubi(Clone)");
		goTmp.GetComponent<TweenScale> ().enabled = false;
		goTmp.transform.localScale = Vector3.one;
		TweenAlpha twaTmpA = goTmp.GetComponent<TweenAlpha> ();
		setYoukaiAppearAlpha (ref twaTmpA);
		twaTmpA.enabled = true;

		twaTmp.enabled = true;
		twaTmpA = null;
		twaTmp = null;
		goTmp = null;
		endReishiForcing ();
	}
	public void endBg6Stg5Appear()
	{
		// Guarded by bBg6ReishiAlpha so the ending and gallery steps run once.
		if (!bBg6ReishiAlpha)
		{
			bBg6ReishiAlpha = true;
			bool bGaImgState = false;
			if (gcPP.iClearNormal == 1)
				bGaImgState = getBoolChkGetGalleryState ("Stg5Bg6");
			if (bGaImgState)
			{
				setYoukaiAppearEndBaseGallery ("Bg6Stg5",false);
				gcPP.chkPPGalleryComp ();
				setGalleyCutIn ("Stg5Bg6");
			}
			else
				setYoukaiAppearEndBase ("Bg6Stg5",true);
		}
	}
	/// <summary>
	/// Swaps the rokurokubi from Type1 to Type2 with the neck hidden and the face animator running.
	/// scRokurokubiNobiru then finishes the sequence.
	/// </summary>
	public void setRokurokubiNobiru()
	{

		goTmp = GameObject.Find ("Bg6Stg5RokuroKubi(Clone)");
		GameObject goTypeTwo = goTmp.transform.FindChild ("Type2").gameObject;
		goTypeTwo.transform.FindChild ("Kubi2").gameObject.SetActive (false);
		goTypeTwo.transform.FindChild ("Face2").gameObject.GetComponent<Animator>().enabled=true;
		goTypeTwo.SetActive (true);
		goTmp.transform.FindChild ("Type1").gameObject.SetActive (false);
		goTypeTwo = null;
		goTmp = null;

		gcAudio.playYoukaiAppearSE ();
		StartCoroutine ("scRokurokubiNobiru");
	}
	/// <summary>
	/// At 3 s the appear sound starts a 1 s fade. At 4 s the face animator stops and the face and
	/// neck tweens start. At 5 s the screen is released, talk 5 starts and bRokurokubiTalk is set,
	/// so later rebuilds show this end pose.
	/// </summary>
	IEnumerator scRokurokubiNobiru()
	{
		yield return new WaitForSeconds (3f);
		gcAudio.stopYoukaiAppearSE (1f,false);
		yield return new WaitForSeconds (1f);
		goTmp = GameObject.Find ("Bg6Stg5RokuroKubi(Clone)");
		goTmp.transform.FindChild ("Type2/Face2").gameObject.GetComponent<Animator>().enabled=false;
		goTmp.transform.FindChild ("Type2/Face2").gameObject.GetComponent<TweenPosition>().enabled=true;
		goTmp.transform.FindChild ("Type2/Kubi2").gameObject.GetComponent<TweenScale>().enabled=true;
		goTmp.transform.FindChild ("Type2/Kubi2").gameObject.GetComponent<TweenAlpha>().enabled=true;
		goTmp.transform.FindChild ("Type2/Kubi2").gameObject.SetActive (true);
		yield return new WaitForSeconds(1f);
		gcGame.setAllNotActive (false);

		setTalkCtrl (5);
		bRokurokubiTalk=true;
	}

	/// <summary>
	/// bBg6Kill is set before the animation, so a rebuild during it draws neither spirit.
	/// </summary>
	public void setKillNureOnna()
	{
		bBg6Kill=true;

		goTmp = GameObject.Find ("Bg6Stg5RokuroKubi(Clone)");
		goTmp.transform.FindChild ("Type2").gameObject.SetActive (false);
		goTmp.transform.FindChild ("Type3").gameObject.SetActive (true);
		goTmp.transform.FindChild ("Body").gameObject.GetComponent<TweenPosition> ().enabled = true;
		goTmp = null;
		StartCoroutine ("scKillNureOnna");
	}
	/// <summary>
	/// The panel tween runs for 1.8 s and is then turned off. Its x position is reset to 0 so the
	/// panel does not stay offset, while y and z are kept. The nure onna's 2 s fade then ends in
	/// endNureOnnaKill.
	/// </summary>
	IEnumerator scKillNureOnna()
	{
		yield return new WaitForSeconds(2f);
		gcAudio.setOneShot ("rokuro");
		goTmp = GameObject.Find ("Bg6Stg5RokuroKubi(Clone)");
		goTmp.transform.FindChild ("Type3/Face3").gameObject.GetComponent<Animator> ().enabled = true;
		goTmp = null;
		gcGame.goPanel1.GetComponent<TweenPosition> ().enabled = true;
		yield return new WaitForSeconds(1.8f);
		gcGame.goPanel1.GetComponent<TweenPosition> ().enabled = false;
		gcGame.goPanel1.transform.localPosition = new Vector3 (0f, gcGame.goPanel1.transform.localPosition.y, gcGame.goPanel1.transform.localPosition.z);
		goTmp = GameObject.Find ("Bg6Stg5NureOnna(Clone)");
		goTmp.GetComponent<TweenPosition> ().enabled = true;
		goTmp.GetComponent<TweenColor> ().enabled = true;
		yield return new WaitForSeconds (0.5f);
		gcAudio.playYoukaiFadeOutSE ();
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		twaTmp.ResetToBeginning ();
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.duration = 2f;
		EventDelegate.Set (twaTmp.onFinished, endNureOnnaKill);
		twaTmp.enabled = true;
		yield return new WaitForSeconds (1f);
		gcAudio.stopYoukaiFadeOutSE (1f, false);
		twaTmp = null;
		goTmp = null;
	}

	/// <summary>
	/// Runs when the nure onna's fade ends. It swaps that spirit for the item "Aube4" and then
	/// fades out the rokurokubi.
	/// </summary>
	public void endNureOnnaKill()
	{
		goTmp = GameObject.Find ("Bg6Stg5NureOnna(Clone)");
		UnityEngine.Object.Destroy (goTmp);
		goTmp = null;

		goTmp = MyMethod.setInstantiate ("Game/Bg6/Bg6Stg5Aube4");
		MyMethod.setParrent (ref goTmp, ref gcGame.goPanel1, "Under");
		goTmp = null;

		StartCoroutine ("killRokuro");
	}
	/// <summary>
	/// The rokurokubi fades to alpha 0 over 2 s but is not destroyed here. The screen is released 5
	/// s after this coroutine starts.
	/// </summary>
	IEnumerator killRokuro()
	{
		yield return new WaitForSeconds (1f);
		gcAudio.playYoukaiFadeOutSE ();
		goTmp = GameObject.Find ("Bg6Stg5RokuroKubi(Clone)");
		TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
		twaTmp.enabled = true;
		twaTmp.ResetToBeginning ();
		twaTmp.from = 1f;
		twaTmp.to = 0f;
		twaTmp.duration = 2f;
		yield return new WaitForSeconds (2f);
		gcAudio.stopYoukaiFadeOutSE (1f,false);
		yield return new WaitForSeconds (2f);
		gcGame.setAllNotActive (false);
	}

	#region //onibi

	/// <summary>
	/// Combining both chosen items uses both up, closes the zoom view and grants "HisyakuVacancy"
	/// through ctrlGetItem, which also starts talk 22.
	/// </summary>
	public void tapZmHisyaku()
	{
		if(gcItem.chkTargetItemChoice("Hisyaku") && gcItem.chkTargetItemChoice("Kanazuti"))
		{
			ctrlCostItem (new string[]{ "Hisyaku"});
			ctrlCostItem (new string[]{ "Kanazuti"});
			ctrlZmItemOut (new string[]{ string.Empty });
			ctrlGetItem (new string[]{ "HisyakuVacancy" });
			gcAudio.setOneShot ("hammer");
		}
	}

	public void tapOnibi()
	{
		// The first tap reveals the spirit and adds a fire object. goTmp is then reused for the
		// onibi, so the fire copy is left in place.
		if (!bOnibiReishi)
		{
			gcGame.setAllNotActive (true);
			bOnibiReishi = true;
			gcAudio.playYoukaiAppearSE ();
			endReishiForcing ();
			setYoukaiAppearFlush ();

			goTmp = MyMethod.setInstantiate ("Game/Monster/OnibiFire");
			MyMethod.setParrent (ref goTmp,ref gcGame.goPanel1, "Under");

			goTmp = GameObject.Find ("Bg4Stg5Onibi(Clone)");

			TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
			setYoukaiAppearAlpha (ref twaTmp);

			EventDelegate.Set (twaTmp.onFinished, endOnibiAppear);
			twaTmp.enabled = true;
			twaTmp = null;
			goTmp = null;
		}
		else if (!bOnibiKill)
		{
			gcGame.setAllNotActive (true);
			bOnibiKill = true;
			goTmp = GameObject.Find ("Bg4Stg5Onibi(Clone)");
			TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha> ();
			twaTmp.enabled = false;
			twaTmp.ResetToBeginning ();
			twaTmp.from = 1f;
			twaTmp.to = 0f;
			twaTmp.duration = 2f;
			gcAudio.playYoukaiFadeOutSE ();
			EventDelegate.Set (twaTmp.onFinished, setOnibiKillEnd);
			twaTmp.enabled = true;

			StartCoroutine ("scOnibiKill");
		}
	}

	IEnumerator scOnibiKill ()
	{
		yield return new WaitForSeconds (1f);
		gcAudio.stopYoukaiFadeOutSE (1f,false);
	}
	/// <summary>
	/// Runs when the defeat fade ends. It destroys the spirit and releases the screen.
	/// </summary>
	public void setOnibiKillEnd()
	{
		goTmp = GameObject.Find ("Bg4Stg5Onibi(Clone)");
		UnityEngine.Object.Destroy (goTmp);
		goTmp = null;
		gcGame.setAllNotActive (false);
	}
	#endregion //onibi

	/// <summary>
	/// The onFinished target of the reveal fade in tapOnibi.
	/// </summary>
	public void endOnibiAppear()
	{
		bool bGaImgState = false;
		if (gcPP.iClearNormal == 1)
			bGaImgState = getBoolChkGetGalleryState ("Onibi");
		if (bGaImgState)
		{
			// After a normal clear with the gallery image still to collect, the gallery ending runs
			// with false and a gallery cut-in follows; otherwise the base ending runs with true.
			setYoukaiAppearEndBaseGallery ("Onibi",false);
			gcPP.chkPPGalleryComp ();
			setGalleyCutIn ("Stg5Onibi");
		}
		else
			setYoukaiAppearEndBase ("Onibi",true);
	}
	
	#endregion //stg

	#endregion//GUIオリジナル
}
