/*
 * Builds the stage select screen: Awake hides both ad icons, starts the stage BGM, clears the
 * saved scene name and fades in Panel. Start then lays out one entry per stage, showing each
 * unlocked stage's prefab and a lock for the rest.
 */
using UnityEngine;


public class StgSelectMng : MonoBehaviour {

	private AdsManager gcAds = null;
	
	private GameObject goPanel = null;

	private AppMng gcApp = null;
	private PPMng gcPP = null;
	
	private AudioMng gcAudio = null;
	
	private GameObject goTmp = null;

	[SerializeField]
	private Vector3[] v3ArrStgPos = {
		new Vector3(0, 230, 0),
		new Vector3(0, 144, 0),
		new Vector3(0, 58, 0),
		new Vector3(0, -32, 0),
		new Vector3(0, -114, 0),
		new Vector3(0, -200, 0),
		new Vector3(0, -286, 0)
	};


	void Awake () {

		gcAds = GameObject.FindGameObjectWithTag("AdsMng").gameObject.GetComponent< AdsManager >();
		gcAds.ImobileIconVIewSetting(false);
		gcAds.ImobileIconVIewSettingGameScene(false);

		gcAudio = this.gameObject.GetComponent< AudioMng >();
		gcAudio.setBgm("stagebgm", 0.5f);

		goTmp = GameObject.FindGameObjectWithTag("AppManager");
		gcApp = goTmp.GetComponent< AppMng >();
		gcPP = goTmp.GetComponent< PPMng >();
		goTmp = null;

		gcPP.setPPSceneName(string.Empty);

		goPanel = GameObject.Find("Panel");

		gcApp.genSceneStartFadeout(ref goPanel);
	}
	
	// Use this for initialization
	void Start () {

		for (int i = 0; i < gcApp.iMaxStgNum ; i++) {
			// Stage 1 is always open, and stage i+1 opens when i is at most iClearStgNum; for
			// example, an iClearStgNum of 2 opens stages 1 to 3 and locks stage 4 onward.
			// iMaxStgNum must not exceed the seven positions in v3ArrStgPos.
			if (i == 0 || i <= gcPP.iClearStgNum) {
				goTmp = MyLibrary.MyMethod.setInstantiate("StgSelect/Stg" + (i + 1).ToString());
			} else {
				goTmp = MyLibrary.MyMethod.setInstantiate("StgSelect/Lock");
			}
			MyLibrary.MyMethod.setParrent(ref goTmp, ref goPanel, Vector3.one, v3ArrStgPos[i], "Under");
			goTmp = null;
		}
	}
}
