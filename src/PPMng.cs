/*
 * Keeps the player's saved progress in PlayerPrefs and mirrors it in public fields: the
 * cleared-normal flag, the furthest playable stage, the chosen stage, the gallery states and
 * gallery completion. The scene name and ending type are read straight from storage. The get
 * methods copy stored values into the fields, and the set methods write both and save at once.
 * Gallery state is stored as a comma-joined string of 0/1 flags, and its array is sized in Awake
 * from the gallery count of the AppMng on the same tagged object.
 */
using UnityEngine;


public class PPMng : MonoBehaviour {
	
	private GameObject goAppManager = null;
	private GameObject goGameManager = null;

	private AppMng gcApp = null;


	
	public int iClearNormal = 0;			//ノーマルステージをクリアしたかどうか
	
	public int iClearStgNum = 0;			//挑戦可能なステージの最終数を収める

	public int iChallengeStgNum = 0;		//挑戦するステージ数を収める

	public int iGalleryComp = 0;				//ギャラリーがコンプリートかどうか

	public string[] strArrGalleryState;	//ギャラリーをクリアしたかどうか 0未 1済


	void Awake () {

		goAppManager = GameObject.FindGameObjectWithTag("AppManager");
		gcApp = goAppManager.GetComponent< AppMng >();


		// Entries stay null until getPPGalleryState or initPPGalleryState runs, and
		// chkPPGalleryComp treats anything but "0" as done, so the states should be loaded first.
		strArrGalleryState = new string[gcApp.iGalleryNum];

	}

	/// <summary>
	/// シーン名を取得
	/// </summary>
	/// <returns>取得したシーン名</returns>
	public string getPPSceneName() {
		return PlayerPrefs.GetString("SceneName", string.Empty);
	}

	/// <summary>
	/// シーン名を設定
	/// </summary>
	/// <param name="strVal">セットするシーン名</param>
	public void setPPSceneName(string strVal) {
		setPPString("SceneName", strVal);
	}


	/// <summary>
	/// ノーマルステージのクリア状況を取得
	/// </summary>
	public void getPPClearFlgNormal() {
		iClearNormal = PlayerPrefs.GetInt("ClearNormal", 0);
	}

	/// <summary>
	/// ノーマルステージのクリア状況を設定
	/// </summary>
	/// <param name="iVal">セットする数値々</param>
	public void setPPClearFlgNormal(int iVal = 1) {
		setPPInt("ClearNormal", iVal);
		iClearNormal = iVal;
	}


	/// <summary>
	/// チャレンジ可能なステージ番号の取得
	/// </summary>
	public void getPPClearStgNum() {
		iClearStgNum = PlayerPrefs.GetInt("ClearStgNum", 0);
	}

	/// <summary>
	/// チャレンジ可能なステージ番号を定義
	/// </summary>
	/// <param name="iVal">値</param>
	public void setPPClearStgNum(int iVal = 0) {
		setPPInt("ClearStgNum", iVal);
		iClearStgNum = iVal;
	}


	/// <summary>
	/// 挑戦するステージ番号の取得
	/// </summary>
	public void getPPChallengeStgNum() {
		iChallengeStgNum = PlayerPrefs.GetInt("ChallengeStgNum", 0);
	}

	/// <summary>
	/// 挑戦するステージ番号の定義
	/// </summary>
	/// <param name="iVal">値</param>
	public void setPPChallengeStgNum(int iVal = 0) {
		setPPInt("ChallengeStgNum", iVal);
		iChallengeStgNum = iVal;
	}


	/// <summary>
	/// ギャラリーフラグの初期化
	/// </summary>
	public void initPPGalleryState() {
		
		string strTemp = string.Empty;

		// Builds one flag per gallery item; for example, an iGalleryNum of 3 gives "0,0,0". It
		// also resets the in-memory array to match.
		for (int i = 0; i < gcApp.iGalleryNum; i++ ) {
			if (i == 0) {
				strTemp += "0";
			} else {
				strTemp += ",0";
			}
			strArrGalleryState[i] = "0";
		}

		setPPStr("GalleryState", strTemp);
	}

