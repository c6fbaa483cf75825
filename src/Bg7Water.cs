/*
 * Plays a water fade in two steps: when the first alpha tween finishes, it waits one second and
 * replays the tween from opaque to clear. It then sends endBg7Water to the scene manager and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Bg7Water : MonoBehaviour {

	[SerializeField]
	private TweenAlpha twaWater;
	private GameObject goTmp;

	void Awake () {

		goTmp = GameObject.FindGameObjectWithTag("SceneManager").gameObject;
		EventDelegate.Set(twaWater.onFinished, endTwa);
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// いったんSCに処理を飛ばし、ウェイトをかける
	/// </summary>
	public void endTwa () {
		StartCoroutine("scEndTwa");
	}
	private IEnumerator scEndTwa()
	{
		yield return new WaitForSeconds(1.0f);

		twaWater.ResetToBeginning();
		twaWater.from = 1.0f;
		twaWater.to = 0.0f;
		
		// Set replaces the endTwa handler, so the second finish goes to endTwa2 instead of
		// starting the wait again.
		EventDelegate.Set(twaWater.onFinished, endTwa2);
		twaWater.Play();
	}

	/// <summary>
	/// スペシャルルームとそうでないルームのBGが少しずれるためその表現
	/// </summary>
	public void endTwa2 () {
		goTmp.SendMessage("endBg7Water");
		Destroy(this.gameObject);
	}
}
