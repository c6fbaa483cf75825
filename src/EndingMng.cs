/*
 * Runs the ending as a chain of timed coroutines and NGUI tween callbacks, each step spawning
 * prefabs under goPanel and handing control to the next. After 3 s the white cover fades while the
 * "semi" effect plays, and the song and lyrics start 10 s later. When the lyric scroll ends, a
 * fade leads to the closing screen, passing through a character scene first on the true ending.
 * twaTmp and goTmp are scratch fields shared by every step. Objects are found by their clone
 * names, so each step needs the previous step's objects to exist and be active.
 */
using UnityEngine;
using System.Collections;		// コルーチン使うときは必須
using System.Collections.Generic;

public class EndingMng : MonoBehaviour
{
	private AdsManager			gcAds;
	private AppMng				gcApp;
	private PPMng				gcPP;
	private AudioMng			gcAudio;
	private GameObject			goTmp;
	private TweenPosition		twpTmp;
	private TweenAlpha			twaTmp;
	
	[SerializeField] private	GameObject			goPanel;	// 一番根幹になるパネル。エンディングの演出はすべてここの子にする
	
	private int					iEndingType;					// エンディングのタイプ　ノーマルか、トゥルーか
	private bool				bFirstClear;					// ノーマルエンディングを初回でクリアしたかどうか、変数名長すぎ
	
	void Awake()
	{
		this.gcAds = GameObject.FindGameObjectWithTag("AdsMng").gameObject.GetComponent<AdsManager>();
		this.gcAds.ImobileIconVIewSetting(false, 0);
		this.gcAds.ImobileIconVIewSettingGameScene(false, 0);

		goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeOut");
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
		this.twaTmp = goTmp.GetComponent<TweenAlpha>();
		// This alpha tween is enabled only after the 3 s wait in scStartSemiFadeout, and it then
		// runs for 4 s.
		this.twaTmp.duration = 4.0f;
		goTmp = null;
	}

	void Start()
	{
		// 基本初期処理
		goTmp		= GameObject.FindGameObjectWithTag("AppManager");
		gcApp		= goTmp.GetComponent<AppMng>();
		gcPP		= goTmp.GetComponent<PPMng>();
		gcAudio		= base.gameObject.GetComponent<AudioMng>();
		goTmp		= null;

		gcPP.setPPSceneName(string.Empty);	// シーン名のPPを初期化して値を空にして置く
		
		goTmp = MyLibrary.MyMethod.setInstantiate("Ending/EndingBg");
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
		goTmp = null;
		
		
		// The flag is checked before it is saved, so bFirstClear keeps the first-viewing state
		// that endFinStr uses to choose the button.
		if(gcPP.iClearNormal == 0)		// 初回クリアならPP変更
		{
			this.bFirstClear = true;
			gcPP.setPPClearFlgNormal(1);		// 鍵を開ける
		}
		
		this.StartCoroutine("scStartSemiFadeout");
	}		// start閉じ
	
	private IEnumerator scStartSemiFadeout()
	{
		yield return new WaitForSeconds(3.0f);
		this.twaTmp.enabled = true;
		this.twaTmp = null;
		// The 10 s fade matches the 10 s wait in scEpirogueStart, which starts right after.
		gcAudio.setOneShotFade("semi", 10.0f);		// 鳴き声	// ブツ切りするとマズイ用コルーチン
		
		
		this.StartCoroutine("scEpirogueStart");
	}
	
	
	private IEnumerator scEpirogueStart()
	{
		yield return new WaitForSeconds(10.0f);

		// Type 1 selects the normal ending; any other value takes the true ending.
		iEndingType = gcPP.getPPEndingType();		// 終了タイプ取得

		goTmp = MyLibrary.MyMethod.setInstantiate("Ending/EndingOverRay");
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");	// BG
		
		if(iEndingType == 1)
		{																
			gcAudio.setBgm("normalend", 0.5f);	// 歌と歌詞の素材はないんでコルーチンで時間調整している
			
			// The 1 s wait lets the song start before the lyric object appears.
			yield return new WaitForSeconds(1.0f);
			
			goTmp = MyLibrary.MyMethod.setInstantiate("Ending/EndingNormalString");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");		// 歌詞
		}
		else
		{
			gcAudio.setBgm("trueend", 0.5f);	// 歌と歌詞の素材はないんでコルーチンで時間調整している
			
			yield return new WaitForSeconds(1.0f);
			
			goTmp = MyLibrary.MyMethod.setInstantiate("Ending/EndingTrueString");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");		// 歌詞
		}

		goTmp = null;

		// This is called directly rather than through a callback, so WhiteFadeOut(Clone) and the
		// lyric object must already exist at this point.
		endFadeOut();
	}	// coroutineとじ
	