	/// <summary>
	/// ギャラリーフラグの取得
	/// </summary>
	public void getPPGalleryState() {
		// A missing key is first written as all zeros, so the split always has a stored string to
		// read.
		if (!PlayerPrefs.HasKey("GalleryState")) { 
			initPPGalleryState();
		}

		// After this, the array length follows the stored string rather than iGalleryNum.
		strArrGalleryState = PlayerPrefs.GetString("GalleryState").Split(',');
	}

	/// <summary>
	/// ギャラリーフラグの定義
	/// </summary>
	/// <param name="iGalleryNo">値</param>
	public void setPPGalleryState(int iGalleryNo = 0) {

		// Gallery numbers are 1-based: 0 is the default and is ignored, and number 3 sets index 2.
		if (iGalleryNo == 0) {
			return;
		}

		if (!PlayerPrefs.HasKey("GalleryState")) { 
			initPPGalleryState();
		}

		// Only this entry changes, but Join writes the whole array back, so the array must already
		// hold the loaded states.
		strArrGalleryState[iGalleryNo - 1] = "1";

		setPPStr("GalleryState", string.Join(",", strArrGalleryState));


	}

	/// <summary>
	/// ギャラリーのコンプリートフラグのチェック
	/// </summary>
	public void chkPPGalleryComp() {

		// Starts as complete and drops to 0 at the first "0" entry; an empty array stays at 1.
		int iFlg = 1;
		for (int i = 0; i < strArrGalleryState.Length; i++) {
			if (strArrGalleryState[i] == "0") {
				iFlg = 0;
				break;
			}
		}

		// Writes only when the flag has changed, so repeated checks do not save each time.
		if (iFlg != iGalleryComp) {
			setPPGalleryComp(iFlg);
		}

	}

	/// <summary>
	/// ギャラリーのコンプリートフラグの定義
	/// </summary>
	/// <param name="iVal">値</param>
	public void setPPGalleryComp(int iVal) {
		setPPInt("GalleryComp", iVal);
		iGalleryComp = iVal;
	}

	/// <summary>
	/// ギャラリーのコンプリートフラグの取得
	/// </summary>
	public void getPPGalleryComp() {
		iGalleryComp = PlayerPrefs.GetInt("GalleryComp", 0);
	}


	/// <summary>
	/// エンディングの取得
	/// </summary>
	public int getPPEndingType() {
		// Defaults to ending 1 when nothing is stored.
		return PlayerPrefs.GetInt("EndingType", 1);
	}

	/// <summary>
	/// エンディングの定義
	/// </summary>
	/// <param name="iVal">値</param>
	public void setPPEndingType(int iVal) {
		setPPInt("EndingType", iVal);
	}


	
	/// <summary>
	/// PlayerPrefsにInt型の引数をセット＆セーブ
	/// </summary>
	/// <param name="strName">PlayerPrefsのキー</param>
	/// <param name="iVal">セットする値</param>
	public void setPPInt(string strName, int iVal) {
		PlayerPrefs.SetInt(strName, iVal);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// PlayerPrefsにString型の引数をセット＆セーブ
	/// </summary>
	/// <param name="strName">PlayerPrefsのキー</param>
	/// <param name="strVal">セットする値</param>
	public void setPPStr(string strName, string strVal) {
		PlayerPrefs.SetString(strName, strVal);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// PlayerPrefsにString型の引数をセット＆セーブ
	/// </summary>
	/// <param name="strName">PlayerPrefsのキー</param>
	/// <param name="strVal">セットする値</param>
	public void setPPString(string strName, string strVal) {
		// Same as setPPStr; setPPSceneName uses this one.
		PlayerPrefs.SetString(strName, strVal);
		PlayerPrefs.Save();
	}
}
