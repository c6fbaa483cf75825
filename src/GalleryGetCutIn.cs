/*
 * Plays a gallery-get cut-in sequence. Up to three images slide in from x -640 to 0, pause, and
 * slide out to 640. Then a "get" text fades in, gives way to a "complete" text when
 * gcPP.iGalleryComp is 1, fades out, and the scene manager is sent endGalleryGetCutIn. Each step
 * starts the next from a tween's onFinished handler or from a one-second coroutine, and the tween
 * fields are replaced as it goes. Start launches it; iCutInNum sets how many images are shown, and
 * a value of 1 or less shows only the first.
 */
using UnityEngine;
using System.Collections;

public class GalleryGetCutIn : MonoBehaviour {

	GameMng gcGame;
	PPMng gcPP;
	AudioMng gcAudio;

	//出力するカットイン枚数
	[SerializeField]
	int iCutInNum;


	// カットイン変数
	[SerializeField]
	TweenPosition twpCutIn1;
	[SerializeField]
	TweenPosition twpCutIn2;
	[SerializeField]
	TweenPosition twpCutIn3;

	// ギャラリーゲットモリモリ文字
	[SerializeField]
	TweenAlpha twaGetString;
	[SerializeField]
	TweenAlpha twaCompString;


	// 画像移動
	float fStartX = -640.0f;
	float fEndX = 640.0f;

	// カットイン効果時間
	float fDuration = 1.0f;




	void Awake()
	{
		gcPP = GameObject.FindGameObjectWithTag("AppManager").gameObject.GetComponent<PPMng>();
		gcGame = GameObject.FindGameObjectWithTag("SceneManager").gameObject.GetComponent<GameMng>();
		gcAudio = GameObject.FindGameObjectWithTag("SceneManager").gameObject.GetComponent<AudioMng>();

		// twpCutIn1 is used unconditionally, while the other two are set up only when assigned in
		// the inspector.
		twpCutIn1.from = new Vector3(fStartX, 0.0f, 0.0f);
		twpCutIn1.to = Vector3.zero;
		twpCutIn1.duration = fDuration;

		if(twpCutIn2 != null)
		{
			twpCutIn2.from = new Vector3(fStartX, 0.0f, 0.0f);
			twpCutIn2.to = Vector3.zero;
			twpCutIn2.duration = fDuration;
		}

		if(twpCutIn3 != null)
		{
			twpCutIn3.from = new Vector3(fStartX, 0.0f, 0.0f);
			twpCutIn3.to = Vector3.zero;
			twpCutIn3.duration = fDuration;
		}
	}

	void Start()
	{
		playGalleryCutIn(1);

	}


	/// <summary>
	/// Starts cut-in iNo entering; for 2 and 3 it also starts the previous image's exit tween,
	/// prepared in scEndCutIn1 or scEndCutIn2, so one image leaves while the next arrives. Only the
	/// entering tween gets an onFinished handler here. Any other value of iNo does nothing.
	/// </summary>
	public void playGalleryCutIn(int iNo)
	{
		switch(iNo)
		{
		case 1:
			EventDelegate.Set(twpCutIn1.onFinished, endCutIn1);
			gcAudio.setOneShot("kami");
			twpCutIn1.enabled = true;
			break;

		case 2:
			EventDelegate.Set(twpCutIn2.onFinished, endCutIn2);
			gcAudio.setOneShot("kami");
			twpCutIn1.enabled = true;
			twpCutIn2.enabled = true;
			break;

		case 3:
			EventDelegate.Set(twpCutIn3.onFinished, endCutIn3);
			gcAudio.setOneShot("kami");
			twpCutIn2.enabled = true;
			twpCutIn3.enabled = true;
			break;
			
		}
	}



	// カットイン１消去
	public void endCutIn1()
	{
		// Swaps the finished tween for a new, disabled TweenPosition on child CutIn1, so the exit
		// slide can be set up without starting yet; the field now points at the new component.
		Destroy(twpCutIn1);
		twpCutIn1 = gameObject.transform.FindChild("CutIn1").gameObject.AddComponent<TweenPosition>();
		twpCutIn1.enabled = false;


		// StartCoroutine with a string finds the method by name, so renaming scEndCutIn1 means
		// changing this string too.
		StartCoroutine("scEndCutIn1");
	}

	IEnumerator scEndCutIn1()
	{
		yield return new WaitForSeconds(1.0f);

		twpCutIn1.from = Vector3.zero;
		twpCutIn1.to = new Vector3(fEndX, 0, 0);
		twpCutIn1.duration = fDuration;


		// Example with iCutInNum 2: after the one-second pause, cut-in 2 enters while cut-in 1
		// exits. With 1, cut-in 1 exits alone and its finish starts setGetString.
		if(2 <= iCutInNum)
		{
			playGalleryCutIn(2);
		}
		else
		{
			EventDelegate.Set(twpCutIn1.onFinished, setGetString);
			twpCutIn1.enabled = true;
		}
		
	}



