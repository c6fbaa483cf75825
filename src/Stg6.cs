/*
 * Runs one stage's puzzle across three threads: a Miage object on background 9 that changes with
 * each tap and can only be finished off once made small; a Kanbari that rises from the Bg7Futa lid
 * and is ended by weighting the lid with Ishi and pulling Bg7Himo; and a Wa on background 1 that
 * must be fed a particular pair of Nigiri items from the fridge view. The base class calls these
 * overrides when backgrounds are built, buttons are refreshed, items are taken or chosen and talks
 * start or end. Talk numbers handled in setTalkCtrlOption and setTalkEndOption chain one scene
 * into the next. Progress is kept in the private flags below. Animated steps call
 * gcGame.setAllNotActive(true) first, and a later tween callback or coroutine, often started by
 * string name, calls it with false.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// goTmp, gcGame, gcItem, gcAudio and the other g-prefixed members come from StgBase; goTmp is a
/// shared scratch reference that most methods here overwrite and then set back to null, so no
/// method can rely on it keeping a value across calls or yields.
/// </summary>
public class Stg6 : StgBase
{
    // ステージ特有インスタンス化
    private GameObject goBg2MoveBtnBg7;

    // ステージ固有処理
    private bool bTitleEnd;
    /// <summary>
    /// Set at the start of scMiageSmall when talk 22 begins; once true, tapMiage skips the size
    /// steps and always starts talk 23, whose start runs scMiageKill. Nothing here resets it.
    /// </summary>
    private bool bMiageSmall = false;   // ミアゲ小状態

    // 味下げ
    private int iMiageSize = 1;
    /// <summary>
    /// iMiageSize is the tap step used by tapMiage (1 to 4) and is put back to 1 each time
    /// background 9 is rebuilt; bKillMiage, set by scMiageKill, stops Miage being rebuilt, lets
    /// tapBg9Door work and skips the Bg7Move re-target.
    /// </summary>
    private bool bKillMiage = false;

    // 艦鳥
    private bool bKaisou = false;   // 艦鳥復活状態
    /// <summary>
    /// Seconds Update waits on background 7 before opening the lid by itself; at 1.5 and 60 frames
    /// per second that is about 90 frames of fBg7StayTime adding up Time.deltaTime.
    /// </summary>
    private float fKanbariAppearTime = 1.5f;    // 艦鳥が出てくる時間幅
    /// <summary>
    /// Set when talk 26 ends for the first time; until then tapBg7Futa never accepts Ishi or Ishi2
    /// and only opens or closes the lid.
    /// </summary>
    private bool bKanbariFirstTalk = false; // 艦鳥初回対話フラグ
    /// <summary>
    /// Set only in endBg7Water when Ishi was on the lid; after it the lid opens onto Aube5 instead
    /// of Kanbari, the Update timer stops and Wa starts to be built on background 1.
    /// </summary>
    private bool bKanbariKill = false;      // 艦鳥殺害フラグ
    /// <summary>
    /// True from the moment the lid opens for Kanbari until the player leaves background 7 or takes
    /// Ishi2 back; it keeps Update from calling tapBg7Futa again on every frame once the timer has
    /// passed.
    /// </summary>
    private bool bKanbariAppear = false;    // 艦鳥登場フラグ
    /// <summary>
    /// True from Ishi being put on the lid until Ishi2 is taken back in ctrlGetItem; it stays true
    /// after the kill, so rebuilt background 7 still shows the stone.
    /// </summary>
    private bool bBg7IshiSet = false;       // 石置きフラグ
    private float fBg7StayTime = 0f;        // Bg7滞在時間
    /// <summary>
    /// Set when talk 31 ends; with Ishi on the lid, tapBg7Himo starts talk 30 until this is true
    /// and flushes after.
    /// </summary>
    private bool bKanbarikillTalk = false;

    // 地上
    private int iHaveNigiriNum = 0; // 地上に渡す予定の数
    /// <summary>
    /// Set when Ishi2 is placed on background 1; Wa taps then lower it via scWaTeishi, and talk 33
    /// ends into talk 36 instead of 34.
    /// </summary>
    private bool bBg1IshiSet = false;   // 地上の石フラグ
    /// <summary>
    /// Set the first time talk 34 ends; only then can Ishi2 be placed by tapping Wa.
    /// </summary>
    private bool bWaFirstAppear = false;    // 地上の腕初登場
    /// <summary>
    /// Set when talk 50 ends; tapWanyuudou then only handles feeding, and addSetBg1Option rebuilds
    /// Wa in the lowered, animated pose.
    /// </summary>
    private bool bWaFirstTalk = false;      // 地上の腕初対話
    /// <summary>
    /// Set when the fed pair is 1 and 3; Wa and the fridge Nigiri set are no longer built
    /// afterwards.
    /// </summary>
    private bool bWaKill = false;           // 地上の腕殺害
    /// <summary>
    /// Digits of the Nigiri fed so far, in feeding order, for example "1" after the first and "13"
    /// after the second; emptied after every second feed.
    /// </summary>
    private string strWaNigiriState = string.Empty; // 地上の腕に渡した握り３箇所分のBool

    // Awake
    public override void StgAwake()
    {
        // Found by child name once; later buttons code uses this cached reference instead of
        // searching again.
        goBg2MoveBtnBg7 = gcGame.goBg2MoveBtn.transform.FindChild("Bg7Move").gameObject;
    }

    // Update
    private void Update()
    {
        // 艦鳥登場可能&未登場時
        if (iNowBgNum == 7 && !bKanbariKill && !bKanbariAppear && !bBg7IshiSet)
        {
            // The timer runs only while on background 7 with Kanbari neither killed, already
            // shown, nor held down by Ishi on the lid.
            fBg7StayTime += Time.deltaTime;

            // Reaching the limit acts like a lid tap; tapBg7Futa sets bKanbariAppear and zeroes
            // the timer, so this fires once per visit.
            if (fKanbariAppearTime <= fBg7StayTime)
            {
                tapBg7Futa();
            }
        }
    }

    // タイトルアクト終了後初期化
    public override void setTitleEndAct()
    {
        // Kept so ctrlViewChgBtn2 shows the background 2 move button again on every later visit.
        bTitleEnd = true;
        gcGame.goBg2MoveBtn.SetActive(true);
    }

    // 移動ボタン2変更
    public override void ctrlViewChgBtn2()
    {
        // Footer arrows on background 2 lead to background 1 on the left and 3 on the right,
        // passed as strings to the SceneManager setBg handler.
        gcGame.c_Footer.goLeft.SetActive(true);
        MyLibrary.MyMethod.setBm(ref gcGame.c_Footer.goLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] { "1" });
        gcGame.c_Footer.goRight.SetActive(true);
        MyLibrary.MyMethod.setBm(ref gcGame.c_Footer.goRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] { "3" });

        if (bTitleEnd)
        {
            gcGame.goBg2MoveBtn.SetActive(true);
        }

        // Only while bKillMiage is false is the Bg7Move child given the setBg "9" target on each
        // refresh.
        if (!bKillMiage)
        {
            MyLibrary.MyMethod.setBm(ref goBg2MoveBtnBg7, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] { "9" });
        }
    }

    // 背景移動ボタン個別処理
    public override void ctrlViewChgBtnOption(int iBgNum)
    {
        // Every case is empty; the check after the switch is what acts.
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

        // Any background other than 7 clears the timer and the appear flag, so each return to
        // background 7 waits the full 1.5 seconds and Kanbari can rise again.
        if (iBgNum != 7)
        {
            fBg7StayTime = 0f;
            bKanbariAppear = false;
        }
    }

    // ズームビュー下に敷く
    public override void setZmBg3UnderFloor(string[] strArrArg)
    {
        // The zoom view name is set before ctrlZmStartViewChg so the base class sees "Yukashita"
        // when it switches.
        gcGame.strZmViewName = "Yukashita";
        ctrlZmStartViewChg(false);

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg3/BgZm3UnderFloor");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

        // Sake is always hidden in this stage; Ishi is hidden once owned so it cannot be taken
        // twice.
        goTmp.transform.FindChild("Sake").gameObject.SetActive(false);

        if (gcItem.chkTargetItemGet("Ishi"))
        {
            goTmp.transform.FindChild("Ishi").gameObject.SetActive(false);
        }

        goTmp = null;
    }

    // Bg7はちょっと特殊コントロール(初期Bg7はあるものとして入る)
    public override void addSetBg7Option()
    {
        // Rebuilding background 7 with Ishi on the lid re-creates the stone and, while Kanbari
        // lives, restarts the lid's TweenPosition and AudioSource as tapBg7Futa did when the stone
        // was first placed.
        if (bBg7IshiSet)
        {
            goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Stg6Ishi");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

            if (!bKanbariKill)
            {
                goTmp = GameObject.Find("Bg7Futa(Clone)");
                goTmp.GetComponent<TweenPosition>().enabled = true;
                goTmp.GetComponent<AudioSource>().enabled = true;
            }
        }
    }

    // Bg8はちょっと特殊コントロール(初期Bg8はあるものとして入る)
    public override void addSetBg8Option()
    {
        // Background 8 always gets the open door in this stage.
        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg8/Bg8OpenDoor");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

        goTmp = null;
    }

    // Bg9はちょっと特殊コントロール(初期Bg9はあるものとして入る)
    public override void addSetBg9Option()
    {
        // Miage is built only while alive, and the view is locked while the gallery check runs.
        if (!bKillMiage)
        {
            gcGame.setAllNotActive(true);
            // The object is freshly instantiated, so earlier animator swaps are gone and the tap
            // steps restart; leaving at step 3 and coming back means tapping from step 1 again.
            iMiageSize = 1;

            goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg9/Bg9Stg6Miage");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
            goTmp.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            goTmp = null;

            bool bNew = false;
            // Only on a save with iClearNormal 1 is the gallery checked; a new entry keeps the
            // lock and plays the cut-in, otherwise the lock is lifted at once.
            if (gcPP.iClearNormal == 1)
            {
                bNew = getBoolChkGetGalleryState("Miage");
            }
            if (bNew)
            {
                gcPP.chkPPGalleryComp();
                setGalleyCutIn("Stg6Miage");
            }
            else
            {
                gcGame.setAllNotActive(false);
            }
        }
    }

    // アイテムViewの消し方(自分専用)
    public override void destroyViewItem(string strItemName)
    {
        // Ishi, Ishi2 and Aube5 objects are destroyed, while Nigiri children are only deactivated
        // inside the fridge set so tapReizoukoSara can show them again.
        switch (strItemName)
        {
            case "Ishi":
                goTmp = GameObject.Find("BgZm3UnderFloor(Clone)/Ishi");
                Destroy(goTmp);
                goTmp = null;
                break;
            case "Ishi2":
                goTmp = GameObject.Find("Bg7Stg6Ishi(Clone)");
                Destroy(goTmp);
                goTmp = null;
                break;
            case "Aube5":
                goTmp = GameObject.Find("Bg7Stg6Aube5(Clone)");
                Destroy(goTmp);
                goTmp = null;
                break;
            case "Nigiri1":
                GameObject.Find("Bg3Stg6Onigiri(Clone)/Onigiri1").gameObject.SetActive(false);
                break;
            case "Nigiri2":
                GameObject.Find("Bg3Stg6Onigiri(Clone)/Onigiri2").gameObject.SetActive(false);
                break;
            case "Nigiri3":
                GameObject.Find("Bg3Stg6Onigiri(Clone)/Onigiri3").gameObject.SetActive(false);
                break;
            case "Nigiri4":
                GameObject.Find("Bg3Stg6Onigiri(Clone)/Onigiri4").gameObject.SetActive(false);
                break;
            case "Nigiri5":
                GameObject.Find("Bg3Stg6Onigiri(Clone)/Onigiri5").gameObject.SetActive(false);
                break;
            case "Nigiri6":
                GameObject.Find("Bg3Stg6Onigiri(Clone)/Onigiri6").gameObject.SetActive(false);
                break;
        }
        // Runs after every call, matching or not, to free assets left by destroyed objects.
        Resources.UnloadUnusedAssets();
    }

    // アイテム入手
    public override void ctrlGetItem(string[] strArrArg)
    {
        // The item is registered and zoomed, its scene object removed, the zoom view refreshed,
        // and only then is the item's talk started.
        gcItem.getItemCommon(strArrArg[0]);
        gcItem.setZmItem(strArrArg[0]);
        destroyViewItem(strArrArg[0]);
        ctrlViewChgZmItem();

        switch (strArrArg[0])
        {
            case "Ishi":
                setTalkCtrl(28);
                break;
            case "Ishi2":
                setTalkCtrl(28);

                // Taking Ishi2 back while Kanbari lives stops the lid and clears the timer and
                // appear flag, so Update can open the lid again 1.5 seconds later.
                if (!bKanbariKill)
                {
                    goTmp = GameObject.Find("Bg7Futa(Clone)");
                    goTmp.GetComponent<TweenPosition>().enabled = false;
                    goTmp.GetComponent<AudioSource>().enabled = false;
                    fBg7StayTime = 0f;
                    bKanbariAppear = false;
                }

                // Clearing this lets the Update timer and tapBg7Futa act on the lid again.
                bBg7IshiSet = false;
                break;
            case "Aube5":
                setTalkCtrl(32);
                break;
            case "Nigiri1":
            case "Nigiri2":
            case "Nigiri3":
            case "Nigiri4":
            case "Nigiri5":
            case "Nigiri6":
                setTalkCtrl(51);
                break;
        }
        goTmp = null;
    }

    // 調べるアイテム使用個別処理
    public override void ctrlZmItemChoiceOption(string strItemName)
    {
        // Choosing an item in the zoom view starts a non-tap talk: 63 for either Ishi, 64 for
        // Aube5, 62 for any Nigiri.
        switch (strItemName)
        {
            case "Ishi":
            case "Ishi2":
                setTalkCtrlNonTap(true, 63);
                break;
            case "Aube5":
                setTalkCtrlNonTap(true, 64);
                break;
            case "Nigiri1":
            case "Nigiri2":
            case "Nigiri3":
            case "Nigiri4":
            case "Nigiri5":
            case "Nigiri6":
                setTalkCtrlNonTap(true, 62);
                break;
        }
    }

    // 会話終了
    public override void setTalkEnd(string[] strArrArg)
    {
        // Talk state is reset and the tap catcher hidden, then either the item zoom or the current
        // background's buttons are rebuilt before the stage follow-up, which may itself start
        // another talk.
        setTalkInit();
        goTalkTapEmpty.SetActive(false);
        if (gcGame.bZmItem)
        {
            ctrlViewChgZmItem();
        }
        else
        {
            ctrlViewChgBtn(iNowBgNum);
        }

        setTalkEndOption(strArrArg);
    }

    // 会話終了後個別処理
    public override void setTalkEndOption(string[] strArrArg)
    {
        // strArrArg[0] is the ended talk number as a string; only when strArrArg[1] is "0" is any
        // follow-up run.
        if ("0" == strArrArg[1])
        {
            if (strArrArg[0] == "3")
            {
                // Stops the one-shot sound started with talk 2.
                gcAudio.stopOneShot();

                // Step 4 is reached after the third Miage tap. Before bKaisou is set by
                // endKaisouPerfectBack2 this starts the scKaisouStart sequence; after it, talk 21
                // follows instead.
                if (!bKaisou && iMiageSize == 4)
                {
                    gcGame.setAllNotActive(true);
                    StartCoroutine("scKaisouStart");
                }
                else if (bKaisou && iMiageSize == 4)
                {
                    setTalkCtrl(21);
                }
            }
            else if (strArrArg[0] == "73")
            {
                // Talk 73 shows MemoryHand2; its fade end runs endMemoryHand2, which waits 1
                // second and starts talk 11.
                gcGame.setAllNotActive(true);
                goTmp = MyLibrary.MyMethod.setInstantiate("Game/Memory/MemoryHand2");
                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

                TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
                EventDelegate.Set(twaTmp.onFinished, endMemoryHand2);
                twaTmp.enabled = true;
                goTmp = null;
            }
            else if (strArrArg[0] == "11")
            {
                // Talk 11 fades to black over 3 seconds on panel 5; endKaisouComeBack then swaps
                // the memory scene for KaisouComeBack and starts talk 12.
                gcGame.setAllNotActive(true);
                goTmp = MyLibrary.MyMethod.setInstantiate("Game/BlackFadeIn");

                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");

                TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
                twaTmp.duration = 3f;
                EventDelegate.Set(twaTmp.onFinished, endKaisouComeBack);
                twaTmp.enabled = true;
                twaTmp = null;
            }
            else if (strArrArg[0] == "12")
            {
                // Talk 12 fades to black with the prefab's own duration; endKaisouPerfectBack then
                // returns to background 4.
                gcGame.setAllNotActive(true);

                goTmp = MyLibrary.MyMethod.setInstantiate("Game/BlackFadeIn");

                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");

                TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
                EventDelegate.Set(twaTmp.onFinished, endKaisouPerfectBack);
                twaTmp.enabled = true;
            }
            else if (strArrArg[0] == "26")
            {
                // Only the first end of talk 26 sets the flag and chains into talk 27; later ends
                // do nothing.
                if (!bKanbariFirstTalk)
                {
                    bKanbariFirstTalk = true;
                    setTalkCtrl(27);
                }
            }
            else if (strArrArg[0] == "31")
            {
                // The flag is set before the call so tapBg7Himo skips talk 30 and flushes right
                // away.
                bKanbarikillTalk = true;
                tapBg7Himo();
            }
            else if (strArrArg[0] == "33")
            {
                // Talk 33 comes from tapping Wa; without Ishi2 placed it leads to 34, with it to
                // 36.
                if (!bBg1IshiSet)
                {
                    setTalkCtrl(34);
                }
                else
                {
                    setTalkCtrl(36);
                }
            }
            else if (strArrArg[0] == "34")
            {
                if (!bWaFirstAppear)
                {
                    bWaFirstAppear = true;
                    setTalkCtrl(35);
                }
            }
            else if (strArrArg[0] == "50")
            {
                if (!bWaFirstTalk)
                {
                    bWaFirstTalk = true;
                }
            }
            else if (strArrArg[0] == "56")
            {
                // Talk 56, started when Nigiri 1 and 3 are fed, fades Wa out; the alpha tween's
                // end runs setWaKill.
                gcAudio.playYoukaiFadeOutSE();
                gcGame.setAllNotActive(true);
                goTmp = GameObject.Find("Stg6Bg1Wa(Clone)").gameObject;

                TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
                EventDelegate.Set(twaTmp.onFinished, setWaKill);
                twaTmp.enabled = true;
                twaTmp = null;
            }
            else if (strArrArg[0] == "61")
            {
                // Ending talk 61 clears the stage.
                setStgClear();
            }
        }
    }

    // 会話開始時個別処理
    public override void setTalkCtrlOption(int iTalkNo, bool bCommon = false)
    {
        // Common talks never trigger these scenes; each branch checks bCommon false and a talk
        // number.
        if (!bCommon && iTalkNo == 2)
        {
            // Talk 2 comes from Miage taps 2 to 4; the animator is enabled on the controller
            // tapMiage just swapped in, and the lock lifts 1.5 seconds later.
            gcGame.setAllNotActive(true);
            goTmp = GameObject.Find("Bg9Stg6Miage(Clone)");
            goTmp.GetComponent<Animator>().enabled = true;
            goTmp = null;

            gcAudio.setOneShot("miage1");

            StartCoroutine("scMiageSizeChgWait");
        }
        else if (!bCommon && iTalkNo == 71)
        {
            // Talk 71 shows MemoryHand1; endMemoryHand lifts the lock when its fade ends.
            gcGame.setAllNotActive(true);
            goTmp = MyLibrary.MyMethod.setInstantiate("Game/Memory/MemoryHand1");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

            TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
            EventDelegate.Set(twaTmp.onFinished, endMemoryHand);
            twaTmp.enabled = true;
            goTmp = null;
        }
        else if (!bCommon && iTalkNo == 12)
        {
            // Talk 12 starting runs scendKaisouComeBack: the Mabuta animator starts after 2
            // seconds and the lock lifts 4 seconds after that.
            gcGame.setAllNotActive(true);
            StartCoroutine("scendKaisouComeBack");
        }
        else if (!bCommon && iTalkNo == 22)
        {
            // The animator is disabled before the Mini controller is assigned and enabled after,
            // so the new animation plays from its start; scMiageSmall follows.
            gcGame.setAllNotActive(true);
            gcAudio.setOneShot("miage2");

            goTmp = GameObject.Find("Bg9Stg6Miage(Clone)");
            Animator anim = goTmp.GetComponent<Animator>();
            anim.enabled = false;
            anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/Bg9Stg6MiageMini")) as RuntimeAnimatorController;
            anim.enabled = true;
            anim = null;
            goTmp = null;

            StartCoroutine("scMiageSmall");
        }
        else if (!bCommon && iTalkNo == 23)
        {
            // Talk 23 is the one tapMiage starts in the small state; scMiageKill removes Miage.
            gcGame.setAllNotActive(true);
            StartCoroutine("scMiageKill");
        }
    }

    // ふすまボタン
    public override void tapBg4Fusuma()
    {
        // Each tap flips bBg4FusumaDoorOpen and plays the door tween forward or back; the finish
        // callback is set on every tap, and the lock is set last.
        gcAudio.setOneShot("hiraku");
        if (bBg4FusumaDoorOpen)
        {
            bBg4FusumaDoorOpen = false;
            twpBg4Fusuma.PlayReverse();
        }
        else
        {
            bBg4FusumaDoorOpen = true;
            twpBg4Fusuma.PlayForward();
        }

        tapBg4FusumaOption();
        EventDelegate.Set(twpBg4Fusuma.onFinished, onTwpFusumaEnd);
        gcGame.setAllNotActive(true);
    }

    // ふすまボタン個別処理
    public override void tapBg4FusumaOption()
    {
        
    }

    // 霊視時の個別処理
    public override void setReishiEffectOption()
    {
       
    }

    // 霊視終了時の個別処理
    public override void endReishiEffectOption()
    {
       
    }

    // 霊視終了時の背景ビューに戻る処理の個別処理
    public override void ctrlZmEndViewChgOption()
    {
       
    }

    // Bg1はちょっと特殊コントロール(初期Bg1はあるものとして入る)
    public override void addSetBg1Option()
    {
        // Wa exists only between Kanbari's kill and its own; after talk 50 it is built at y -100
        // with quiet looping sound and its animator running, the same state scWaTeishi leaves it
        // in.
        if (!bWaKill && bKanbariKill)
        {
            goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg1/Stg6Bg1Wa");
            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

            if (bWaFirstTalk)
            {
                goTmp.transform.localPosition = new Vector3(0f, -100f, 0);
                AudioSource asTmp = goTmp.GetComponent<AudioSource>();
                asTmp.volume = 0.2f;
                asTmp.enabled = false;
                asTmp.loop = true;
                asTmp.enabled = true;
                goTmp.GetComponent<Animator>().enabled = true;
            }
        }

        // Ishi2 placed on background 1 is rebuilt whenever the background is.
        if (bBg1IshiSet)
        {
            goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg1/Bg1Stg6Ishi");

            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        }

        goTmp = null;
    }

    // 腕の下のOnigiri用インポートアイテムcollider1のタップ処理
    public void tapWanyuudou()
    {
        // Feeding is handled only after talk 50; any chosen Nigiri leads into this branch and
        // returns.
        if (bWaFirstTalk)
        {
            if (gcItem.chkTargetItemChoice("Nigiri1") || gcItem.chkTargetItemChoice("Nigiri2") || gcItem.chkTargetItemChoice("Nigiri3") ||
                gcItem.chkTargetItemChoice("Nigiri4") || gcItem.chkTargetItemChoice("Nigiri5") || gcItem.chkTargetItemChoice("Nigiri6"))
            {
                gcAudio.setOneShot("cancel");
                // Only one Nigiri is fed per tap, the first chosen one checked from 1 to 6, and
                // its digit is added to strWaNigiriState.
                if (gcItem.chkTargetItemChoice("Nigiri1"))
                {
                    strWaNigiriState += "1";
                    ctrlCostItem(new string[] { "Nigiri1" });
                }
                else if(gcItem.chkTargetItemChoice("Nigiri2"))
                {
                    strWaNigiriState += "2";
                    ctrlCostItem(new string[] { "Nigiri2" });
                }
                else if (gcItem.chkTargetItemChoice("Nigiri3"))
                {
                    strWaNigiriState += "3";
                    ctrlCostItem(new string[] { "Nigiri3" });
                }
                else if (gcItem.chkTargetItemChoice("Nigiri4"))
                {
                    strWaNigiriState += "4";
                    ctrlCostItem(new string[] { "Nigiri4" });
                }
                else if (gcItem.chkTargetItemChoice("Nigiri5"))
                {
                    strWaNigiriState += "5";
                    ctrlCostItem(new string[] { "Nigiri5" });
                }
                else if (gcItem.chkTargetItemChoice("Nigiri6"))
                {
                    strWaNigiriState += "6";
                    ctrlCostItem(new string[] { "Nigiri6" });
                }

                // The second feed decides: "13" or "31" kills Wa with talk 56; any other pair,
                // such as "25", starts talk 54 and everything resets.
                if (2 <= strWaNigiriState.Length)
                {
                    // 握り消費だけどもし2箇所分消費ならboolも消去
                    iHaveNigiriNum = 0;
                    // All six owned flags are cleared with the count at 0, so
                    // setZmBg3ReizoukoOption hides none and the fridge shows all six again.
                    gcItem.clearTargetItemGet("Nigiri1");
                    gcItem.clearTargetItemGet("Nigiri2");
                    gcItem.clearTargetItemGet("Nigiri3");
                    gcItem.clearTargetItemGet("Nigiri4");
                    gcItem.clearTargetItemGet("Nigiri5");
                    gcItem.clearTargetItemGet("Nigiri6");
                    if (strWaNigiriState == "13" || strWaNigiriState == "31")
                    {
                        bWaKill = true;
                        strWaNigiriState = string.Empty;
                        setTalkCtrl(56);
                    }
                    else
                    {
                        strWaNigiriState = string.Empty;
                        setTalkCtrl(54);
                    }
                }
                else
                {
                    // With one Nigiri fed so far, talk 65 asks for the second.
                    setTalkCtrl(65);
                }
                goTmp = null;
                return;
            }
        }

        // With bWaFirstTalk true, one of these first two branches always runs, so the later
        // branches act only before talk 50 has ended.
        if (bWaFirstTalk && !gcItem.chkTargetItemChoice("Nigiri1") && !gcItem.chkTargetItemChoice("Nigiri2") && !gcItem.chkTargetItemChoice("Nigiri3") &&
                !gcItem.chkTargetItemChoice("Nigiri4") && !gcItem.chkTargetItemChoice("Nigiri5") && !gcItem.chkTargetItemChoice("Nigiri6"))
        {
            gcAudio.setOneShot("cancel");
            // Tapping Wa without a chosen Nigiri gives talk 53 if one was already fed, otherwise
            // talk 52.
            if (1 <= strWaNigiriState.Length)
            {
                setTalkCtrl(53);
            }
            else
            {
                setTalkCtrl(52);
            }
        }
        else if (bBg1IshiSet)
        {
            // With Ishi2 placed, Wa's sound is restarted as a loop and it tweens to y -100 over
            // 0.5 seconds; scWaTeishi then holds it there.
            gcGame.setAllNotActive(true);

            goTmp = GameObject.Find("Stg6Bg1Wa(Clone)");
            AudioSource asTmp = goTmp.GetComponent<AudioSource>();
            asTmp.enabled = false;
            asTmp.loop = true;
            asTmp.enabled = true;
            TweenPosition twpTmp = goTmp.GetComponent<TweenPosition>();
            twpTmp.ResetToBeginning();
            twpTmp.to = new Vector3(0f, -100f, 0);
            twpTmp.duration = 0.5f;
            twpTmp.enabled = true;
            twpTmp = null;

            setTalkCtrl(33);
            StartCoroutine("scWaTeishi");
        }
        else if (bWaFirstAppear && gcItem.chkTargetItemChoice("Ishi2"))
        {
            // After talk 34 has ended once, choosing Ishi2 places it here and sets bBg1IshiSet.
            gcAudio.setOneShot("cancel");
            ctrlCostItem(new string[] { "Ishi2" });
            
            goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg1/Bg1Stg6Ishi");

            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

            bBg1IshiSet = true;
        }
        else if (bKanbariKill)
        {
            // Before Ishi2 is placed, Wa's tween is replayed from its start with prefab settings
            // and the lock lifts after 1 second.
            gcGame.setAllNotActive(true);

            goTmp = GameObject.Find("Stg6Bg1Wa(Clone)");
            var asTmp = goTmp.GetComponent<AudioSource>();
            asTmp.enabled = false;
            asTmp.enabled = true;
            TweenPosition twpTmp = goTmp.GetComponent<TweenPosition>();
            twpTmp.ResetToBeginning();
            twpTmp.enabled = true;
            twpTmp = null;

            setTalkCtrl(33);
            StartCoroutine("scWaTuuka");
        }
        goTmp = null;
    }

    /// <summary>
    /// Lifts the lock 1 second after Wa's pass, long enough for its tween to be seen.
    /// </summary>
    private IEnumerator scWaTuuka()
    {
        yield return new WaitForSeconds(1f);

        gcGame.setAllNotActive(false);
    }

    private IEnumerator scWaTeishi()
    {
        // Waits out the 0.5 second lowering tween, then stops it, lowers the volume to 0.2, starts
        // the animator and runs the Wa gallery check.
        yield return new WaitForSeconds(0.5f);

        goTmp = GameObject.Find("Stg6Bg1Wa(Clone)").gameObject;
        goTmp.GetComponent<AudioSource>().volume = 0.2f;
        goTmp.GetComponent<TweenPosition>().enabled = false;
        goTmp.GetComponent<Animator>().enabled = true;
        goTmp = null;

        bool bNew = false;
        if (gcPP.iClearNormal == 1)
        {
            bNew = getBoolChkGetGalleryState("Wa");
        }

        if (bNew)
        {
            gcPP.chkPPGalleryComp();
            setGalleyCutIn("Stg6Wa");
        }
        else {
            gcGame.setAllNotActive(false);
        }
    }

    // 陣ボタン
    public override void tapJin()
    {
        // Aube5 chosen puts it on the Jin via setAubeOnJin(5); any other tap plays the cancel
        // sound and acts as the entrance door.
        if (gcItem.chkTargetItemChoice("Aube5"))
        {
            setAubeOnJin(5);
        }
        else
        {
            gcAudio.setOneShot("cancel");
            tapEntranceDoor();
        }
    }

    // aubeを陣に置いた時の処理
    public void onAube5Set()
    {
        // Lifts the lock and starts talk 58 once Aube5 is on the Jin.
        gcGame.setAllNotActive(false);
        setTalkCtrl(58);
    }

    public void setWaKill()
    {
        StartCoroutine("scWaKill");
    }

    private IEnumerator scWaKill()
    {
        // Waits 1 second, fades the sound over 1 second, waits 1 more, then destroys Wa and starts
        // talk 57.
        yield return new WaitForSeconds(1f);

        gcAudio.stopYoukaiFadeOutSE(1f, false);

        yield return new WaitForSeconds(1f);


        goTmp = GameObject.Find("Stg6Bg1Wa(Clone)").gameObject;
        Destroy(goTmp);
        goTmp = null;

        // 会話
        setTalkCtrl(57);

        // オーディオ停止
        gcAudio.stopOneShot();

        //　操作解放
        gcGame.setAllNotActive(false);
    }

    // Bg3はちょっと特殊コントロール(初期Bg3はあるものとして入る)
    public override void addSetBg3Option()
    {
        // Background 3 always gets the Kami object in this stage.
        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg3/Bg3Stg6Kami");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        goTmp = null;
    }

    // 石を床下から取る
    public override void tapUnderFloorIshi()
    {
        // Guarded by the owned flag so a second tap after pickup does nothing.
        if (!gcItem.chkTargetItemGet("Ishi"))
        {
            ctrlGetItem(new string[] { "Ishi" });
        }
    }

    // ズームビュー上を表示
    public virtual void setZmBg3Kami()
    {
        // The "Kami" zoom view uses ctrlZmStartViewChg(false, true), unlike the floor view's
        // single false.
        gcGame.strZmViewName = "Kami";

        ctrlZmStartViewChg(false ,true);
        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg3/Bg3Stg6ZmKami");

        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

        goTmp = null;
    }

    // 冷蔵庫に移動する時の個別処理
    public override void setZmBg3ReizoukoOption()
    {
        // Fridge contents appear only while Wa lives.
        if (!bWaKill)
        {
            goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg3/Bg3Stg6Onigiri");

            MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

            // Owned Nigiri are hidden from the set; with the count at 0, such as after a second
            // feed, the check is skipped and all six show.
            if (iHaveNigiriNum != 0)
            {
                if (gcItem.chkTargetItemGet("Nigiri1"))
                {
                    goTmp.transform.FindChild("Onigiri1").gameObject.SetActive(false);
                }

                if (gcItem.chkTargetItemGet("Nigiri2"))
                {
                    goTmp.transform.FindChild("Onigiri2").gameObject.SetActive(false);
                }

                if (gcItem.chkTargetItemGet("Nigiri3"))
                {
                    goTmp.transform.FindChild("Onigiri3").gameObject.SetActive(false);
                }

                if (gcItem.chkTargetItemGet("Nigiri4"))
                {
                    goTmp.transform.FindChild("Onigiri4").gameObject.SetActive(false);
                }

                if (gcItem.chkTargetItemGet("Nigiri5"))
                {
                    goTmp.transform.FindChild("Onigiri5").gameObject.SetActive(false);
                }

                if (gcItem.chkTargetItemGet("Nigiri6"))
                {
                    goTmp.transform.FindChild("Onigiri6").gameObject.SetActive(false);
                }
            }
        }
        goTmp = null;
    }

    // 冷蔵庫の中の握りをタップ
    public void tapOnigiri(string[] strArrArg)
    {
        // At most two can be held; the argument is the digit appended to the item name, so "4"
        // takes Nigiri4.
        if (iHaveNigiriNum < 2)
        {
            iHaveNigiriNum++;
            ctrlGetItem(new string[] { "Nigiri" + strArrArg[0] });
        }
    }

    // 冷蔵庫の中の握りが乗ったお皿をタップ
    public void tapReizoukoSara()
    {
        // Putting a chosen Nigiri back on the plate frees a slot, clears its owned flag and shows
        // it in the fridge again; only the first chosen, checked from 1 to 6, is returned.
        goTmp = GameObject.Find("Bg3Stg6Onigiri(Clone)");

        if (gcItem.chkTargetItemChoice("Nigiri1"))
        {
            iHaveNigiriNum--;
            ctrlCostItem(new string[] { "Nigiri1" });
            gcItem.clearTargetItemGet("Nigiri1");
            goTmp.transform.FindChild("Onigiri1").gameObject.SetActive(true);
        }
        else if (gcItem.chkTargetItemChoice("Nigiri2"))
        {
            iHaveNigiriNum--;
            ctrlCostItem(new string[] { "Nigiri2" });
            gcItem.clearTargetItemGet("Nigiri2");
            goTmp.transform.FindChild("Onigiri2").gameObject.SetActive(true);
        }
        else if (gcItem.chkTargetItemChoice("Nigiri3"))
        {
            iHaveNigiriNum--;
            ctrlCostItem(new string[] { "Nigiri3" });
            gcItem.clearTargetItemGet("Nigiri3");
            goTmp.transform.FindChild("Onigiri3").gameObject.SetActive(true);
        }
        else if (gcItem.chkTargetItemChoice("Nigiri4"))
        {
            iHaveNigiriNum--;
            ctrlCostItem(new string[] { "Nigiri4" });
            gcItem.clearTargetItemGet("Nigiri4");
            goTmp.transform.FindChild("Onigiri4").gameObject.SetActive(true);
        }
        else if (gcItem.chkTargetItemChoice("Nigiri5"))
        {
            iHaveNigiriNum--;
            ctrlCostItem(new string[] { "Nigiri5" });
            gcItem.clearTargetItemGet("Nigiri5");
            goTmp.transform.FindChild("Onigiri5").gameObject.SetActive(true);
        }
        else if (gcItem.chkTargetItemChoice("Nigiri6"))
        {
            iHaveNigiriNum--;
            ctrlCostItem(new string[] { "Nigiri6" });
            gcItem.clearTargetItemGet("Nigiri6");
            goTmp.transform.FindChild("Onigiri6").gameObject.SetActive(true);
        }
        goTmp = null;
    }

    // Bg9ドアをあける
    public void tapBg9Door()
    {
        // The door opens only after Miage is killed.
        if (bKillMiage)
        {
            gcGame.setAllNotActive(true);
            gcAudio.setOneShot("hiraku");

            goTmp = GameObject.Find("Bg9Door(Clone)");

            goTmp.GetComponent<TweenPosition>().enabled = true;

            StartCoroutine("scBg9DoorOpen");
        }
    }

    // Bg9DoorOpen待機
    private IEnumerator scBg9DoorOpen()
    {
        yield return new WaitForSeconds(1f);

        // ButtonをActiveにして移動を可能にする
        gcGame.goBg9MoveBtn.SetActive(true);
        // The Bg9 move button is enabled first, so leaving becomes possible once the lock lifts.
        gcAudio.stopOneShot();
        gcGame.setAllNotActive(false);
    }

    // 味下げタップ
    public void tapMiage()
    {
        // The small state is checked first, so once set every tap leads to talk 23.
        if (bMiageSmall) // 小状態は殺せる
        {
            gcAudio.setOneShot("cancel");
            setTalkCtrl(23);
        }
        else if (iMiageSize == 1)
        {
            gcAudio.setOneShot("cancel");
            setTalkCtrl(1);
            iMiageSize = 2;
        }
        else if (iMiageSize == 2)
        {
            gcAudio.setOneShot("cancel");

            goTmp = GameObject.Find("Bg9Stg6Miage(Clone)");
            Animator anim = goTmp.GetComponent<Animator>();
            anim.enabled = false;
            // The next controller is assigned with the animator disabled; setTalkCtrlOption
            // enables it when talk 2 starts.
            anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/Bg9Stg6Miage2")) as RuntimeAnimatorController;
            anim = null;
            goTmp = null;

            setTalkCtrl(2);
            iMiageSize = 3;
        }
        else if (iMiageSize == 3)
        {
            gcAudio.setOneShot("cancel");

            goTmp = GameObject.Find("Bg9Stg6Miage(Clone)");
            Animator anim = goTmp.GetComponent<Animator>();
            anim.enabled = false;
            anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/Bg9Stg6Miage3")) as RuntimeAnimatorController;
            anim = null;
            // From step 3 on the BoxCollider is off, and only scMiageSmall turns it back on.
            goTmp.GetComponent<BoxCollider>().enabled = false;
            goTmp = null;
            setTalkCtrl(2);
            iMiageSize = 4;
        }
        else if (iMiageSize == 4)
        {
            gcAudio.setOneShot("cancel");

            goTmp = GameObject.Find("Bg9Stg6Miage(Clone)");
            Animator anim = goTmp.GetComponent<Animator>();
            anim.enabled = false;
            anim.runtimeAnimatorController = Instantiate(Resources.Load("Anim/Bg9Stg6Miage4")) as RuntimeAnimatorController;
            goTmp.GetComponent<BoxCollider>().enabled = false;
            anim = null;
            goTmp = null;
            setTalkCtrl(2);
        }
    }

    // 味下げサイズ変更時の行動不能待機待ち
    private IEnumerator scMiageSizeChgWait()
    {
        // The 1.5 second wait covers the size animation before input returns.
        yield return new WaitForSeconds(1.5f);

        gcGame.setAllNotActive(false);
    }

    // 霊視終了時の待機
    private IEnumerator scReishiEndWait()
    {
        yield return new WaitForSeconds(1f);

        gcGame.setAllNotActive(false);
    }

    // 艦鳥復活開始～kaisou
    private IEnumerator scKaisouStart()
    {
        // View buttons are turned off, then after 0.5 seconds the sound plays and after 1 more
        // second the flash is shown on panel 2; this coroutine does not lift the lock.
        ctrlViewChgOff();
        yield return new WaitForSeconds(0.5f);

        gcAudio.setOneShot("kaisou");

        yield return new WaitForSeconds(1f);

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg9/KaisouFlash");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel2, "Under");

        goTmp.GetComponent<TweenColor>().enabled = true;

        goTmp = null;
    }

    // 艦鳥復活開始フェードイン
    public void setKaisouStartOpt()
    {
        StartCoroutine("scKaisouStartOpt");
    }

    private IEnumerator scKaisouStartOpt()
    {
        // After 0.2 seconds a black fade from 0 to 1 over 3 seconds starts, ending in
        // endKaisouStartFadeIn.
        yield return new WaitForSeconds(0.2f);

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/BlackFadeIn");

        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");

        TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
        twaTmp.from = 0;
        twaTmp.to = 1;
        twaTmp.duration = 3;
        EventDelegate.Set(twaTmp.onFinished, endKaisouStartFadeIn);
        twaTmp.enabled = true;
        twaTmp = null;

        // The lock is lifted only long enough to start non-tap talk 4, then view buttons are
        // turned off and the lock is set again.
        gcGame.setAllNotActive(false);
        setTalkCtrlNonTap(false, 4);
        ctrlViewChgOff();
        gcGame.setAllNotActive(true);
    }

    // 艦鳥復活開始fadeinEnd
    public void endKaisouStartFadeIn()
    {
        // At full black, view and background objects are destroyed by tag, panel 4 is hidden and
        // the memory scene is built before fading back in.
        gcAudio.setBgm("gallery", 0.5f);
        MyLibrary.MyMethod.setDestroyTag("DestroyViewChg");
        MyLibrary.MyMethod.setDestroyTag("BgScript");
        Resources.UnloadUnusedAssets();

        setTalkInit();

        gcGame.goPanel4.SetActive(false);
        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Memory/MemoryBg");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        goTmp = null;
        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Memory/MemoryBubble");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        goTmp = null;

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/BlackFadeOut");

        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");

        TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
        // The fade-out starts only when it is enabled below, after the old fade-in is destroyed;
        // setKiasouStart2 then replaces this callback.
        EventDelegate.Set(twaTmp.onFinished, setKiasouStart2);
        twaTmp.from = 1;
        twaTmp.to = 0;
        twaTmp.duration = 3;

        goTmp = GameObject.Find("BlackFadeIn(Clone)");
        Destroy(goTmp);
        goTmp = null;
        twaTmp.enabled = true;

        gcGame.setAllNotActive(false);
    }

    public void setKiasouStart2()
    {
        // EventDelegate.Set replaces the fade-out's finish list, so the next finish runs
        // endKaisouStartFadeOut rather than this method again.
        goTmp = GameObject.Find("BlackFadeOut(Clone)");
        TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
        twaTmp.enabled = true;
        EventDelegate.Set(twaTmp.onFinished, endKaisouStartFadeOut);
        twaTmp = null;
        goTmp = null;
    }

    // 艦鳥復活開始fadeOutEnd
    public void endKaisouStartFadeOut()
    {
        goTmp = GameObject.Find("BlackFadeOut(Clone)");
        Destroy(goTmp);
        goTmp = null;
        gcGame.setAllNotActive(false);

        // The talk tap object is shown again before talk 67 because talk state was reset in
        // endKaisouStartFadeIn.
        C_TALKWINDOW.goTap.SetActive(true);
        setTalkCtrl(67);
    }

    // FlashDestroy
    public void destroyKaisouFlash()
    {
        goTmp = GameObject.Find("KaisouFlash(Clone)");
        Destroy(goTmp);
        goTmp = null;
    }

    // Bg4Memory第1手前
    public void endMemoryHand()
    {
        gcGame.setAllNotActive(false);
    }

    // Bg4Memory第1手後
    public void endMemoryHand2()
    {
        StartCoroutine("scMemoryHand2");
    }

    // Bg4Memory第1手後硬直
    private IEnumerator scMemoryHand2()
    {
        yield return new WaitForSeconds(1f);

        gcGame.setAllNotActive(false);
        setTalkCtrl(11);
    }

    // 攪拌対戦
    public void endKaisouComeBack()
    {
        // Memory-tagged objects are removed while the screen is black, before KaisouComeBack is
        // shown.
        MyLibrary.MyMethod.setDestroyTag("Memory");

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Memory/KaisouComeBack");

        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        goTmp = null;

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/BlackFadeOut");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");
        TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
        // The fade back out takes 1 second, against the 3 seconds the fade-in was given.
        twaTmp.duration = 1f;
        twaTmp.enabled = true;

        goTmp = GameObject.Find("BlackFadeIn(Clone)");
        Destroy(goTmp);
        goTmp = null;

        gcGame.setAllNotActive(false);

        setTalkCtrl(12);
    }

    // 攪拌対戦2
    private IEnumerator scendKaisouComeBack()
    {
        yield return new WaitForSeconds(2f);
        // Mabuta's animator starts 2 seconds after talk 12 begins; endMabuta lifts the lock 4
        // seconds later.
        GameObject.Find("KaisouComeBack(Clone)/Mabuta").GetComponent<Animator>().enabled = true;
        StartCoroutine("endMabuta");
    }

    private IEnumerator endMabuta()
    {
        yield return new WaitForSeconds(4f);
        gcGame.setAllNotActive(false);
    }

    // 攪拌完全バック
    public void endKaisouPerfectBack()
    {
        // Returning from the memory scene restores panel 4, bgm03 and background 4 under the black
        // screen, then fades out into endKaisouPerfectBack2.
        MyLibrary.MyMethod.setDestroyTag("Memory");
        gcAudio.setBgm("bgm03", 0.5f);
        gcGame.goPanel4.SetActive(true);
        setBg(4);

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/BlackFadeOut");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel5, "Under");
        TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();

        goTmp = GameObject.Find("BlackFadeIn(Clone)");
        Destroy(goTmp);
        goTmp = null;

        EventDelegate.Set(twaTmp.onFinished, endKaisouPerfectBack2);
        twaTmp.enabled = true;
        twaTmp = null;
    }

    // Endもう一つ
    public void endKaisouPerfectBack2()
    {
        // bKaisou is set here only, so the next time talk 3 ends at step 4 it leads to talk 21;
        // bgm02 starts at 0.2.
        bKaisou = true;
        goTmp = GameObject.Find("BlackFadeOut(Clone)");
        Destroy(goTmp);
        goTmp = null;

        gcGame.setAllNotActive(false);

        setTalkCtrl(13);
        gcAudio.setBgm("bgm02", 0.2f);
    }

    // 味下げが小になるまで待つ
    private IEnumerator scMiageSmall()
    {
        // The flag is set before the wait, but the collider stays off for the 3.5 seconds, so taps
        // only reach tapMiage afterward.
        bMiageSmall = true;
        yield return new WaitForSeconds(3.5f);

        GameObject.Find("Bg9Stg6Miage(Clone)").gameObject.GetComponent<BoxCollider>().enabled = true;

        gcGame.setAllNotActive(false);
    }

    // 味下げが死亡
    private IEnumerator scMiageKill()
    {
        // bKillMiage is set first; the object tweens away for 1 second, the sound fades over 1
        // second with an alpha fade from 1 to 0, and the lock lifts 1.1 seconds later, after the
        // fade.
        bKillMiage = true;

        gcAudio.playYoukaiFadeOutSE();

        goTmp = GameObject.Find("Bg9Stg6Miage(Clone)");
        goTmp.GetComponent<Animator>().enabled = false;
        goTmp.GetComponent<TweenPosition>().enabled = true;
        goTmp = null;

        yield return new WaitForSeconds(1f);

        gcAudio.stopYoukaiFadeOutSE(1f, false);

        goTmp = GameObject.Find("Bg9Stg6Miage(Clone)");
        TweenAlpha twaTmp = goTmp.GetComponent<TweenAlpha>();
        twaTmp.from = 1f;
        twaTmp.to = 0f;
        twaTmp.duration = 1f;
        twaTmp.enabled = true;

        yield return new WaitForSeconds(1.1f);

        gcGame.setAllNotActive(false);
    }

    // 艦鳥インポートアイテムコリドー
    public void tapKanbari()
    {
        // Tapping Kanbari while it lives starts talk 25.
        if (!bKanbariKill)
        {
            gcAudio.setOneShot("cancel");
            setTalkCtrl(25);
        }
    }
    
    // Bg7の関数Start**********************
    // Bg7Ishi
    public void tapBg7Stg6Ishi()
    {
        // Ishi2 can be taken from the lid only after Kanbari is killed.
        if (bKanbariKill)
        {
            ctrlGetItem(new string[] {"Ishi2"});
        }
    }

    // Bg7Himo
    public override void tapBg7Himo()
    {
        // Pulling acts only after the kill or with Ishi on the lid; with Ishi set and talk 31 not
        // yet ended, talk 30 is started instead of flushing.
        if (bKanbariKill || bBg7IshiSet)
        {
            if (bBg7IshiSet && !bKanbarikillTalk)
            {
                setTalkCtrl(30);
            }
            else
            {
                gcGame.setAllNotActive(true);

                goTmp = GameObject.Find("Bg7Himo(Clone)").gameObject;
                goTmp.GetComponent<TweenPosition>().ResetToBeginning();
                goTmp.GetComponent<TweenPosition>().Play();
                goTmp = null;

                goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Water");
                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
                goTmp = null;

                gcAudio.setOneShot("kawaya2");
            }
        }
    }

    /// <summary>
    /// The flush's end lifts the lock; with Ishi on the lid it stops the lid and stone tweens and
    /// marks Kanbari killed.
    /// </summary>
    public override void endBg7Water()
    {
        gcAudio.stopOneShot();
        gcGame.setAllNotActive(false);

        if (bBg7IshiSet)
        {
            goTmp = GameObject.Find("Bg7Futa(Clone)");
            goTmp.GetComponent<TweenPosition>().enabled = false;
            goTmp.GetComponent<AudioSource>().enabled = false;
            goTmp = GameObject.Find("Bg7Stg6Ishi(Clone)");
            goTmp.GetComponent<TweenPosition>().enabled = false;

            bKanbariKill = true;
        }
    }

    // Bg7Futa
    public override void tapBg7Futa()
    {
        // With Ishi on the lid, taps and the Update timer are ignored.
        if (bBg7IshiSet)
        {
            return;
        }

        // While Kanbari lives, any lid open marks it shown, zeroes the timer and closes an open
        // item zoom first.
        if (!bKanbariKill)
        {
            bKanbariAppear = true;
            fBg7StayTime = 0f;

            if (gcGame.bZmItem)
            {
                setTalkEndItemZoom(new string[] { gcGame.strNowZmItemName });
            }
        }

        goTmp = GameObject.Find("Bg7Futa(Clone)");
        goTmp.GetComponent<AudioSource>().enabled = false;
        goTmp = null;

        // Ishi can be placed only after talk 26's first end; Ishi is used before Ishi2 if both are
        // chosen.
        if (!bKanbariKill && bKanbariFirstTalk)
        {
            if (gcItem.chkTargetItemChoice("Ishi") || gcItem.chkTargetItemChoice("Ishi2"))
            {
                bBg7IshiSet = true;
                gcGame.setAllNotActive(true);
                gcAudio.setOneShot("tukemono");

                if (gcItem.chkTargetItemChoice("Ishi"))
                {
                    ctrlCostItem(new string[] { "Ishi" });
                }
                else if (gcItem.chkTargetItemChoice("Ishi2"))
                {
                    ctrlCostItem(new string[] { "Ishi2" });
                }

                goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Stg6Ishi");
                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

                goTmp = GameObject.Find("Bg7Futa(Clone)");
                goTmp.GetComponent<TweenPosition>().enabled = true;
                goTmp.GetComponent<AudioSource>().enabled = true;
                goTmp = null;

                StartCoroutine("scKanbariFutaClose");
            }
            else
            {
                gcGame.setAllNotActive(true);
                gcAudio.setOneShot("kawaya1");
                StartCoroutine("scTapBg7FutaOpt");
            }
        }
        else
        {
            gcGame.setAllNotActive(true);
            gcAudio.setOneShot("kawaya1");
            StartCoroutine("scTapBg7FutaOpt");
        }
    }

    private IEnumerator scTapBg7FutaOpt()
    {
        yield return new WaitForSeconds(0.5f);

        // bBg7FutaOpen is flipped after 0.5 seconds; closing removes Aube5 if not yet owned, so
        // each reopen creates it again.
        if (bBg7FutaOpen)
        {
            bBg7FutaOpen = false;

            if (!gcItem.chkTargetItemGet("Aube5"))
            {
                goTmp = GameObject.Find("Bg7Stg6Aube5(Clone)");
                Destroy(goTmp);
            }

            GameObject.Find("Bg7Futa(Clone)").GetComponent<UISprite>().spriteName = "bg7futa1";

            yield return new WaitForSeconds(0.5f);

            gcGame.setAllNotActive(false);
        }
        else
        {
            bBg7FutaOpen = true;
            GameObject.Find("Bg7Futa(Clone)").GetComponent<UISprite>().spriteName = "bg7futa2";

            // While Kanbari lives, opening shows its body and head, and the lock stays on until
            // setHototogisuAlphaEnd.
            if (!bKanbariKill)
            {
                gcGame.setAllNotActive(true);
                gcAudio.playYoukaiAppearSE();

                goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Stg6KanbariBody");
                MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

                StartCoroutine("scKanbariAppear");
            }
            else
            {
                if (!gcItem.chkTargetItemGet("Aube5"))
                {
                    goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Stg6Aube5");
                    MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
                }
                yield return new WaitForSeconds(0.5f);
                gcGame.setAllNotActive(false);
            }
        }
        goTmp = null;
    }

    private IEnumerator scKanbariAppear()
    {
        // The head follows 1.5 seconds after the body, once the body tween is stopped.
        yield return new WaitForSeconds(1.5f);

        goTmp = GameObject.Find("Bg7Stg6KanbariBody(Clone)").gameObject;
        goTmp.GetComponent<TweenPosition>().enabled = false;

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Stg6KanbariHead");
        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

        TweenPosition twpTmp = goTmp.GetComponent<TweenPosition>();
        EventDelegate.Set(twpTmp.onFinished, setHototogisu);
        twpTmp.enabled = true;

        goTmp = null;
        twpTmp = null;
    }

    public void setHototogisu()
    {
        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Stg6Hototogisu");

        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");
        TweenPosition twpTmp = goTmp.GetComponent<TweenPosition>();
        TweenScale twsTmp = goTmp.GetComponent<TweenScale>();
        EventDelegate.Set(twpTmp.onFinished, setHototogisuAlpha);
        twpTmp.enabled = true;
        twsTmp.enabled = true;

        twpTmp = null;
        goTmp = null;

        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Bg7/Bg7Stg6KanbariHeadPingPong");

        MyLibrary.MyMethod.setParrent(ref goTmp, ref gcGame.goPanel1, "Under");

        // The ping-pong head's tween is fetched before goTmp is reused to destroy the first head,
        // then enabled.
        twpTmp = goTmp.GetComponent<TweenPosition>();

        goTmp = GameObject.Find("Bg7Stg6KanbariHead(Clone)");
        Destroy(goTmp);
        goTmp = null;

        twpTmp.enabled = true;
        twpTmp = null;
    }

    public void setHototogisuAlpha()
    {
        setHototogisuAlphaEnd();
    }

    public void setHototogisuAlphaEnd()
    {
        bool bNew = false;
        if (gcPP.iClearNormal == 1)
        {
            bNew = getBoolChkGetGalleryState("Kanbari");
        }

        if (bNew)
        {
            // A new gallery entry fades the appear sound over 4 seconds and keeps the lock for the
            // cut-in; otherwise it fades over 0.5 seconds with true and lifts the lock.
            gcAudio.stopYoukaiAppearSE(4f, false);
            gcPP.chkPPGalleryComp();
            setGalleyCutIn("Stg6Kanbari");
        }
        else
        {
            gcAudio.stopYoukaiAppearSE(0.5f, true);
            gcGame.setAllNotActive(false);
        }
    }

    private IEnumerator scKanbariFutaClose()
    {
        // One second after Ishi is placed, the lock lifts and talk 29 starts.
        yield return new WaitForSeconds(1f);
        gcGame.setAllNotActive(false);
        setTalkCtrl(29);
    }
}
