/*
 * Groups inspector-editable references for view switching and talk windows into serializable
 * holder classes, and collects static helpers for rounding, transform setup, instantiation, button
 * setup and cleanup. The reparenting helpers finish by shifting the object through
 * MyNgui.Scalable, so they depend on Scalable.fScalableDiffPos having been computed beforehand.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace MyLibrary {
	public class MyDataType : MonoBehaviour {
		
		[Serializable]
		public class c_ViewChgType {
			public GameObject goLeft;
			public GameObject goRight;
			public GameObject goBackLeft;
			public GameObject goBackRight;
		}
		
		// ===== Talkテスト用
		[Serializable]
		public class c_TalkWindow {
			public GameObject goWindow;
			public GameObject goTap;
			public GameObject goIconLabel;
			public UILabel uilIconLabel;
			public GameObject goFullLabel;
			public UILabel uilFullLabel;
		}
		[Serializable]
		public class c_TalkIcon {
			public GameObject goIcon;
			public UISprite uisIcon;
			public GameObject goIconFace;
			public UISprite uisIconFace;
		}
		[Serializable]
		public class c_TalkFullBody {
			public GameObject goFull;
			public GameObject goFullFace;
			public UISprite uisFullFace;
		}
		// ===================
		/// <summary>ボタンが誰に反応するか用</summary>
		[Serializable]
		public enum EnumBtnTarget
		{
			/// <summary>
			/// This is the BtnTarget value that setBmExec writes. The explicit numbers keep
			/// serialized values stable, since Unity stores enums as integers.
			/// </summary>
			AppManager		= 0,
			SceneManager	= 1,
			Other			= 2,
			Self			= 3,
			Parrent			= 4,
			BgScript		= 5
		}
	}
	
	public class MyMethod : MonoBehaviour {
		// ToHalfAdjust:数値の四捨五入
		public static double ToHalfAdjust(
		     double dValue, int iDigits)
		{
			// Rounds halves away from zero at iDigits decimals. For example, 1.25 with one digit
			// gives Floor(13.0)/10 = 1.3, and −1.25 gives Ceiling(−13.0)/10 = −1.3. Zero takes the
			// Ceiling branch and stays 0.
			double dCoef = Math.Pow(10, iDigits);
			return dValue > 0 ? (Math.Floor(dValue * dCoef + 0.5d)) / dCoef :
							(Math.Ceiling (dValue * dCoef - 0.5d)) / dCoef;
		}
		public static void setLocalScale(ref GameObject goObj, Vector3 v3Scale) {
			goObj.transform.localScale = v3Scale;
		}
		public static void setLocalPosition(ref GameObject goObj, Vector3 v3Pos) {
			goObj.transform.localPosition = v3Pos;
		}
		public static void setLocalRotate(ref GameObject goObj, Vector3 v3Rotate) {
			goObj.transform.localRotation = Quaternion.Euler(v3Rotate);
		}
		// ゲーム管理の@TML取得時に使用※使用しない可能性にします
		public static float getTwpDurationTime(float fXStartPos, float fXEndPos, float fYStartPos, float fYEndPos, float fBaseTime) {
			// Adds the absolute x and y distances, rounds the sum to a whole number and multiplies
			// it by fBaseTime. For example, from (0,0) to (3.4,2.3) the sum 5.7 rounds to 6,
			// giving 6 × fBaseTime.
			float HDiff = 0;
			// 上がる時間の合計差分が求められる
			if(fYStartPos < fYEndPos) {
				HDiff += fYEndPos - fYStartPos;
			}else {
				HDiff += fYStartPos - fYEndPos;
			}
			if(fXStartPos < fXEndPos) {
				HDiff += fXEndPos - fXStartPos;
			}else {
				HDiff += fXStartPos - fXEndPos;
			}
			HDiff = Mathf.RoundToInt(HDiff);
			return HDiff * fBaseTime;
		}
		
		public static void setParrent(ref GameObject goChild, ref GameObject goParrent, Vector3 v3Scale, Vector3 v3Pos, string strAdjustType) {
			setParrentExec(ref goChild, ref goParrent, v3Scale, v3Pos, strAdjustType);
		}
		public static void setParrent(ref GameObject goChild, ref GameObject goParrent, string strAdjustType) {
			// Keeps the child's local position numbers, read before reparenting, and resets scale
			// to one.
			setParrentExec(ref goChild, ref goParrent, Vector3.one, goChild.transform.localPosition, strAdjustType);
		}
		public static void setParrentExec(ref GameObject goChild, ref GameObject goParrent, Vector3 v3Scale, Vector3 v3Pos, string strAdjustType){
			// The order matters: the position is set in the new parent's space and only then
			// shifted by the ref overload of execAdjustPos, which also moves any TweenPosition
			// endpoints. If Scalable.getDiffPos has never stored an offset, the shift is zero.
			goChild.transform.parent = goParrent.transform;
			setLocalScale(ref goChild, v3Scale);
			setLocalPosition(ref goChild, v3Pos);
			// ゲームディスプレイサイズ変更時に位置調整
			MyNgui.Scalable.execAdjustPos(ref goChild, strAdjustType);
		}
		
		
		public static GameObject setInstantiate(ref GameObject goPrefab) {
			return Instantiate(goPrefab) as GameObject;
		}
		public static GameObject setInstantiate(string strPrefabPath) {
			return Instantiate(Resources.Load(strPrefabPath)) as GameObject;
		}
		
		// ゲーム側ボタンタップ時のセットボーマネージャー呼び出し
		// 一つだけのBtnは下の引数を省略します-----------------
		public static void setBm(ref GameObject goTarget, string strFuncName, MyDataType.EnumBtnTarget BtnTarget=MyDataType.EnumBtnTarget.SceneManager, string[] strArrArg = null
			, bool bWait = false) {
			setBmExec(ref goTarget, ref strFuncName, ref BtnTarget, ref strArrArg, ref bWait);
		}
		/// <summary>
		/// A null function name leaves the component untouched, and a null argument array keeps the
		/// component's previous strArrArg. When called through setBm, the trailing resets change
		/// only setBm's own parameter copies.
		/// </summary>
		public static void setBmExec(ref GameObject goTarget, ref string strFuncName, ref MyDataType.EnumBtnTarget BtnTarget, ref string[] strArrArg, ref bool bWait){
			// 初期化
			if(strFuncName == null) {
				return;
			}
			BtnMng BM = goTarget.GetComponent<BtnMng>();
			BM.strFuncName = strFuncName;
			BM.BtnTarget = BtnTarget;
			if(strArrArg != null) {
				BM.strArrArg = strArrArg;
			}
			BM.bWait = bWait;
			BM = null;
			
			strFuncName = null;
			strArrArg = null;
			bWait = false;
		}

		public static void setDestroyTag(string strArg) {
			// Destroys every object carrying the tag, then asks Unity to unload assets that are no
			// longer referenced.
			GameObject[] goClear = GameObject.FindGameObjectsWithTag(strArg);
			foreach (GameObject GO in goClear) {
				Destroy (GO);
			}
			// Memory Clear
			Resources.UnloadUnusedAssets();
		}
		
		// インスタンスで発行したオブジェクトを全てDestroyする
		// ジェネリックスで型を分け、Protertyで探索する
		public static void _InstantiateObjectSDestroy<T>(ref T TargetClass) {
			// Reads the public properties of the runtime type; fields are not visited. Every
			// non-null property is set to null whatever its type, but only GameObject values are
			// destroyed first.
			PropertyInfo[] props = TargetClass.GetType().GetProperties();
			
			foreach (PropertyInfo prop in props) {
				// ゲームオブジェクトでnullでない時のみ
				if(prop.GetValue(TargetClass, null) != null) {
					if(typeof(GameObject) == prop.PropertyType && prop != null) {
						// Destroy実行
						Destroy((prop.GetValue(TargetClass, null) as GameObject));
					}
					// 型の初期化
					prop.SetValue(TargetClass, null, null);
				}
			}
		}
	}
}