	public void endFadeOut()	// フェードアウトを消して歌詞を流し始める
	{
		goTmp = GameObject.Find("WhiteFadeOut(Clone)").gameObject;	// フェードアウト指定
		Destroy(goTmp);
		
		if(iEndingType == 1)
		{
			twpTmp = GameObject.Find("EndingNormalString(Clone)").gameObject.GetComponent<TweenPosition>();
		}
		else
		{
			twpTmp = GameObject.Find("EndingTrueString(Clone)").gameObject.GetComponent<TweenPosition>();
		}
		// EventDelegate.Set replaces any earlier handlers, so endString is the only callback when
		// the scroll ends.
		EventDelegate.Set(twpTmp.onFinished, endString);	// 文字列の終了処理でフェードインする
		twpTmp.enabled = true;
	}
	
	public void endString()		// フェードインからの〜で終わる
	{
		goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeIn");
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
		twaTmp = goTmp.GetComponent<TweenAlpha>();
		goTmp = null;
		
		if(iEndingType == 1)
		{
			EventDelegate.Set(twaTmp.onFinished, finStart);
		}
		else
		{
			// The true ending inserts the character scene before finStart, while the normal ending
			// goes to finStart directly.
			EventDelegate.Set(twaTmp.onFinished, finTrueCharaStart);
		}
		twaTmp.enabled = true;
	}

	public void finTrueCharaStart()
	{
		MyLibrary.MyMethod.setDestroyTag("Ending");		// 破壊
		
		goTmp = MyLibrary.MyMethod.setInstantiate("Ending/TrueChara");
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");		// とぅるーーー
		
		goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeOut");
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");		// ほわ
		twaTmp = goTmp.GetComponent<TweenAlpha>();
		
		// The new cover is created before the old one is destroyed in the same frame, so the
		// screen stays covered.
		goTmp = GameObject.Find("WhiteFadeIn(Clone)").gameObject;		// 破壊
		Destroy(goTmp);
		
		EventDelegate.Set(twaTmp.onFinished, finTrueCharaWait);
		twaTmp.enabled = true;
	}
	
	public void finTrueCharaWait()
	{
		goTmp = GameObject.Find("WhiteFadeOut(Clone)").gameObject;		// ここで破壊するのね
		Destroy(goTmp);
		goTmp = null;
		
		StartCoroutine("scFinTrueCharaWait");	// ここでもっかいだけ間伸びさせて
	}
	
	private IEnumerator scFinTrueCharaWait()
	{
		yield return new WaitForSeconds(2.0f);
		
		goTmp = GameObject.Find("TrueChara(Clone)").gameObject;	// えふぇくと
		// Face is a child of TrueChara(Clone). It is shown 2 s after the cover fades, and 3 s more
		// pass before the next fade.
		goTmp.transform.FindChild("Face").gameObject.SetActive(true);	// えふぇくと
		
		yield return new WaitForSeconds(3.0f);
		
		
		goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeIn");		// 透明度後操作するようにして伸ばしても問題ない用にしている
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
		twaTmp = goTmp.GetComponent<TweenAlpha>();
		goTmp = null;
		
		EventDelegate.Set(twaTmp.onFinished, finStart);
		twaTmp.enabled = true;
	}
	
	public void finStart()
	{
		MyLibrary.MyMethod.setDestroyTag("Ending");
		
		if(iEndingType == 1)
		{
			goTmp = MyLibrary.MyMethod.setInstantiate("Ending/FinNormalBg");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
			goTmp = MyLibrary.MyMethod.setInstantiate("Ending/FinNormalStr");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
			goTmp = MyLibrary.MyMethod.setInstantiate("Ending/ZulanGet");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
		}
		else
		{
			goTmp = MyLibrary.MyMethod.setInstantiate("Ending/FinTrueBg");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
			goTmp = MyLibrary.MyMethod.setInstantiate("Ending/FinTrueStr");
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
		}
		
		goTmp = MyLibrary.MyMethod.setInstantiate("Game/WhiteFadeOut");
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, "Under");
		twaTmp = goTmp.GetComponent<TweenAlpha>();
		
