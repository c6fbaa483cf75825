/*
 * Handles the end of a flash effect by sending setKaisouStartOpt to the Stg6 component on the
 * SceneManager object. After the colour tween the object destroys itself. After the alpha tween
 * the message goes out once, then once more 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class KaisouFlash : MonoBehaviour {

	Stg6 gcStg;

	bool bFirstAlpha;

	// Awakeで取得方法が違うのは、スクリプト未設定でscene上存在しているため
	void Awake()
	{
		gcStg = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<Stg6>();
	}

	void Start () {
	}

	void Update () {
	}



	// フラッシュ後消滅処理
	public void endTweenColor()
	{
		gcStg.SendMessage("setKaisouStartOpt");


		Destroy(gameObject);
	}


	// TweenAlpha一回のみ実行の対応開始
	// TweenColor開始時間待機
	IEnumerator scKaisouStartTweenAlphaStart()
	{
		yield return new WaitForSeconds(1.0f);

		// TweenAlpha開始
		gameObject.GetComponent<TweenAlpha>().enabled = true;
	}


	// TweenAlpha一回のみ実行の対応終了

	// フラッシュ後処理
	public void endTweenAlpha()
	{
		if(!bFirstAlpha)
		{
			// bFirstAlpha makes only the first call count; later finishes of the alpha tween do
			// nothing.
			bFirstAlpha = true;
			gcStg.SendMessage("setKaisouStartOpt");

			StartCoroutine("scKaisouStartTweenAlphaEnd");
		}
	}

	// TweenAlpha終了待機
	IEnumerator scKaisouStartTweenAlphaEnd()
	{
		// After a 0.1 second wait, setKaisouStartOpt is sent a second time.
		yield return new WaitForSeconds(0.1f);

		gcStg.SendMessage("setKaisouStartOpt");

	}
}
