/*
 * Fades out numbered child fires one at a time once the stage raises bTLFireExec. Each fade's
 * finish callback re-enters startFireTimer, which chains the next wait and fade. The chain stops
 * when the Sayo rescue ends, or sends overFireLimit once the shared counter iTLVanishFire passes
 * 8.
 */
using UnityEngine;
using System.Collections;

public class TrueFireLimit : MonoBehaviour {

	private AudioMng gcAudio;
	private Stg7 gcStg;

	private bool bUpdatePass;
	private TweenAlpha twaFire;

	void Awake()
	{
		this.gcAudio = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<AudioMng> ();
		this.gcStg = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<Stg7> ();
	}

	void Update()
	{
		// bUpdatePass lets the chain start only once, since later steps come from tween callbacks.
		if (this.bUpdatePass == false && this.gcStg.bTLFireExec) {
			this.bUpdatePass = true;
			this.startFireTimer();
		}
	}

	public void startFireTimer()
	{
		if (this.gcStg.bSayoRescueEnd == false) 
		{
			if (this.gcStg.iTLVanishFire > 8) 
			{
				GameObject.FindGameObjectWithTag ("SceneManager").gameObject.SendMessage ("overFireLimit");
				return;
			}

			this.StartCoroutine("scWaitFireVanish");
		}

	}

	IEnumerator scWaitFireVanish()
	{
		// Waiting fTLOneTime minus the fade time makes each wait plus its fade last fTLOneTime.
		yield return new WaitForSeconds (this.gcStg.fTLOneTime - this.gcStg.fTLFireTweenTime);
		this.twaFire = this.gameObject.transform.FindChild ("Fire" + this.gcStg.iTLVanishFire).GetComponent<TweenAlpha>();
		this.twaFire.from = 1F;
		this.twaFire.to = 0F;
		this.twaFire.duration = this.gcStg.fTLFireTweenTime;
		EventDelegate.Set (this.twaFire.onFinished, new EventDelegate.Callback (this.startFireTimer));
		// Incrementing here means the finish callback checks the count after this fire.
		this.gcStg.iTLVanishFire++;
		this.gcAudio.setOneShot ("hi");
		this.twaFire.ResetToBeginning ();
		this.twaFire.enabled = true;
	}



}
