/*
 * Lights six fire objects in order, with a sound for each. JinAfter enables the first fire's
 * TweenAlpha. Each FireAfterN then turns fire N's tween into a ping-pong between alpha 1.0 and 0.6
 * every second and enables fire N+1, so calling them in order from 1 to 6 lights the row one by
 * one. FireAfter6 is the last step: it starts the door-closing talk in Stg1 and calls
 * setAllNotActive(false) on GameMng.
 */
using UnityEngine;


public class JinAppearance : MonoBehaviour {

	GameMng gcGame;
	Stg1 gcStg1;

	[SerializeField]
	GameObject goFire1;
	[SerializeField]
	GameObject goFire2;
	[SerializeField]
	GameObject goFire3;
	[SerializeField]
	GameObject goFire4;
	[SerializeField]
	GameObject goFire5;
	[SerializeField]
	GameObject goFire6;
	TweenAlpha twaFire1;
	TweenAlpha twaFire2;
	TweenAlpha twaFire3;
	TweenAlpha twaFire4;
	TweenAlpha twaFire5;
	TweenAlpha twaFire6;

	AudioSource asHi;
	AudioClip acHi;

	float fStartAlpha = 1.0f;
	float fEndAlpha = 0.6f;
	float fDurationTime = 1.0f;

	void Awake()
	{
		gcGame = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<GameMng>();
		gcStg1 = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<Stg1>();
		twaFire1 = goFire1.GetComponent<TweenAlpha>();
		twaFire2 = goFire2.GetComponent<TweenAlpha>();
		twaFire3 = goFire3.GetComponent<TweenAlpha>();
		twaFire4 = goFire4.GetComponent<TweenAlpha>();
		twaFire5 = goFire5.GetComponent<TweenAlpha>();
		twaFire6 = goFire6.GetComponent<TweenAlpha>();

		// The sound played for each fire is whatever clip is set on this object's AudioSource,
		// read once here.
		asHi = gameObject.GetComponent<AudioSource>();
		acHi = asHi.clip;

	}
	void Update () {
	
	}


	public void JinAfter()
	{
		twaFire1.enabled = true;
		asHi.PlayOneShot(acHi);
	}

	

	public void FireAfter1()
	{
		twaFire1.from = fStartAlpha;
		twaFire1.to = fEndAlpha;
		twaFire1.duration = fDurationTime;
		twaFire1.style = UITweener.Style.PingPong;
		// ResetToBeginning before Play makes the pulse start from fStartAlpha with the new
		// settings.
		twaFire1.ResetToBeginning();
		twaFire1.Play();



		twaFire2.enabled = true;
		asHi.PlayOneShot(acHi);
	}

	public void FireAfter2()
	{
		twaFire2.from = fStartAlpha;
		twaFire2.to = fEndAlpha;
		twaFire2.duration = fDurationTime;
		twaFire2.style = UITweener.Style.PingPong;
		twaFire2.ResetToBeginning();
		twaFire2.Play();
		
		twaFire3.enabled = true;
		asHi.PlayOneShot(acHi);
	}

	public void FireAfter3()
	{
		twaFire3.from = fStartAlpha;
		twaFire3.to = fEndAlpha;
		twaFire3.duration = fDurationTime;
		twaFire3.style = UITweener.Style.PingPong;
		twaFire3.ResetToBeginning();
		twaFire3.Play();
		
		twaFire4.enabled = true;
		asHi.PlayOneShot(acHi);
	}

	public void FireAfter4()
	{
		twaFire4.from = fStartAlpha;
		twaFire4.to = fEndAlpha;
		twaFire4.duration = fDurationTime;
		twaFire4.style = UITweener.Style.PingPong;
		twaFire4.ResetToBeginning();
		twaFire4.Play();
		
		twaFire5.enabled = true;
		asHi.PlayOneShot(acHi);
	}

	public void FireAfter5()
	{
		twaFire5.from = fStartAlpha;
		twaFire5.to = fEndAlpha;
		twaFire5.duration = fDurationTime;
		twaFire5.style = UITweener.Style.PingPong;
		twaFire5.ResetToBeginning();
		twaFire5.Play();
		
		twaFire6.enabled = true;
		asHi.PlayOneShot(acHi);
	}

	public void FireAfter6()
	{
		twaFire6.from = fStartAlpha;
		twaFire6.to = fEndAlpha;
		twaFire6.duration = fDurationTime;
		twaFire6.style = UITweener.Style.PingPong;
		twaFire6.ResetToBeginning();
		twaFire6.Play();

		// 炎が扉にかぶるため、炎演出後に扉閉まる会話
		gcStg1.setDoorCloseTalk();
		gcGame.setAllNotActive(false);
	}
}
