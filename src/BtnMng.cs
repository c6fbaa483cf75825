/*
 * Sends a named message to a target object when the button is clicked. OnClick picks the target
 * from BtnTarget: by tag, by name, or as this object or its parent. It then calls SendMessage with
 * strFuncName and adds strArrArg as one string-array argument when the array is not empty. With
 * bWait set, the send moves into the scOnClick coroutine, which waits fWaitSecond and reuses the
 * target kept in goTarget.
 */
using UnityEngine;
using System.Collections;

//==============================================================================
// ï¿½{ï¿½^ï¿½ï¿½NGUIï¿½ï¿½ï¿½æ±ï¿½ï¿½ï¿½ ï¿½Xï¿½Nï¿½ï¿½ï¿½vï¿½g
//==============================================================================
public class BtnMng : MonoBehaviour {
	/// <summary>
	/// When true, the send is delayed by fWaitSecond instead of being made at once.
	/// </summary>
	public bool bWait=false;
	[SerializeField] float						fWaitSecond=0.5f;					// ï¿½Ò¿ï¿½ï¿½ï¿½ï¿½ï¿½ï¿½Ô¡`ï¿½Oï¿½ï¿½ï¿½ï¿½ï¿½æµ¦ ï¿½`ï¿½ï¿½ï¿½[ï¿½`ï¿½ï¿½ï¿½´ ï¿½Oï¿½ï¿½ï¿½ï¿½ï¿½Oï¿½ï¿½ï¿½Ü²Ø±ï¿½
	public MyLibrary.MyDataType.EnumBtnTarget							BtnTarget;// ï¿½Ó¼Æ²Æ°ï¿½ï¿½ï¿½Ä¶Þ°ï¿½ï¿½Ø¯ï¿½ï¿½Ûµï¿½ï¿½ï¿½
	/// <summary>
	/// Sent whole as a single string[] argument, so the receiving method must take a string array;
	/// with zero entries no argument is sent.
	/// </summary>
	public string[]							strArrArg=new string[0];			// ï¿½Ó¼Æ²Æ°ï¿½ï¿½ï¿½×¸ï¿½ï¿½ï¿½X
	/// <summary>
	/// Read only when BtnTarget is Other, as the name passed to GameObject.Find.
	/// </summary>
	public string							strTOName="";						// ï¿½Gï¿½Ö¯Ä¦Wï¿½ß²Ô­ï¿½ï¿½
	public string							strFuncName="";						// ï¿½Ãµï¿½ï¿½ï¿½ï¿½_ï¿½ı´ï¿½ï¿½Ö¸Û¸ï¿½ï¿½ï¿½Ì§Iï¿½ï¿½ï¿½ï¿½ï¿½Þ²Ô­ï¿½ï¿½
	GameObject goTarget;
	//=========================================================================
	// @@@@ ï¿½Lï¿½æ¤¤ï¿½ï¿½ï¿½ï¿½ï¿½×¸ï¿½ @@@@
	//=========================================================================
	void OnClick() {
		if(string.Empty==strFuncName){ return; }
		switch(BtnTarget){
		case MyLibrary.MyDataType.EnumBtnTarget.AppManager:
			goTarget=GameObject.FindGameObjectWithTag( "AppManager" );
			break;
		case MyLibrary.MyDataType.EnumBtnTarget.SceneManager:
			goTarget=GameObject.FindGameObjectWithTag(  "SceneManager" );
			break;
		case MyLibrary.MyDataType.EnumBtnTarget.Other:
			goTarget=GameObject.Find( strTOName );
			break;
		case MyLibrary.MyDataType.EnumBtnTarget.Self:
			goTarget=gameObject;
			break;
		case MyLibrary.MyDataType.EnumBtnTarget.Parrent:
			goTarget=gameObject.transform.parent.gameObject;
			break;
		case MyLibrary.MyDataType.EnumBtnTarget.BgScript:
			goTarget=GameObject.FindGameObjectWithTag(  "BgScript" );
			break;
		}
		// A tag or name that matches no object gives null, and the click does nothing.
		if(null==goTarget){ return; }
		
		if ( bWait ) {														// ï¿½Ò¿ï¿½ï¿½ï¿½ï¿½ï¿½ï¿½×¸ï¿½ï¿½ï¿½ï¿½ï¿½Gï¿½Yï¿½ò¿¯Ñ¶ß½Û¸ï¿½
			StartCoroutine( "scOnClick" );
		} else {															// ï¿½ÊÞ¶Ä°ß¸ï¿½ï¿½ï¿½Xï¿½È¼Ş´×¸ï¿½ï¿½ï¿½ï¿½ï¿½Gï¿½Yï¿½ò¿¯Ñ¶ß½ï¿½
			if ( 0 < strArrArg.Length ) {
				goTarget.SendMessage ( strFuncName, strArrArg );
			} else {
				goTarget.SendMessage ( strFuncName );
			}
		}
	}
	//=====================================================================================
	// @@@@ ï¿½Ò¿ï¿½ï¿½ï¿½ï¿½ï¿½ï¿½Ô¡bï¿½Þ²Ô­×¸ï¿½ï¿½ï¿½ï¿½ï¿½ò¿¯Ñ¶ß½Û¸ï¿½ @@@@
	//=====================================================================================
	IEnumerator scOnClick() {
		yield return new WaitForSeconds(fWaitSecond);						// ï¿½Ò¿ï¿½ï¿½ï¿½ï¿½ï¿½ï¿½Ô¡
		if ( 0 < strArrArg.Length ) {
			goTarget.SendMessage ( strFuncName, strArrArg );
		} else {
			goTarget.SendMessage ( strFuncName );
		}
	}
}
