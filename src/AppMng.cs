/*
 * Keeps a single persistent app manager alive across scenes, reads saved progress at startup
 * through the PPMng on the same object, and starts scene changes. Awake removes duplicate copies
 * and, in debug mode, rewrites the save data. It then loads progress. setSceneMove records the
 * target scene and, for the game scene, the stage to play. Only after that does it spawn the
 * fade-in prefab under a panel of the current scene. Other scene managers find this object by the
 * AppManager tag and call genSceneStartFadeout when a scene opens.
 */
using UnityEngine;
using MyLibrary;

public class AppMng : MonoBehaviour
{
	public bool					bDebug;					// デバッグ機能を動かすか
	public bool					bDebugInit;				// デバッグをPPデータ初期化のために動かすか
	public bool					bDebugNormalClear;		// 通常クリアフラグをON( 3 )にしてスタートするためのフラグ
	public bool					bDebugGalleryComp;		// ギャラリーを100%にしてスタートするためのフラグ
	[SerializeField] private	int				iDebugClearStageNum;		// クリアステージのステージ数を直接指定できる
	[SerializeField] private	int				iDebugChallengeStageNum;	// 挑戦ステージのステージ数を直接指定できる
	/// <summary>
	/// Index i stands for gallery number i + 1 when execDebug writes the states.
	/// </summary>
	[SerializeField] private	bool[]			bArrDebugGallery = new bool[25];		// 開訪済みのギャラリー状態を直接指定できる

	public string				strAndroidLineUrl;		// ラインのURL　アンドロイド版
	public string				strAndroidTwitterUrl;	// ツイッターのURL
	public string				striOSLineUrl;			// ラインのURL　iOS版
	public string				striOSTwitterUrl;		// ツイッターのURL

	public GameObject			goPrefabSceneFadeOut;	// シーン開始時にフェードアウトする用のPrefab
	public GameObject			goPrefabSceneFadeIn;	// シーンを切り替えるときにフェードインする用のPrefab

	public int					iMaxStgNum;				// ゲームステージの上限階数
	public int					iGalleryNum;			// ギャラリーが何個あるか

	private PPMng				gcPP;					// PPMngへのリンク
	private GameObject			goTmp;					// GameObject用の一時入れ物						// 本体でも使い回してる
	private Rect				recOnGui;				// OnGUIで使用するRect用で位置を指定する用

	void OnGUI()
	{
		GUI.TextField(recOnGui, string.Empty);					// 透明なボタン。透明でも当たり判定はある
	}

	public void setPPDel()					// PPを全削除する
	{
		// Removes every saved key, then Save writes the empty state out at once instead of waiting
		// for the application to quit.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	private void execDebug()				// デバッグ用のコードを動作させる
	{
		if(!bDebug){ return; }				// デバッグする設定以外なら抜ける

		PlayerPrefs.DeleteAll();			// この時点では全部削除

		// With bDebugInit set, nothing is written back after the wipe, so the game starts with no
		// saved progress.
		if(!bDebugInit)
		{
			if(bDebugNormalClear)			// ノーマルエンディングまでの状態を再現
			{
				gcPP.setPPClearFlgNormal(1);	// ステージ達成の最終状態
			}
			else							// 通常クリア用データを初期化
			{
				gcPP.setPPClearFlgNormal(0);
			}
			
			if(bDebugGalleryComp)				// 全ギャラリー解放状態を再現
			{
				gcPP.setPPGalleryComp(1);	// 全部ギャラリー解放済み最終状態
			}
			else							// ギャラリー用データを初期化
			{
				gcPP.setPPGalleryComp(0);
			}

			gcPP.setPPClearStgNum(iDebugClearStageNum);				// クリアステージのステージ数を直接指定できる
			gcPP.setPPChallengeStgNum(iDebugChallengeStageNum);		// 挑戦ステージのステージ数を直接指定できる
			
			for(int i = 0; i < bArrDebugGallery.Length; i++)		// 開訪済みのギャラリー状態を直接指定できる
			{
				if(bArrDebugGallery[i])
				{
					// Example: a true entry at index 0 calls setPPGalleryState(1).
					gcPP.setPPGalleryState(i + 1);
				}
			}
		}

		PlayerPrefs.Save();
	}

	void Awake()			// 最初に動く。タイトルシーンが呼ばれた時に、データが初期化されてないなら初期化。
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("AppManager");
		// A second copy appears whenever a scene holding this object is loaded again. The new copy
		// removes itself and returns, so the kept instance is left untouched.
		if(gos.Length > 1)
		{
			Destroy(this.gameObject);		// ボクが死ぬ
			return;
		}

		DontDestroyOnLoad(this.gameObject);	// 破壊しない

	    gcPP = this.gameObject.GetComponent<PPMng>();		// PPマネージャーを最初に初期化してから処理始まる
		if(bDebug){ execDebug(); }							// 色々あるので、デバッグ時の処理を記す
		
		// The return values are not used here. Later code, such as setSceneMove, reads
		// gcPP.iClearStgNum.
		gcPP.getPPClearFlgNormal();		// 通常エンド時のデータ取得
		gcPP.getPPClearStgNum();		// この人がクリアしたステージ数取得
		gcPP.getPPGalleryState();		// ギャラリークリア状態を取得
		gcPP.getPPGalleryComp();
	}

