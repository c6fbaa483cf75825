/*
 * Runs stage four's scripted puzzle. A set of boolean progress flags records how far the player
 * has got with the four Bg3 prefabs (Futakuti, Kujimuna, Neko, Sara) and the Bg4 Noppera prefab.
 * The overridden hooks read those flags to choose which prefabs to spawn when a background is
 * rebuilt, which talk number to play on a tap, and what follows when a talk ends. Taps during
 * spirit sight start reveals that fade the previews from 0.3 to full alpha. Tween finish callbacks
 * then chain into coroutines that wait, fade effects and release input. Item pickup, item choice
 * and talk-end hooks route specific item names and talk numbers into these sequences; a talk-end
 * for talk 51 clears the stage. The inherited goTmp serves as a scratch reference that is reset to
 * null after most uses.
 */
using UnityEngine;
using MyLibrary;
using System.Collections;

public class Stg4 : StgBase
{
//******** 初期設定開始

    // ********表示背景オブジェクト
        GameObject goBg2MoveBtnBg6;

    // ********変数系

        // 共通
        bool bTitleEnd;

        // 各ステージ
        bool bReishiBg3SE;
        /// <summary>
        /// Becomes true on the first Bg3 ghost tap. From then on addSetBg3Option respawns the four
        /// ghosts on every rebuild, and the spirit-sight hooks stop creating and destroying
        /// previews on background 3.
        /// </summary>
        bool bReishiBg3;
        /// <summary>
        /// Talk1 to Talk4 are the steps tapBg3Monster walks through: Talk1 is set with talk 1,
        /// Talk2 when the first fish is placed, Talk3 only when a fish is placed while spirit sight
        /// is on, and Talk4 with talk 15.
        /// </summary>
        bool bBg3MonsterTalk1;
        bool bBg3MonsterTalk2;
        bool bBg3MonsterTalk3;
        bool bBg3MonsterTalk4;
        /// <summary>
        /// Set in setBg3YoukaiKillStart. It switches addSetBg3Option from spawning the ghosts to
        /// spawning the Zoukin pickup, which stays until the item is owned.
        /// </summary>
        bool bKillBg3Monster;
        /// <summary>
        /// Both fridge flags are advanced only by setZmBg3ReizoukoOption, after the eat scene: the
        /// first needs Talk4 without Talk5, the second needs the first plus Talk5.
        /// </summary>
        bool bReizoukoNonSakana;
        bool bReizoukoNonSakana2;
        /// <summary>
        /// Talk5 is set together with talk 18, and Talk6 together with talk 22.
        /// </summary>
        bool bBg3MonsterTalk5;
        bool bBg3MonsterTalk6;
        /// <summary>
        /// Set at the start of scFutakutiEat. Until then, opening the fridge zoom spawns the fish
        /// prefab instead of advancing the fridge flags.
        /// </summary>
        bool bFutakutiEatLook;
        /// <summary>
        /// Cleared either by a background tab change or by endNopperaAppear once the appear fade
        /// has finished, so a later tab change no longer cuts audio.
        /// </summary>
        bool bReishiNopperaSE;
        /// <summary>
        /// Noppera counterparts of the Bg3 flags: reveal, first talk (27) and defeat (set in
        /// setNopperaKill after the fade-out).
        /// </summary>
        bool bReishiNoppera;
        bool bNopperaTalk1;
        bool bKillNoppera;

//******** 初期設定終了

// ********************************
// ********* StgCtrl処理開始 *********
// ********************************

    public override void StgAwake()
    {
        // Looked up by child name under gcGame.goBg2MoveBtn.
        this.goBg2MoveBtnBg6 = gcGame.goBg2MoveBtn.transform.FindChild("Bg6Move").gameObject;
    }

    // タイトルの会話終了時のアクション
    public override void setTitleEndAct()
    {
        // Recording the flag here lets later calls to ctrlViewChgBtn2 re-enable the button after a
        // background change.
        this.bTitleEnd = true;
        gcGame.goBg2MoveBtn.SetActive(true);
    }

        // 背景ボタンの制御
        public override void ctrlViewChgBtn2()
        {
            // The left arrow calls setBg with argument "1" and the right arrow calls it with "3",
            // both on the SceneManager target, so this footer leads to backgrounds 1 and 3.
            gcGame.c_Footer.goLeft.SetActive(true);
            MyMethod.setBm(ref gcGame.c_Footer.goLeft, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] { "1" });
            gcGame.c_Footer.goRight.SetActive(true);
            MyMethod.setBm(ref gcGame.c_Footer.goRight, "setBg", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, new string[] { "3" });

