/*
 * Keeps the player's held items in fixed slots, shows each one as a clickable icon, tracks which
 * slots are chosen, and records the order in which items were obtained. getItemNo finds the first
 * empty slot, getItemCommon fills it and records the name, and costItemCommon empties it again.
 * Slot numbers passed between these methods are 1-based, with 0 meaning none. strArrItemHave,
 * iArrItemChoice and goArrItemIcon are indexed in parallel by slot minus one. It also spawns and
 * removes the zoomed item view through flags on GameMng.
 */
using UnityEngine;
using MyLibrary;

public class Item : MonoBehaviour {

	// 呼び出し部分の最初
	GameMng gcGame;
	AudioMng gcAudio;


	// アイテム所持変数
	public 		    string[]	strArrItemHave;		// アイテム所持変数
	/// <summary>
	/// 1 marks the slot as chosen and 0 as not chosen, at the same index as strArrItemHave.
	/// </summary>
	public          int[]       iArrItemChoice;     // アイテムの選択チェック
	/// <summary>
	/// Filled in order at iItemGetLastNo, which counts the items obtained so far and is also the
	/// next free index.
	/// </summary>
	public 			string[]	strArrItemGet = new string[20];		// アイテム取得順変数（ソート付）
	public 			int			iItemGetLastNo;				// 最後に取得したアイテムの番号


	// アイテム欄UI用
	public 		GameObject[]	goArrItemIcon;		// アイテム置場所s
	
	/// <summary>
	/// Screen position of each icon, indexed by slot minus one, so there are four positions for
	/// slots 1 to 4.
	/// </summary>
	public static Vector3[]		v3ArrIconPosition = {new Vector3(-252f, 517f, 0f), 
														new Vector3(-141f, 517f, 0f),
														new Vector3(-31f, 517f, 0f),
														new Vector3(80f, 517f, 0f)};
	public 		GameObject		goItemIconParrent;	// アイテム置場所
	public 		GameObject		goItemIconPrefab;	// アイテム
	

	
	// アイテム
	Vector3              v3IconScale = new Vector3(1f, 1f, 1f);
	
	
	// ズーム出現
	GameObject		goZmItem;
	string[]        strArrBtnArg;
	GameObject		goTmp;
	
	
	void Awake()
	{
		gcGame = gameObject.GetComponent<GameMng>();
		gcAudio = gameObject.GetComponent<AudioMng>();
	}

	// Use this for initialization
	void Start () {

	}
	
	void Update () {
	}

	// アイテム取得チェック（全部投げて状態チェック）
	public bool chkTargetItemGet(string strTargetItemName)
	{
		for (int iMakeLoop = 0;iMakeLoop < strArrItemGet.Length; iMakeLoop++)
		{
			if (strArrItemGet[iMakeLoop] == strTargetItemName)
			{
				return true;
			}
		}
		return false;
	}
	// アイテム取得チェック → アイテム配列No返却
	public int getTargetItemArrNo(string strTargetItemName)
	{
		// Returns the 0-based index in the acquisition list, or 9999 when the name is absent;
		// callers compare against 9999.
		for (int iMakeLoop = 0;iMakeLoop < strArrItemGet.Length; iMakeLoop++)
		{
			if (strArrItemGet[iMakeLoop] == strTargetItemName)
			{
				return iMakeLoop;
			}
		}
		return 9999;		// 該当なし
	}


	public void clearTargetItemGet(string strTargetItemName)
	{
		int        iNo;
		iNo = getTargetItemArrNo(strTargetItemName);
		
		// 該当なしエラー
		if (iNo == 9999)
		{
			return;
		}
		else
		{
			// Blanks only the first matching entry. Later entries keep their index and
			// iItemGetLastNo is not lowered.
			strArrItemGet[iNo] = null;
		}
	}
	// アイテム所持チェック
	public bool chkTargetItemHave(string strTargetItemName)
	{
		for (int iMakeLoop = 0;iMakeLoop < strArrItemHave.Length; iMakeLoop++)
		{
			// アイテムを取得していたら、その時点で終了しtrueを返却する
			if (strArrItemHave[iMakeLoop] == strTargetItemName)
			{
				return true;
			}
		}
		return false;
	}

