/*
 * Runs the opening scene: Awake clears the saved scene name and starts bgm03, Start hides both ad
 * icons, and endScene moves to the title scene through AppMng.
 */
using UnityEngine;


public class OpeningMng : MonoBehaviour {

	private GameObject goPanel = null;
	private GameObject goTmp = null;

	private AppMng gcApp = null;
	private PPMng gcPP = null;
	private AudioMng gcAudio = null;
	private AdsManager gcAds = null;

	void Awake () {

		goTmp = GameObject.FindGameObjectWithTag("AppManager");
		gcApp = goTmp.GetComponent< AppMng >();
		gcPP = goTmp.GetComponent< PPMng >();

		gcAudio = this.gameObject.GetComponent< AudioMng >();

		goTmp = null;

		gcPP.setPPSceneName(string.Empty);
		gcAudio.setBgm("bgm03", 0.5f);

	}

	// Use this for initialization
	void Start () {
		gcAds = GameObject.FindGameObjectWithTag("AdsMng").gameObject.GetComponent< AdsManager >();
		gcAds.ImobileIconVIewSetting(false);
		gcAds.ImobileIconVIewSettingGameScene(false);
	}
	

	public void endScene() {
		gcApp.setSceneMove(new string[] { "TitleScene" });
	}
}
