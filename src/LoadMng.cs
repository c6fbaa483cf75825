/*
 * Reads the saved scene name and loads that scene, or TitleScene when the name is empty or null.
 */
using UnityEngine;

public class LoadMng : MonoBehaviour {

	private PPMng gcPP = null;


	void Awake() {
		gcPP = GameObject.FindGameObjectWithTag("AppManager").GetComponent< PPMng >();
	}

	// Use this for initialization
	void Start () {

		string strSceneName = gcPP.getPPSceneName();
		if (strSceneName == string.Empty || strSceneName == null) {
			Application.LoadLevel("TitleScene");
		} else {
			Application.LoadLevel(strSceneName);
		}
	}
}