	// アイテム選択ckeck
	public bool chkTargetItemChoice(string strTargetItemName)
	{
		// Looks at the first slot holding the name and returns that slot's chosen flag, even if a
		// later slot with the same name is chosen.
		for (int iMakeLoop = 0;iMakeLoop < iArrItemChoice.Length; iMakeLoop++)
		{
			// アイテムを取得していたら、その時点で終了しtrueを返却する
			if (strArrItemHave[iMakeLoop] == strTargetItemName)
			{
				if (iArrItemChoice[iMakeLoop] == 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	}

	// アイテム選択中check
	public bool chkAllItemChoice()
	{
		for (int iMakeLoop = 0;iMakeLoop < iArrItemChoice.Length; iMakeLoop++)
		{
			if (iArrItemChoice[iMakeLoop] == 1)
			{
				return true;
			}
		}
		return false;
	}
	
	
	// アイテム所持チェック → アイテム配列No返却
	public int chkTargetItemNum(string strTargetItemName)
	{
		for (int iMakeLoop = 0;iMakeLoop < strArrItemHave.Length; iMakeLoop++)
		{
			if (strArrItemHave[iMakeLoop] == strTargetItemName)
			{
				// Returns the 1-based slot so that 0 can mean the item is not held.
				return iMakeLoop + 1;
			}
		}
		return 0;
	}
	
	// 空いてる番号を検索返却（空いてなかったら0が出る）
	public int getItemNo()
	{
		for (int iMakeLoop = 0;iMakeLoop < strArrItemHave.Length; iMakeLoop++)
		{
			// Example: {"A", null, "", "B"} returns 2, because index 1 is the first null or empty
			// entry.
			if (strArrItemHave[iMakeLoop] == string.Empty || strArrItemHave[iMakeLoop] == null)
			{
				return iMakeLoop + 1;
			}
		}
		return 0;
	}

	// アイテムアイコン出現
	public void setItemIconObj(int iPos, string strItemName)
	{
		// iPos is a 1-based slot. The prefab copy gets sprite itemicon_ plus the name and is
		// placed at that slot's position.
		goArrItemIcon[iPos - 1] = MyMethod.setInstantiate(ref goItemIconPrefab);
		goArrItemIcon[iPos - 1].GetComponent<UISprite>().spriteName = "itemicon_" + strItemName;
		MyMethod.setParrent(ref goArrItemIcon[iPos - 1], ref goItemIconParrent, v3IconScale, v3ArrIconPosition[iPos - 1], "None");

		// The button passes {slot, name} as strings to ctrlItemChoice on the scene manager;
		// setItemChoiceOnOff parses the slot back from the first entry.
		strArrBtnArg = new string[2]{iPos.ToString(), strItemName};
		MyMethod.setBm(ref goArrItemIcon[iPos - 1], "ctrlItemChoice", MyDataType.EnumBtnTarget.SceneManager, strArrBtnArg, false);
	}

	// アイテム取得による綿タイプ変数を操作するメソッド
	public bool getItemCommon(string strZmItemName)
	{
		int iItemNo = getItemNo();
		// Returns false with no side effects when every slot is filled.
		if (iItemNo == 0)
		{
			return false;
		}

		////追加で編集（遅くなっているため）
		gcAudio.setOneShot("item");
		setItemIconObj(iItemNo, strZmItemName);
		
		// The name goes into both the held slot and the acquisition list; getItemCommonNonSE does
		// the same without the sound.
		strArrItemHave[iItemNo - 1] = strZmItemName;
		strArrItemGet[iItemGetLastNo] = strZmItemName;

		iItemGetLastNo++;

		return true;
	}

	// アイテム取得による綿タイプ変数を操作するメソッド
	public bool getItemCommonNonSE(string strZmItemName)
	{
		int iItemNo = getItemNo();
		if (iItemNo == 0)
		{
			return false;
		}

		setItemIconObj(iItemNo, strZmItemName);

		strArrItemHave[iItemNo - 1] = strZmItemName;
		strArrItemGet[iItemGetLastNo] = strZmItemName;

		iItemGetLastNo++;

		return true;
	}

	// アイテム使用による綿タイプ変数を操作するメソッド
	public void costItemCommon(string strItemName)
	{
		// The name must be held, because chkTargetItemNum gives its 1-based slot. The icon, name
		// and chosen flag of that slot are all cleared.
		int iItemNo = chkTargetItemNum(strItemName);
		Destroy(goArrItemIcon[iItemNo - 1]);
		goArrItemIcon[iItemNo - 1] = null;
		strArrItemHave[iItemNo - 1] = null;
		iArrItemChoice[iItemNo - 1] = 0;
		
		// 念のために
		Resources.UnloadUnusedAssets();
	}







	// ズームアイテム出現
	public void setZmItem(string strZmItemName)
	{
		// Sets the GameMng flags, then loads ZmItem plus the name from the Game/ZmItem folder and
		// puts it under goPanel2.
		gcGame.strNowZmItemName = strZmItemName;
		gcGame.bZmItem = true;
		goZmItem = MyMethod.setInstantiate("Game/ZmItem/ZmItem" + strZmItemName);
		MyMethod.setParrent(ref goZmItem, ref gcGame.goPanel2, "Under");
		
	}

	// ZmItemが呼ばれた時点は元から終了基準が決まっているため、
	// 関数内の引数は使わないが、ZmItemInStop内には必要（設定してあり）
	public void execZmItemOut(string[] strArrArg)
	{
		// Clears the same GameMng flags that setZmItem set, then removes every object tagged
		// ZmItem.
		gcGame.strNowZmItemName = string.Empty;
		gcGame.bZmItem = false;

		string strZmItemName = strArrArg[0];
		MyMethod.setDestroyTag("ZmItem");

	}





	// アイテム選択
	public void setItemChoiceOnOff(string[] strArrArg, bool bActive)
	{
		// strArrArg is the {slot, name} pair the icon button was given. The slot's Choice child
		// shows the mark, and iArrItemChoice follows bActive.
		int iIconNo = int.Parse(strArrArg[0]);
		string strItemName = strArrArg[1];
		
		// マーク指定
		goArrItemIcon[iIconNo - 1].transform.FindChild("Choice").gameObject.SetActive(bActive);
		
		if(bActive)
		{
			iArrItemChoice[iIconNo - 1] = 1;
		}
		else
		{
			iArrItemChoice[iIconNo - 1] = 0;
		}
		

	}
	
	// 不要かもしれないが残しておく
	public void setOtherItemChoiceoff(string strItemName)
	{
		for(int iMakeLoop = 0; iMakeLoop < iArrItemChoice.Length; iMakeLoop++)
		{
			// Clears every chosen slot whose item differs from strItemName, and leaves a chosen
			// slot holding that name as it is.
			if(iArrItemChoice[iMakeLoop] == 1 && strArrItemHave[iMakeLoop] != strItemName)
			{
				iArrItemChoice[iMakeLoop] = 0;
				goArrItemIcon[iMakeLoop].transform.FindChild("Choice").gameObject.SetActive(false);
			}
		}
		
	}

	
}