            // Before the title dialogue ends, this method leaves the move button's active state
            // untouched.
            if (this.bTitleEnd)
            {
                gcGame.goBg2MoveBtn.SetActive(true);
            }
        }

        // 背景タブ時のオプション
        public override void ctrlViewChgBtnOption(int iBgNum)
        {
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

            // Runs for every iBgNum, because the switch above does nothing. If either reveal sound
            // is still flagged, one-shot audio is stopped and both flags are cleared, so the
            // appear sound does not carry into the next view.
            if (this.bReishiBg3SE || this.bReishiNopperaSE)
            {
                this.bReishiNopperaSE = false;
                this.bReishiBg3SE = false;

                this.gcAudio.stopOneShot();
            }
        }

        // ビュー調整
        public override void addSetBg1Option()
        {
            
        }
        public override void addSetBg2Option()
        {
            
        }
        public override void addSetBg3Option()
        {
            // While revealed and not yet defeated, all four ghosts are respawned without the 0.3
            // alpha tint that setReishiEffectOption applies to previews. After the defeat, only
            // the Zoukin pickup is shown, and only until gcItem reports it as obtained.
            if (this.bReishiBg3 && !this.bKillBg3Monster)
            {
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Futakuti");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Kujimuna");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Neko");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Sara");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
            }
            else if (this.bKillBg3Monster && !this.gcItem.chkTargetItemGet("Zoukin"))
            {
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Zoukin");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
            }
        }
        public override void addSetBg4Option()
        {
            // Same pattern for background 4: Noppera stays while it is revealed and not yet
            // defeated; after the defeat, the Aube3 pickup shows until it is obtained.
            if (this.bReishiNoppera && !this.bKillNoppera)
            {
                this.goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg4Noppera");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
            }
            else if (this.bKillNoppera && !this.gcItem.chkTargetItemGet("Aube3"))
            {
                this.goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg4Aube3");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
            }
        }
        public override void addSetBg5Option()
        {
            
        }
        public override void addSetBg6Option()
        {
            
        }
        public override void addSetBg8Option()
        {
            // Background 8 gets the open-door prefab on every rebuild in this stage, with no flag
            // check.
            this.goTmp = MyMethod.setInstantiate("Game/Bg8/Bg8OpenDoor");
            MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
            this.goTmp = null;
        }

        // 表示アイテム削除
        public override void destroyViewItem(string strItemName)
        {
            // Removes the world object of a just-taken item. The lookup names assume the instance
            // carries the prefab name plus Unity's "(Clone)" suffix. Sakana has nothing to remove
            // here, and unknown names fall through.
            switch (strItemName)
            {
                case "Sakana":
                    break;

                case "Zoukin":
                    this.goTmp = GameObject.Find("Bg3Stg4Zoukin(Clone)");
                    Destroy(this.goTmp);
                    this.goTmp = null;
                    break;

                case "Aube3":
                    this.goTmp = GameObject.Find("Bg4Stg4Aube3(Clone)");
                    Destroy(this.goTmp);
                    this.goTmp = null;
                    break;
            }
            // Called for every item name, including Sakana and names the switch does not handle.
            Resources.UnloadUnusedAssets();
        }

        // アイテム取得時の制御
        public override void ctrlGetItem(string[] strArrArg)
        {
            // Only strArrArg[0] is read. The order is: register the item, add it to the zoom list,
            // remove its world object, refresh the zoom view, then play the item's talk (Sakana
            // 10, Zoukin 26, Aube3 46).
            this.gcItem.getItemCommon(strArrArg[0]);
            this.gcItem.setZmItem(strArrArg[0]);

            this.destroyViewItem(strArrArg[0]);

            this.ctrlViewChgZmItem();

            switch (strArrArg[0])
            {
            case "Sakana":
                this.setTalkCtrl(10, false);
                break;

            case "Zoukin":
                this.setTalkCtrl(26, false);
                break;

            case "Aube3":
                this.setTalkCtrl(46, false);
                break;
            }
        }

        // マジカルアイテム選択時の制御
        public override void ctrlZmItemChoiceOption(string strItemName)
        {
            // Selecting one of this stage's items in the item view plays talk 52, 53 or 54 through
            // setTalkCtrlNonTap with true as its first argument; other names do nothing.
            switch (strItemName)
            {
            case "Sakana":
                this.setTalkCtrlNonTap(true, 52, false);
                break;

            case "Zoukin":
                this.setTalkCtrlNonTap(true, 53, false);
                break;

            case "Aube3":
                this.setTalkCtrlNonTap(true, 54, false);
                break;
            }
        }

        // 会話終了時の制御
        public override void setTalkEnd(string[] strArrArg)
        {
            // The talk state is reset and the tap catcher hidden first. Then either the zoom item
            // view or the current background's buttons are restored, and only after that does the
            // stage-specific follow-up run.
            this.setTalkInit();
            this.goTalkTapEmpty.SetActive(false);

            if (this.gcGame.bZmItem)
            {
                this.ctrlViewChgZmItem();
            }
            else
            {
                this.ctrlViewChgBtn(this.iNowBgNum, 
                    false, 
                    false);
            }

            this.setTalkEndOption(strArrArg);
        }

        // 会話終了時の制御
        public override void setTalkEndOption(string[] strArrArg)
        {
            // strArrArg[0] is the talk number as a string. The follow-up only happens when
            // strArrArg[1] is "0": talk "25" starts the Bg3 kill sequence and talk "51" clears the
            // stage.
            if ("0" == strArrArg[1])
            {
                if (strArrArg[0] == "25")
                {
                    this.setBg3YoukaiKillStart();
                }
                else if (strArrArg[0] == "51")
                {
                    this.setStgClear();
                }
            }
        }

        // 会話制御(ステージ固有)
        public override void setTalkCtrlOption(int iTalkNo, bool bCommon = false)
        {
            // Sakana後空白
            if (!bCommon && iTalkNo == 12)
            {
                // Every branch below requires bCommon to be false, so shared talks with the same
                // number trigger no stage effects. Talk 12 shows Kujimuna's Bikkuri child and
                // removes the placed fish; talk 13 hides Bikkuri again.
                this.goTmp = GameObject.Find("Bg3Stg4Kujimuna(Clone)");
                this.goTmp.transform.FindChild("Bikkuri").gameObject.SetActive(true);
                this.goTmp = null;
                this.goTmp = GameObject.Find("Bg3Stg4Sakana(Clone)");
                Destroy(this.goTmp);
                this.goTmp = null;
            }
            // 空白タップアウト
            else if (!bCommon && iTalkNo == 13)
            {
                this.goTmp = GameObject.Find("Bg3Stg4Kujimuna(Clone)");
                this.goTmp.transform.FindChild("Bikkuri").gameObject.SetActive(false);
                this.goTmp = null;
            }
            else if (!bCommon && iTalkNo == 25)
            {
                // Talk 25 poses Neko. Its Animator is disabled first so it cannot overwrite the
                // pose. Body, ForlHand and KnifeHand then get zero world rotation and fixed local
                // positions, for example Body at (261, -200, 0).
                this.goTmp = GameObject.Find("Bg3Stg4Neko(Clone)");
                this.goTmp.GetComponent<Animator>().enabled = false;
                this.goTmp.transform.FindChild("AngryFace").gameObject.SetActive(true);

                this.goTmp.transform.FindChild("Body").gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
                this.goTmp.transform.FindChild("Body").gameObject.transform.localPosition = new Vector3(261, -200, 0);

                this.goTmp.transform.FindChild("ForlHand").gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
                this.goTmp.transform.FindChild("ForlHand").gameObject.transform.localPosition = new Vector3(258, -84, 0);

                this.goTmp.transform.FindChild("KnifeHand").gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
                this.goTmp.transform.FindChild("KnifeHand").gameObject.transform.localPosition = new Vector3(308, -112, 0);


                // In the same talk, Futakuti shows its sweat child and starts its position tween.
                // Talk 25 ending later triggers setBg3YoukaiKillStart through setTalkEndOption.
                this.goTmp = GameObject.Find("Bg3Stg4Futakuti(Clone)");
                this.goTmp.transform.FindChild("SweatParrent").gameObject.SetActive(true);
                this.goTmp.GetComponent<TweenPosition>().enabled = true;
                this.goTmp = null;

            }
            // ノッペラ飛び出す
            else if (!bCommon && iTalkNo == 41)
            {
                // Talk 41 blocks input and starts the alpha tween on Noppera's Face child.
                // scNopperaFaceoff removes the cloth child after 1 second and releases input.
                this.gcGame.setAllNotActive(true);
                this.goTmp = GameObject.Find("Bg4Stg4Noppera(Clone)");
                this.goTmp.transform.FindChild("Face").gameObject.GetComponent<TweenAlpha>().enabled = true;
                StartCoroutine("scNopperaFaceoff");
            }
            // F2移動
            else if (!bCommon && iTalkNo == 42)
            {
                // Talk 42 stops Noppera's position tween and pins local x to 0 while keeping y and
                // z.
                this.goTmp = GameObject.Find("Bg4Stg4Noppera(Clone)");
                this.goTmp.GetComponent<TweenPosition>().enabled = false;
                this.goTmp.transform.localPosition = new Vector3(0,
                    this.goTmp.transform.localPosition.y,
                    this.goTmp.transform.localPosition.z);
            }
            // アオイロアイテム出現とノッペラ消滅
            else if (!bCommon && iTalkNo == 43)
            {
                // Talk 43 blocks input, spawns the Aube3 pickup and fades Noppera from 1 to 0 over
                // 2 seconds. The finish callback setNopperaKill marks the defeat and releases
                // input 1 second later.
                this.gcGame.setAllNotActive(true);
                this.goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg4Aube3");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;

                this.goTmp = GameObject.Find("Bg4Stg4Noppera(Clone)");
                this.gcAudio.playYoukaiFadeOutSE();
                TweenAlpha twa = this.goTmp.GetComponent<TweenAlpha>();
                twa.ResetToBeginning();
                twa.from = 1;
                twa.to = 0;
                twa.duration = 2f;
                // EventDelegate.Set replaces the tween's existing onFinished list, so the callback
                // fires once per finish rather than stacking on reuse.
                EventDelegate.Set(twa.onFinished, new EventDelegate.Callback(this.setNopperaKill));
                twa.enabled = true;
            }
            // Runs after every branch, including when no talk number matched.
            this.goTmp = null;
        }

        // 背景制御(庭)
        public override void tapBg4Fusuma()
        {
            // Each tap flips bBg4FusumaDoorOpen and plays the door tween forward when opening or
            // in reverse when closing. The finish callback is rebound to onTwpFusumaEnd and input
            // is blocked after the tween starts.
            this.gcAudio.setOneShot("hiraku");
            if (this.bBg4FusumaDoorOpen)
            {
                this.bBg4FusumaDoorOpen = false;
                this.twpBg4Fusuma.PlayReverse();
            }
            else
            {
                this.bBg4FusumaDoorOpen = true;
                this.twpBg4Fusuma.PlayForward();
            }
            this.tapBg4FusumaOption();

            EventDelegate.Set(this.twpBg4Fusuma.onFinished, new EventDelegate.Callback(this.onTwpFusumaEnd));
            this.gcGame.setAllNotActive(true);
        }

        // 背景制御(庭)
        public override void tapBg4FusumaOption()
        {
            
        }

        // 霊視発見される対象生成関連
        public override void setReishiEffectOption()
        {
            // Previews while spirit sight is active and nothing has been revealed yet. On
            // background 3, four ghosts are spawned at alpha 0.3, and Futakuti and Neko also get
            // their scale tweens enabled. On background 4, Noppera is treated the same way.
            if (this.iNowBgNum == 3 && !this.bReishiBg3)
            {
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Futakuti");
                this.goTmp.GetComponent<TweenScale>().enabled = true;
                this.goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.3f);
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Kujimuna");
                this.goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.3f);
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Neko");
                this.goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.3f);
                this.goTmp.GetComponent<TweenScale>().enabled = true;
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Sara");
                this.goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.3f);
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
            }
            else if (this.iNowBgNum == 4 && !this.bReishiNoppera)
            {
                this.goTmp = MyMethod.setInstantiate("Game/Bg4/Bg4Stg4Noppera");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.3f);
                this.goTmp.GetComponent<TweenScale>().enabled = true;
                this.goTmp = null;
            }
        }

        /// <summary>
        /// Mirrors setReishiEffectOption under the same conditions. When sight ends without a
        /// reveal, the preview instances are destroyed by name. After a reveal neither hook touches
        /// them, so they persist.
        /// </summary>
        public override void endReishiEffectOption()
        {
            if (this.iNowBgNum == 3 && !this.bReishiBg3)
            {
                this.goTmp = GameObject.Find("Bg3Stg4Futakuti(Clone)");
                Destroy(this.goTmp);
                this.goTmp = null;
                this.goTmp = GameObject.Find("Bg3Stg4Kujimuna(Clone)");
                Destroy(this.goTmp);
                this.goTmp = null;
                this.goTmp = GameObject.Find("Bg3Stg4Neko(Clone)");
                Destroy(this.goTmp);
                this.goTmp = null;
                this.goTmp = GameObject.Find("Bg3Stg4Sara(Clone)");
                Destroy(this.goTmp);
                this.goTmp = null;
            }
            else if (this.iNowBgNum == 4 && !this.bReishiNoppera)
            {
                this.goTmp = GameObject.Find("Bg4Stg4Noppera(Clone)");
                Destroy(this.goTmp);
                this.goTmp = null;
            }
        }

        public override void tapJin()
        {
            // With Aube3 selected, it is placed on the jin via setAubeOnJin(3). Otherwise the
            // cancel sound plays and the tap is handled as the entrance door.
            if (this.gcItem.chkTargetItemChoice("Aube3"))
            {
                this.setAubeOnJin(3);
            }
            else
            {
                this.gcAudio.setOneShot("cancel");
                this.tapEntranceDoor();
            }
        }

        public override void ctrlZmEndViewChgOption()
        {
            if (this.bReizoukoNonSakana && !this.bReizoukoNonSakana2)
            {
            }
            else if (this.bReizoukoNonSakana && this.bReizoukoNonSakana2 && !this.bKillBg3Monster)
            {
            }
        }

        /// <summary>
        /// Opening the fridge zoom spawns the fish on every open before the eat scene. After the
        /// eat scene, it advances one flag per open. Example: Talk4 set, open fridge,
        /// bReizoukoNonSakana becomes true; tap ghost, talk 18 sets Talk5; open fridge,
        /// bReizoukoNonSakana2 becomes true; tap ghost, talk 22.
        /// </summary>
        public override void setZmBg3ReizoukoOption()
        {
            if (!this.bFutakutiEatLook)
            {
                this.goTmp = MyMethod.setInstantiate("Game/Bg3/BgZm3ReizoukoSakana");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;
            }
            else if (this.bBg3MonsterTalk4 && !this.bReizoukoNonSakana && !this.bBg3MonsterTalk5)
            {
                this.bReizoukoNonSakana = true;
            }
            else if (this.bReizoukoNonSakana && !this.bReizoukoNonSakana2 && this.bBg3MonsterTalk5)
            {
                this.bReizoukoNonSakana2 = true;
            }
        }

        // 妖怪タップ時の制御
        public void tapBg3Monster()
        {
            // 霊視状態にする
            if (!this.bReishiBg3)
            {
                // First tap reveals. The Find calls depend on the preview instances from
                // setReishiEffectOption, the only place in this class that creates them while
                // bReishiBg3 is false. Each alpha tween is disabled and reset before its from/to
                // values are changed, so the fade restarts cleanly at 0.3.
                this.gcGame.setAllNotActive(true);
                this.bReishiBg3 = true;
                this.bReishiBg3SE = true;
                this.gcAudio.playYoukaiAppearSE();
                this.setYoukaiAppearFlush();

                // Futakuti and Neko are the previews with pulsing scale tweens, so their scale
                // tweens are stopped and reset before the fade.
                TweenScale twsTmp = GameObject.Find("Bg3Stg4Futakuti(Clone)").GetComponent<TweenScale>();
                twsTmp.enabled = false;
                twsTmp.ResetToBeginning();
                twsTmp = null;

                TweenAlpha twaTmp2 = GameObject.Find("Bg3Stg4Futakuti(Clone)").GetComponent<TweenAlpha>();
                twaTmp2.enabled = false;
                twaTmp2.ResetToBeginning();
                twaTmp2.from = 0.3f;
                twaTmp2.to = 1;
                twaTmp2.duration = 2f;

                TweenAlpha twaTmp3 = GameObject.Find("Bg3Stg4Kujimuna(Clone)").GetComponent<TweenAlpha>();
                twaTmp3.enabled = false;
                twaTmp3.ResetToBeginning();
                twaTmp3.from = 0.3f;
                twaTmp3.to = 1;
                twaTmp3.duration = 2f;

                twsTmp = GameObject.Find("Bg3Stg4Neko(Clone)").GetComponent<TweenScale>();
                twsTmp.enabled = false;
                twsTmp.ResetToBeginning();
                twsTmp = null;

                TweenAlpha twaTmp = GameObject.Find("Bg3Stg4Neko(Clone)").GetComponent<TweenAlpha>();
                twaTmp.enabled = false;
                twaTmp.ResetToBeginning();
                twaTmp.from = 0.3f;
                twaTmp.to = 1;
                twaTmp.duration = 2f;
                TweenAlpha twaTmp4 = GameObject.Find("Bg3Stg4Sara(Clone)").GetComponent<TweenAlpha>();
                twaTmp4.enabled = false;
                twaTmp4.ResetToBeginning();
                twaTmp4.from = 0.3f;
                twaTmp4.to = 1;
                twaTmp4.duration = 2f;

                this.goTmp = MyMethod.setInstantiate("Game/Monster/Stg4Bg3iFire");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");

                // Only Neko's fade carries the finish callback. All four fades run 2 seconds and
                // start together, so this one callback marks the end of the whole reveal.
                EventDelegate.Set(twaTmp.onFinished, new EventDelegate.Callback(this.endBg3YoukaiAppear));
                twaTmp4.enabled = true;
                twaTmp2.enabled = true;
                twaTmp3.enabled = true;
                twaTmp.enabled = true;

                twaTmp4 = null;
                twaTmp2 = null;
                twaTmp3 = null;
                twaTmp = null;

                // Spirit sight is ended here, right after the four fades start.
                this.endReishiForcing();
            }
            // 会話追加
            else if (!this.bBg3MonsterTalk1)
            {
                this.bBg3MonsterTalk1 = true;
                this.gcAudio.setOneShot("cancel");
                this.setTalkCtrl(1, false);
            }
            else if (this.bBg3MonsterTalk1 && !this.bBg3MonsterTalk2 && !this.gcItem.chkTargetItemChoice("Sakana"))
            {
                this.gcAudio.setOneShot("cancel");
                this.setTalkCtrl(9, false);
            }
            else if (!this.bBg3MonsterTalk2 && this.gcItem.chkTargetItemChoice("Sakana"))
            {
                this.gcAudio.setOneShot("cancel");
                this.ctrlCostItem(new string[] { "Sakana" });

                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Sakana");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;

                this.bBg3MonsterTalk2 = true;
                this.setTalkCtrl(11, false);
            }
            else if (!this.bBg3MonsterTalk3 && !this.gcItem.chkTargetItemChoice("Sakana"))
            {
                this.gcAudio.setOneShot("cancel");
                this.setTalkCtrl(9, false);
            }
            else if (!this.bBg3MonsterTalk3 && this.gcItem.chkTargetItemChoice("Sakana"))
            {
                this.gcAudio.setOneShot("cancel");
                this.ctrlCostItem(new string[] { "Sakana" });

                this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Sakana");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = null;

                if (this.gcGame.bReishiInFlg)
                {
                    this.gcGame.setAllNotActive(true);
                    this.StopCoroutine("scReishiEffect");
                    this.bBg3MonsterTalk3 = true;
                    this.setFutakutiEat();
                }
                else
                {
                    this.setTalkCtrl(11, false);
                }
            }
            else if (this.bBg3MonsterTalk3 && !this.bBg3MonsterTalk4)
            {
                this.bBg3MonsterTalk4 = true;
                this.gcAudio.setOneShot("cancel");
                this.setTalkCtrl(15, false);
            }
            else if (this.bBg3MonsterTalk4 && !this.bReizoukoNonSakana)
            {
                this.gcAudio.setOneShot("cancel");
                this.setTalkCtrl(16, false);
            }
            else if (this.bReizoukoNonSakana && !this.bBg3MonsterTalk5)
            {
                this.gcAudio.setOneShot("cancel");
                this.bBg3MonsterTalk5 = true;
                this.setTalkCtrl(18, false);
            }
            else if (this.bBg3MonsterTalk5 && !this.bReizoukoNonSakana2)
            {
                this.gcAudio.setOneShot("cancel");
                this.setTalkCtrl(21, false);
            }
            else if (this.bReizoukoNonSakana2 && !this.bBg3MonsterTalk6)
            {
                this.gcAudio.setOneShot("cancel");
                this.bBg3MonsterTalk6 = true;
                this.setTalkCtrl(22, false);
            }
        }

        // 妖怪ステージ出現終了時に必要な処理
        public void endBg3YoukaiAppear()
        {
            // Starts the settle coroutine once Neko's 2-second fade has finished.
            StartCoroutine("scBg3YoukaiAppearEnd");
        }

        IEnumerator scBg3YoukaiAppearEnd()
        {
            // 1.5 seconds after the fades finish (about 3.5 seconds after the tap), the fire
            // effect fades from 1 to 0 over 1 second.
            yield return new WaitForSeconds(1.5f);

            this.goTmp = GameObject.Find("Stg4Bg3iFire(Clone)").gameObject;
            TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
            twaTmp.duration = 1f;
            twaTmp.from = 1f;
            twaTmp.to = 0f;
            twaTmp.ResetToBeginning();
            twaTmp.enabled = true;

            this.gcGame.iYoukaiAppearFlushType = 3;

            bool bNew = false;
            // The gallery check runs only when gcPP.iClearNormal equals 1. A new entry gets the
            // 4-second sound stop with false and the "Stg4Bg3" cut-in; otherwise the sound stops
            // over 1 second with true.
            if (this.gcPP.iClearNormal == 1)
            {
                bNew = this.getBoolChkGetGalleryState("Stg4Bg3");
            }

            if (bNew)
            {
                this.gcAudio.stopYoukaiAppearSE(4f, false);
                this.gcPP.chkPPGalleryComp();

                this.setGalleyCutIn("Stg4Bg3");
            }
            else
            {
                this.gcAudio.stopYoukaiAppearSE(1f, true);
            }

            twaTmp = null;
            this.goTmp = null;
        }

        // 二口の食事演出
        public void setFutakutiEat()
        {
            StartCoroutine("scFutakutiEat");
        }

        IEnumerator scFutakutiEat()
        {
            // Setting the flag first means later fridge opens no longer spawn a fish.
            this.bFutakutiEatLook = true;
            // The sprite is fetched before the first wait and reused for every frame change.
            UISprite UiSpriteTmp = GameObject.Find("Bg3Stg4Futakuti(Clone)").GetComponent<UISprite>();
            // Four shutter flashes 1.2 seconds apart cycle the sprite through bg3_futakuti2, 3 and
            // 4, then back to 1; the placed fish is removed at the first flash. One more
            // 1.2-second wait follows, so the scene takes 6 seconds before input is released and
            // talk 56 plays.
            yield return new WaitForSeconds(1.2f);
            this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4ShutterBlack");
            MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
            this.goTmp = null;
            this.gcAudio.setOneShot("shutter");
            this.goTmp = GameObject.Find("Bg3Stg4Sakana(Clone)");
            Destroy(this.goTmp);
            this.goTmp = null;

            UiSpriteTmp.spriteName = "bg3_futakuti2";
            yield return new WaitForSeconds(1.2f);
            this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4ShutterBlack");
            MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
            this.goTmp = null;
            this.gcAudio.setOneShot("shutter");
            UiSpriteTmp.spriteName = "bg3_futakuti3";
            yield return new WaitForSeconds(1.2f);
            this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4ShutterBlack");
            MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
            this.goTmp = null;
            this.gcAudio.setOneShot("shutter");
            UiSpriteTmp.spriteName = "bg3_futakuti4";
            yield return new WaitForSeconds(1.2f);
            UiSpriteTmp.spriteName = "bg3_futakuti1";
            this.gcAudio.setOneShot("shutter");
            this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4ShutterBlack");
            MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
            this.goTmp = null;

            // Kujimuna's Bikkuri child is shown after the last flash and hidden again once the
            // final wait ends.
            this.goTmp = GameObject.Find("Bg3Stg4Kujimuna(Clone)");
            this.goTmp.transform.FindChild("Bikkuri").gameObject.SetActive(true);
            this.goTmp = null;

            yield return new WaitForSeconds(1.2f);
            this.gcGame.setAllNotActive(false);
            this.endReishiForcing();

            this.goTmp = GameObject.Find("Bg3Stg4Kujimuna(Clone)");
            this.goTmp.transform.FindChild("Bikkuri").gameObject.SetActive(false);
            this.goTmp = null;

            this.setTalkCtrl(56, false);
        }

        // 妖怪消滅開始
        public void setBg3YoukaiKillStart()
        {
            // Input is blocked and the defeat flag set before the fade starts, so a background
            // rebuild during the fade already takes the Zoukin branch of addSetBg3Option.
            this.gcGame.setAllNotActive(true);
            this.bKillBg3Monster = true;

            this.gcAudio.playYoukaiFadeOutSE();

            this.goTmp = GameObject.Find("Bg3Stg4Futakuti(Clone)");
            // Futakuti fades from 1 to 0 over 2 seconds, and its finish calls setNekoKill. The
            // fade-out sound stop is requested right away with the same 2 seconds.
            TweenAlpha twa = this.goTmp.GetComponent<TweenAlpha>();
            twa.ResetToBeginning();
            twa.from = 1;
            twa.to = 0;
            twa.duration = 2f;
            EventDelegate.Set(twa.onFinished, new EventDelegate.Callback(this.setNekoKill));
            this.gcAudio.stopYoukaiFadeOutSE(2f, true);
            twa.enabled = true;
            twa = null;
            this.goTmp = null;
        }

        /// <summary>
        /// Plays the cat sound, swaps in the angry Neko prefab and removes the plain Neko instance.
        /// </summary>
        public void setNekoKill()
        {
            this.gcAudio.setOneShot("neko");
            this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4AngryNeko");
            MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
            this.goTmp = null;

            this.goTmp = GameObject.Find("Bg3Stg4Neko(Clone)");
            Destroy(this.goTmp);
            this.goTmp = null;
        }

        /// <summary>
        /// Spawns the Zoukin pickup and fades Kujimuna from 1 to 0 over 2 seconds. The finish calls
        /// endKijimuna, which stops the sound over 1 second and releases input 1 second later.
        /// </summary>
        public void setKijimunaKill()
        {
            this.goTmp = MyMethod.setInstantiate("Game/Bg3/Bg3Stg4Zoukin");
            MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
            this.goTmp = null;
            
            this.gcAudio.playYoukaiFadeOutSE();

            this.goTmp = GameObject.Find("Bg3Stg4Kujimuna(Clone)");
            TweenAlpha twa = this.goTmp.GetComponent<TweenAlpha>();
            twa.ResetToBeginning();
            twa.from = 1;
            twa.to = 0;
            twa.duration = 2f;
            EventDelegate.Set(twa.onFinished, new EventDelegate.Callback(this.endKijimuna));
            twa.enabled = true;
            this.goTmp = null;
            twa = null;
        }

        public void endKijimuna()
        {
            this.gcAudio.stopYoukaiFadeOutSE(1f, true);

            this.StartCoroutine("endKillKijimuna");
        }

        IEnumerator endKillKijimuna()
        {
            yield return new WaitForSeconds(1f);

            this.gcGame.setAllNotActive(false);
        }

        // 冷蔵庫をタッチ
        public void tapReizoukoSakana()
        {
            // Without the fish in hand, the tap picks it up through ctrlGetItem, which plays talk
            // 10. With the fish already held, the cancel sound plays, the talk window's tap object
            // is enabled and talk 55 plays.
            if (!this.gcItem.chkTargetItemHave("Sakana"))
            {
                this.ctrlGetItem(new string[] { "Sakana" });
            }
            else
            {
                this.gcAudio.setOneShot("cancel");
                this.C_TALKWINDOW.goTap.SetActive(true);

                this.setTalkCtrl(55, false);
            }
        }

        // 妖怪タップ時の制御
        public void tapNoppera()
        {
            // 霊視状態にする
            if (!this.bReishiNoppera && this.gcGame.bReishiInFlg)
            {
                this.gcGame.setAllNotActive(true);
                this.gcAudio.playYoukaiAppearSE();
                this.bReishiNoppera = true;
                this.bReishiNopperaSE = true;
                this.setYoukaiAppearFlush();

                this.goTmp = MyMethod.setInstantiate("Game/Monster/NopperaFire");
                MyMethod.setParrent(ref this.goTmp, ref this.gcGame.goPanel1, "Under");
                this.goTmp = GameObject.Find("Bg4Stg4Noppera(Clone)");
                this.goTmp.GetComponent<TweenScale>().enabled = false;
                this.goTmp.transform.localScale = Vector3.one;
                TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
                twaTmp.ResetToBeginning();
                twaTmp.from = 0.3f;
                twaTmp.to = 1;
                twaTmp.duration = 3f;

                EventDelegate.Set(twaTmp.onFinished, new EventDelegate.Callback(this.endNopperaAppear));

                this.endReishiForcing();
                twaTmp.enabled = true;

                twaTmp = null;
                this.goTmp = null;
            }
            else if (this.bReishiNoppera)
            {
                // After the reveal, the first tap plays talk 27 and sets bNopperaTalk1. Later taps
                // with Zoukin selected spend it, play talk 39 and start the sweat and cloth
                // children with their tweens; without it, they play talk 37.
                if (this.bNopperaTalk1 && this.gcItem.chkTargetItemChoice("Zoukin"))
                {
                    this.setTalkCtrl(39, false);
                    this.ctrlCostItem(new string[] { "Zoukin" });
                    this.gcAudio.setOneShot("zoukin");

                    this.goTmp = GameObject.Find("Bg4Stg4Noppera(Clone)");
                    this.goTmp.transform.FindChild("NopperaSweat").gameObject.SetActive(true);
                    this.goTmp.transform.FindChild("NopperaZoukin").gameObject.SetActive(true);
                    this.goTmp.transform.FindChild("NopperaZoukin").gameObject.GetComponent<TweenPosition>().enabled = true;

                    this.goTmp.GetComponent<TweenPosition>().enabled = true;
                    this.goTmp = null;
                }
                else if (this.bNopperaTalk1)
                {
                    this.gcAudio.setOneShot("cancel");
                    this.setTalkCtrl(37, false);
                }
                else
                {
                    this.gcAudio.setOneShot("cancel");
                    this.setTalkCtrl(27, false);
                    this.bNopperaTalk1 = true;
                }
            }
        }

        // 妖怪ステージ出現終了時に必要な処理
        public void endNopperaAppear()
        {
            // Cleared once the appear fade has finished, so leaving the background afterwards no
            // longer stops one-shot audio.
            this.bReishiNopperaSE = false;

            StartCoroutine("scNopperaAppearEnd");
        }

        IEnumerator scNopperaAppearEnd()
        {
            // Waits 2 seconds, sets flush type 3 and fades NopperaFire from 1 to 0 over 1 second.
            // As on Bg3, the gallery check runs only when iClearNormal is 1.
            yield return new WaitForSeconds(2f);

            this.gcGame.iYoukaiAppearFlushType = 3;

            this.goTmp = GameObject.Find("NopperaFire(Clone)").gameObject;
            TweenAlpha twaTmp = this.goTmp.GetComponent<TweenAlpha>();
            twaTmp.duration = 1f;
            twaTmp.from = 1f;
            twaTmp.to = 0f;
            twaTmp.ResetToBeginning();
            twaTmp.enabled = true;

            bool bNew = false;
            if (this.gcPP.iClearNormal == 1)
            {
                bNew = this.getBoolChkGetGalleryState("Noppera");
            }

            // A new gallery entry waits 1 second after the 4-second sound stop, then runs the
            // gallery completion check and the cut-in. Otherwise the sound stops over 1 second and
            // input is released 1 second later.
            if (bNew)
            {
                this.gcAudio.stopYoukaiAppearSE(4f, false);
                yield return new WaitForSeconds(1f);
                this.gcPP.chkPPGalleryComp();

                this.setGalleyCutIn("Stg4Noppera");
            }
            else
            {
                this.gcAudio.stopYoukaiAppearSE(1f, true);
                yield return new WaitForSeconds(1f);
                this.gcGame.setAllNotActive(false);
            }
        }

        IEnumerator scNopperaFaceoff()
        {
            yield return new WaitForSeconds(1f);

            // The path form of Find reaches the NopperaZoukin child under the named root instance.
            this.goTmp = GameObject.Find("Bg4Stg4Noppera(Clone)/NopperaZoukin");
            Destroy(this.goTmp);

            this.goTmp = null;

            this.gcGame.setAllNotActive(false);
        }

        public void setNopperaKill()
        {
            // The defeat flag is set when the 2-second fade finishes, and input is released 1
            // second after that in scNopperaKill.
            this.bKillNoppera = true;
            this.gcAudio.stopYoukaiFadeOutSE(1f, true);
            this.StartCoroutine("scNopperaKill");
        }

        IEnumerator scNopperaKill()
        {
            yield return new WaitForSeconds(1f);

            this.gcGame.setAllNotActive(false);
        }
    
// ********************************
// ********* StgCtrl処理終了 ********
// ********************************
}