	// カットイン２消去
	public void endCutIn2()
	{
		Destroy(twpCutIn2);
		twpCutIn2 = gameObject.transform.FindChild("CutIn2").gameObject.AddComponent<TweenPosition>();
		twpCutIn2.enabled = false;

		StartCoroutine("scEndCutIn2");
	}
	
	IEnumerator scEndCutIn2()
	{
		yield return new WaitForSeconds(1.0f);
		
		twpCutIn2.from = Vector3.zero;
		twpCutIn2.to = new Vector3(fEndX, 0, 0);
		twpCutIn2.duration = fDuration;

		if(3 <= iCutInNum)
		{
			playGalleryCutIn(3);
		}
		else
		{
			EventDelegate.Set(twpCutIn2.onFinished, setGetString);
			twpCutIn2.enabled = true;
		}
		
	}





	// カットイン３消去
	public void endCutIn3()
	{
		Destroy(twpCutIn3);
		twpCutIn3 = gameObject.transform.FindChild("CutIn3").gameObject.AddComponent<TweenPosition>();
		twpCutIn3.enabled = false;

		StartCoroutine("scEndCutIn3");
	}
	
	IEnumerator scEndCutIn3()
	{
		yield return new WaitForSeconds(1.0f);
		
		twpCutIn3.from = Vector3.zero;
		twpCutIn3.to = new Vector3(fEndX, 0, 0);
		twpCutIn3.duration = fDuration;

		// The third cut-in is the last, so its exit always leads on to the text.
		EventDelegate.Set(twpCutIn3.onFinished, setGetString);
		twpCutIn3.enabled = true;

	}


	
	
	/// <summary>
	/// Fades the get text in over one second. Its finish goes to setCompString when iGalleryComp is
	/// 1, otherwise straight to endAll.
	/// </summary>
	public void setGetString()
	{
		twaGetString.from = 0.0f;
		twaGetString.to = 1.0f;
		twaGetString.duration = 1.0f;
		if(gcPP.iGalleryComp == 1)
		{
			EventDelegate.Set(twaGetString.onFinished, setCompString);
		}
		else
		{
			EventDelegate.Set(twaGetString.onFinished, endAll);
		}
		gcAudio.setOneShot("tuika");
		twaGetString.enabled = true;
		
	}
	
	public void setCompString()
	{
		// Replaces the shown get tween with a fresh one on child GalleryGet, reversed to fade out,
		// while the complete text is set to fade in. Both start together one second later in
		// scSetCompString.
		Destroy(twaGetString);
		twaGetString = gameObject.transform.FindChild("GalleryGet").gameObject.AddComponent<TweenAlpha>();
		twaGetString.enabled = false;

		twaGetString.from = 1.0f;
		twaGetString.to = 0.0f;
		twaGetString.duration = 1.0f;

		twaCompString.from = 0.0f;
		twaCompString.to = 1.0f;
		twaCompString.duration = 1.0f;

		EventDelegate.Set(twaCompString.onFinished, endAll);

		StartCoroutine("scSetCompString");
	}

	IEnumerator scSetCompString()
	{
		yield return new WaitForSeconds(1.0f);

		gcAudio.setOneShot("tuika");
		twaGetString.enabled = true;
		twaCompString.enabled = true;
	}


	/// <summary>
	/// Fades out whichever text is on screen, using the same iGalleryComp test as setGetString,
	/// after a one-second hold in scEndAll. The fade's finish calls endAllSendMes.
	/// </summary>
	public void endAll()
	{
		if(gcPP.iGalleryComp == 1)
		{
			Destroy(twaCompString);
			twaCompString = gameObject.transform.FindChild("GalleryComp").gameObject.AddComponent<TweenAlpha>();
			twaCompString.enabled = false;
			
			twaCompString.from = 1.0f;
			twaCompString.to = 0.0f;
			twaCompString.duration = 1.0f;
			
			EventDelegate.Set(twaCompString.onFinished, endAllSendMes);
		}
		else
		{
			Destroy(twaGetString);
			twaGetString = gameObject.transform.FindChild("GalleryGet").gameObject.AddComponent<TweenAlpha>();
			twaGetString.enabled = false;
			
			twaGetString.from = 1.0f;
			twaGetString.to = 0.0f;
			twaGetString.duration = 1.0f;

			EventDelegate.Set(twaGetString.onFinished, endAllSendMes);
		}

		StartCoroutine("scEndAll");
		
		
	}
	

	IEnumerator scEndAll()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(gcPP.iGalleryComp == 1)
		{
			twaCompString.enabled = true;
		}
		else
		{
			twaGetString.enabled = true;
		}
	}


	public void endAllSendMes()
	{
		// SendMessage calls endGalleryGetCutIn on the components of the SceneManager object, which
		// reports that the whole sequence has ended.
		GameObject.FindGameObjectWithTag("SceneManager").gameObject.SendMessage("endGalleryGetCutIn");
	}
}
