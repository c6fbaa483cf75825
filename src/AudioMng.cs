/*
 * Plays sound through AudioSource components created at run time: one looping music source on
 * goBgm, short effects on goSE, and a fixed source asYoukaiSE for two effects. Each new effect
 * gets its own component, and idle components are removed on the next call, so effects can
 * overlap. Fades run as coroutines started by name. They lower the volume step by step, then clear
 * the clip and disable the source. The sending variants finish by calling SendMessage on this
 * GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyLibrary;

public class AudioMng : MonoBehaviour		// SEを流す専用の音再生機
{
	public GameObject		goBgm;		// BGM専用音再生機
	public GameObject		goSE;		// SE専用音再生機
	[HideInInspector] public AudioSource	asBgm;
	[HideInInspector] public AudioSource	asOneShot;
	public AudioSource		asYoukaiSE;

	private GameObject		goTmp;		// GameObject用の一時入れ物、とはいえ、こっちでは使ってないわ

	void Start()
	{
	
	}
	
	void Update()
	{
	}

	public void setBgm(string strBgmName = "", float fVolume = 0.5f)		// BGMを流せるようにする
	{
		// The previous music source is destroyed rather than reused, and unused assets are
		// unloaded so its clip can be freed.
		if(asBgm)		// 前のBGMが鳴っている場合は止める
		{
			GameObject.Destroy(asBgm);
			asBgm = null;
			Resources.UnloadUnusedAssets();

			// When a source was just removed, an empty name stops here, so setBgm() with no name
			// acts as a stop.
			if(strBgmName == string.Empty)		// Contains使えないしこうするしかない（アセットにないBGMを指定するとエラー起こすから予防策）
			{
				return;
			}
		}
		
		asBgm = goBgm.AddComponent<AudioSource>();
		asBgm.clip = Resources.Load("Sounds/" + strBgmName) as AudioClip;
		asBgm.loop = true;
		asBgm.volume = fVolume;
		asBgm.Play();
	}

	public void setOneShot(string strSEName)		// ワンショット
	{
		AudioSource[] asArr;
		asArr = this.goSE.GetComponents<AudioSource>();
		
		// Sources still playing are kept, and idle ones are destroyed at the end of the frame.
		// Setting the slot to null only clears the local array.
		for(int i = 0; i < asArr.Length; i++)
		{
			if(asArr[i].isPlaying)
			{
				// 前の音が完成するのは待つ
				continue;
			}
			else
			{
				GameObject.Destroy(asArr[i]);		// 再生終わったやつは削除しとく
				asArr[i] = null;
			}
		}		
		Resources.UnloadUnusedAssets();
		
		asOneShot = goSE.AddComponent<AudioSource>();
		asOneShot.clip = Resources.Load("Sounds/" + strSEName) as AudioClip;
		// A new source is added on every call, so a sound that is still playing is never cut off
		// by the next one.
		asOneShot.PlayOneShot(asOneShot.clip);
	}

	public void stopOneShot()		// 上に書いたのを即止めれる
	{
		AudioSource[] asArr;
		asArr = this.goSE.GetComponents<AudioSource>();
		
		for(int i = 0; i < asArr.Length; i++)
		{
			// Unlike setOneShot, this stops and removes every source on goSE, including ones still
			// playing.
			asArr[i].Stop();
			GameObject.Destroy(asArr[i]);		// 再生終わったやつは削除しとく
			asArr[i] = null;
		}		
		Resources.UnloadUnusedAssets();
	}


	public void setOneShotFade(string strSEName, float fFadeTime = 1.0f)		// フェードアウトしてしまいたいときだけこっち
	{
		AudioSource[] asArr;
		asArr = this.goSE.GetComponents<AudioSource>();

		for(int i = 0; i < asArr.Length; i++)
		{
			if(asArr[i].isPlaying)
			{
				// 前の音が完成するのは待つ
				continue;
			}
			else
			{
				GameObject.Destroy(asArr[i]);		// 再生終わったやつは削除しとく
				asArr[i] = null;
			}
		}
		Resources.UnloadUnusedAssets();

		asOneShot = goSE.AddComponent<AudioSource>();
		asOneShot.clip = Resources.Load("Sounds/" + strSEName) as AudioClip;
		asOneShot.PlayOneShot(asOneShot.clip);

		// Starting the coroutine by name lets StopCoroutine halt it by the same name.
		StartCoroutine("scOneShotFade", fFadeTime);	// フェードを開始させる
	}	

	private IEnumerator scOneShotFade(float fFadeTime)	// SEをフェードアウトさせてフェードが終わったらClip空にしたり音消したりリセットスイッチON
	{
		float	fCurrentTime	= 0f;
		float	fWaitTime		= 0.02f;
		float	fFirstVol		= this.asOneShot.volume;

		// The timer adds fixedDeltaTime while each step waits 0.02 s, so the fade lasts fFadeTime
		// only when fixedDeltaTime is 0.02. Example with fFadeTime 10 and a starting volume of 1:
		// after 50 steps the timer is 1.0 and the volume is 0.9. Clamp01 keeps the last step,
		// where the timer passes fFadeTime, from going below 0. A fFadeTime of 0 skips the loop
		// entirely.
		while(fFadeTime > fCurrentTime)		// フェードの時間以上の時間はタイマーを動かさない
		{
			fCurrentTime += Time.fixedDeltaTime;	// 時間を足していく
			this.asOneShot.volume = Mathf.Clamp01(fFirstVol * (fFadeTime - fCurrentTime) / fFadeTime);	// Volumeを下げていく、フェード時間=フェードタイマー	値の上限下限決める
			yield return new WaitForSeconds(fWaitTime);		// 指定フレーム数待つ
		}

		asOneShot.clip = null;	// AudioClipを空にすると音鳴らないんじゃね？の処理
		asOneShot.enabled = false;	// リセットスイッチ
	}




	// Halts any pending fade of the shared source so it cannot clear a new clip.
	private void stopYoukaiSEFades()
	{
		StopCoroutine("scStopYoukaiAppearSE");
		StopCoroutine("scStopYoukaiAppearSENonSend");
		StopCoroutine("scStopYoukaiFadeOutSE");
		StopCoroutine("scStopYoukaiFadeOutSENonSend");
	}

	public void playYoukaiAppearSE()
	{
		stopYoukaiSEFades();

		// The clip is swapped while the source is disabled, then the source is re-enabled. This
		// starts sound only if the source plays on enable (Play On Awake).
		asYoukaiSE.enabled = false;			// 勢ぞろい
		asYoukaiSE.volume = 1.0f;
		asYoukaiSE.clip = Resources.Load("Sounds/youkai") as AudioClip;
		asYoukaiSE.enabled = true;
	}

	public void stopYoukaiAppearSE(float fFadeTime = 1.0f, bool bSendMethod = true)
	{
		if(bSendMethod)
		{
			StartCoroutine("scStopYoukaiAppearSE", fFadeTime);
		}
		else
		{
			StartCoroutine("scStopYoukaiAppearSENonSend", fFadeTime);
		}
	}

	private IEnumerator scStopYoukaiAppearSE(float fFadeTime)		// 上のコルーチンよりか種類減らした
	{
		float fCurrentTime	= 0.0f;
		float fWaitTime		= 0.02f;
		float fFirstVol		= this.asYoukaiSE.volume;
		
		while(fFadeTime > fCurrentTime)
		{
			fCurrentTime += Time.fixedDeltaTime;
			this.asYoukaiSE.volume = Mathf.Clamp01(fFirstVol * (fFadeTime - fCurrentTime) / fFadeTime);
			yield return new WaitForSeconds(fWaitTime);
		}
		
		asYoukaiSE.clip = null;	// AudioClipを空にすると音鳴らないんじゃね？の処理
		asYoukaiSE.enabled = false;	// リセットスイッチ

		// SendMessage needs a receiver named endYoukaiAppearSE on this GameObject; callers without
		// one use the NonSend variant.
		base.gameObject.SendMessage("endYoukaiAppearSE");
	}	

	private IEnumerator scStopYoukaiAppearSENonSend(float fFadeTime)		// 上のコルーチンよりか種類減らした
	{
		float fCurrentTime	= 0.0f;
		float fWaitTime		= 0.02f;
		float fFirstVol		= this.asYoukaiSE.volume;
		
		while(fFadeTime > fCurrentTime)
		{
			fCurrentTime += Time.fixedDeltaTime;
			this.asYoukaiSE.volume = Mathf.Clamp01(fFirstVol * (fFadeTime - fCurrentTime) / fFadeTime);
			yield return new WaitForSeconds(fWaitTime);
		}
		
		asYoukaiSE.clip = null;	// AudioClipを空にすると音鳴らないんじゃね？の処理
		asYoukaiSE.enabled = false;	// リセットスイッチ
	}

	public void playYoukaiFadeOutSE()
	{
		stopYoukaiSEFades();

		asYoukaiSE.enabled = false;			// 勢ぞろい
		asYoukaiSE.volume = 1.0f;
		asYoukaiSE.clip = Resources.Load("Sounds/fadeout") as AudioClip;
		asYoukaiSE.enabled = true;
	}

	public void stopYoukaiFadeOutSE(float fFadeTime = 1.0f, bool bSendMethod = true)
	{
		if(bSendMethod)
		{
			StartCoroutine("scStopYoukaiFadeOutSE", fFadeTime);
		}
		else
		{
			StartCoroutine("scStopYoukaiFadeOutSENonSend", fFadeTime);
		}
	}
	
	private IEnumerator scStopYoukaiFadeOutSE(float fFadeTime)		// 上のコルーチンよりか種類減らした
	{
		float fCurrentTime	= 0.0f;
		float fWaitTime		= 0.02f;
		float fFirstVol		= this.asYoukaiSE.volume;
		
		while(fFadeTime > fCurrentTime)
		{
			fCurrentTime += Time.fixedDeltaTime;
			this.asYoukaiSE.volume = Mathf.Clamp01(fFirstVol * (fFadeTime - fCurrentTime) / fFadeTime);
			yield return new WaitForSeconds(fWaitTime);
		}
		
		asYoukaiSE.clip = null;	// AudioClipを空にすると音鳴らないんじゃね？の処理
		asYoukaiSE.enabled = false;	// リセットスイッチ
		
		base.gameObject.SendMessage("endYoukaiFadeOutSE");
	}	
	
	private IEnumerator scStopYoukaiFadeOutSENonSend(float fFadeTime)		// 上のコルーチンよりか種類減らした
	{
		float fCurrentTime	= 0.0f;
		float fWaitTime		= 0.02f;
		float fFirstVol		= this.asYoukaiSE.volume;
		
		while(fFadeTime > fCurrentTime)
		{
			fCurrentTime += Time.fixedDeltaTime;
			this.asYoukaiSE.volume = Mathf.Clamp01(fFirstVol * (fFadeTime - fCurrentTime) / fFadeTime);
			yield return new WaitForSeconds(fWaitTime);
		}
		
		asYoukaiSE.clip = null;	// AudioClipを空にすると音鳴らないんじゃね？の処理
		asYoukaiSE.enabled = false;	// リセットスイッチ
	}

}