	public void setSceneMove(string[] strArrArg)
	{											// 一応、すべてのシーンクラスの子にしておく
		GameObject goParrent;
		// strArrArg[0] is the target scene and is indexed without a length check, so callers must
		// always pass at least one element.
		switch(strArrArg[0])
		{
		case "StgClearScene":
		case "GameToTitle":
		case "EndingScene":
			goParrent = GameObject.Find("Panel5(Etc)").gameObject;	// 一番上にあるPanel
			break;
		default:
			goParrent = GameObject.Find("Panel").gameObject;		// 最下段にあるPanel
			break;
		}

		if(strArrArg[0] == "GameToTitle")	// タイトル用
		{
			gcPP.setPPSceneName("TitleScene");
		}
		else			// 他シーン用
		{	
			gcPP.setPPSceneName(strArrArg[0]);
		}

		if(strArrArg[0] == "GameScene")		// ゲームシーンを開始するときだけステージ数を指定する
		{									// 2,3個同時に発動させないということを前提に置く
			if(1 < strArrArg.Length)	// 引数成否確認 // 1より多くなるのは指定がある指定ステージ場
			{
				gcPP.setPPChallengeStgNum(int.Parse(strArrArg[1]));
			}
			else
			{
				// Example with iMaxStgNum 10: 4 cleared stages give stage 5. With 9 cleared, 10 <
				// 10 is false, so the cap of 10 is used, as it is for any higher count.
				if(gcPP.iClearStgNum + 1 < iMaxStgNum)	// 上限値を超えなかったら
				{
					gcPP.setPPChallengeStgNum(gcPP.iClearStgNum + 1);	// クリアステージ数に1足したやつが次挑戦するステージです
				}
				else	// 超えた時は上限値
				{
					gcPP.setPPChallengeStgNum(iMaxStgNum);
				}
			}
		}

		
		// The scene name and stage are stored before this point; goTmp is only a scratch reference
		// and is cleared once the object is parented.
		goTmp = MyLibrary.MyMethod.setInstantiate(ref this.goPrefabSceneFadeIn);
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goParrent, "None");		// 指定のGameObjectを親に指定
		goTmp = null;
	}

	public void genSceneStartFadeout(ref GameObject goParrent)
	{
		goTmp = MyLibrary.MyMethod.setInstantiate(ref this.goPrefabSceneFadeOut);
		MyLibrary.MyMethod.setParrent(ref goTmp, ref goParrent, "None");		// 指定のGameObjectを親に指定
		goTmp = null;
	}




	public void openLine()
	{
		Application.OpenURL(this.strAndroidLineUrl);
	}

	public void openTwitter()
	{
		Application.OpenURL(this.strAndroidTwitterUrl);
	}

}