		goTmp = GameObject.Find("WhiteFadeIn(Clone)").gameObject;		// 破壊
		Destroy(goTmp);
		goTmp = null;
		
		EventDelegate.Set(twaTmp.onFinished, setFinStr);
		twaTmp.enabled = true;
	}
	
	public void setFinStr()
	{
		StartCoroutine("scWaitFinStr");
	}
	
	private IEnumerator scWaitFinStr()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(iEndingType == 1)
		{
			twaTmp = GameObject.Find("FinNormalStr(Clone)").gameObject.GetComponent<TweenAlpha>();
		}
		else
		{
			twaTmp = GameObject.Find("FinTrueStr(Clone)").gameObject.GetComponent<TweenAlpha>();
		}
		// The string's existing tween is reused with fixed values: alpha from 0 to 1 over 1 s.
		twaTmp.from = 0.0f;
		twaTmp.to = 1.0f;
		twaTmp.duration = 1.0f;
		
		EventDelegate.Set(twaTmp.onFinished, endFinStr);
		twaTmp.enabled = true;
	}
	
	public void endFinStr()
	{
		if(iEndingType == 1)
		{
			goTmp = GameObject.Find("FinNormalBg(Clone)").gameObject;
			
			// On a first clear, the button routes through setZukanget before leading home; later
			// viewings go straight to OpeningScene.
			if(this.bFirstClear)			// 初回エンドを見た状態なら
			{
				MyLibrary.MyMethod.setBm(ref goTmp, "setZukanget", MyLibrary.MyDataType.EnumBtnTarget.SceneManager, null, false);	// 終了を押すと遷移できる
			}
			else					// これ見るのも2回目以降なら
			{
				MyLibrary.MyMethod.setBm(ref goTmp, "setSceneMove", MyLibrary.MyDataType.EnumBtnTarget.AppManager, new string[]{"OpeningScene"}, false);
			}
		}
		else
		{
			goTmp = GameObject.Find("FinTrueBg(Clone)").gameObject;
			MyLibrary.MyMethod.setBm(ref goTmp, "setSceneMove", MyLibrary.MyDataType.EnumBtnTarget.AppManager, new string[]{"OpeningScene"}, false);
		}
		// The press area is enabled only here, once the text has faded in.
		goTmp.GetComponent<BoxCollider>().enabled = true;
		goTmp = null;
	}
	
	public void setZukanget()
	{
		if(iEndingType == 1)
		{
			// Disabling the collider first keeps a second press from running this again while the
			// tweens play.
			GameObject.Find("FinNormalBg(Clone)").gameObject.GetComponent<BoxCollider>().enabled = false;
			
			TweenAlpha ta = GameObject.Find("FinNormalStr(Clone)").gameObject.GetComponent<TweenAlpha>();	// 文字をフェードアウトさせる
			// The existing tween is replaced by a new one running from 1 to 0 over 1 s. It is
			// created disabled so its values are set before it starts.
			Destroy(ta);
			ta = GameObject.Find("FinNormalStr(Clone)").gameObject.AddComponent<TweenAlpha>();
			ta.enabled = false;
			ta.from = 1.0f;
			ta.to = 0.0f;
			ta.duration = 1.0f;
			
			twaTmp = GameObject.Find("ZulanGet(Clone)").gameObject.GetComponent<TweenAlpha>();	// 図鑑取得の表示
			// When the ZulanGet tween ends, setHomeBtn rebinds the same background to
			// OpeningScene.
			EventDelegate.Set(twaTmp.onFinished, setHomeBtn);
			
			this.gcAudio.setOneShot("tuika");
			ta.enabled = true;
			twaTmp.enabled = true;
			
			twaTmp = null;
			ta = null;
		}
	}
	
	public void setHomeBtn()
	{
		if(iEndingType == 1)
		{
			goTmp = GameObject.Find("FinNormalBg(Clone)").gameObject;				// 押すとオープニングへ戻る
			MyLibrary.MyMethod.setBm(ref goTmp, "setSceneMove", MyLibrary.MyDataType.EnumBtnTarget.AppManager, new string[]{"OpeningScene"}, false);
			// This switches back on the collider that setZukanget turned off.
			goTmp.GetComponent<BoxCollider>().enabled = true;
			goTmp = null;
		}
	}
}
