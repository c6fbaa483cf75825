// The scenes outside the stages: stage select, stage clear, gallery and the ending, with the
// prefabs they load (the stage buttons, the gallery icons and details, the ending's pictures).
using System;
using UnityEngine;
using static Example.Host;
using Target = MyLibrary.MyDataType.EnumBtnTarget;

namespace Example
{
	public static partial class Tables
	{
		static partial void AddMenus()
		{
			// The clear screen: mist over Panel, the next stage and the way home.
			Scenes["StgClearScene"] = () =>
			{
				GameObject panel = UiRoot();
				StgClearMng clear = Manager<StgClearMng>("StgClearMng");
				Mist(clear, panel);
				Button("NextBtn", panel, Target.SceneManager, "setNextStgMove");
				Button("TitleBtn", panel, Target.AppManager, "setSceneMove", "TitleScene");
			};

			AddEnding();
		}

		// The ending: EndingMng builds everything under Panel and wires its tweens' ends itself;
		// the prefabs only carry the tweens (stopped), the tags it clears by and the closing button.
		static void AddEnding()
		{
			Scenes["EndingScene"] = () =>
			{
				GameObject panel = UiRoot();
				EndingMng ending = Manager<EndingMng>("EndingMng");
				Set(ending, "goPanel", panel);
			};

			foreach (string name in new[] { "EndingBg", "EndingOverRay" })
			{
				string picture = name;
				Prefabs["Ending/" + picture] = () => Blank(picture, null, "Ending");
			}
			// The lyrics scroll up while the song plays.
			foreach (string name in new[] { "EndingNormalString", "EndingTrueString" })
			{
				string lyrics = name;
				Prefabs["Ending/" + lyrics] = () =>
				{
					GameObject go = Blank(lyrics, null, "Ending");
					TweenPosition twp = Tween<TweenPosition>(go, 10f);
					twp.from = new Vector3(0, -1200, 0);
					twp.to = new Vector3(0, 1200, 0);
					return go;
				};
			}
			// The true ending's girl: her face shows a while after the picture.
			Prefabs["Ending/TrueChara"] = () =>
			{
				GameObject go = Blank("TrueChara", null, "Ending");
				Blank("Face", go).SetActive(false);
				return go;
			};
			// The closing screen: a full-screen button whose collider opens once the words are in.
			foreach (string name in new[] { "FinNormalBg", "FinTrueBg" })
			{
				string screen = name;
				Prefabs["Ending/" + screen] = () =>
				{
					GameObject go = Blank(screen);
					go.AddComponent<BtnMng>();
					go.AddComponent<BoxCollider>().enabled = false;
					return go;
				};
			}
			foreach (string name in new[] { "FinNormalStr", "FinTrueStr" })
			{
				string words = name;
				Prefabs["Ending/" + words] = () =>
				{
					GameObject go = Blank(words);
					Tween<TweenAlpha>(go, 1f);
					return go;
				};
			}
			// The picture-book notice: it fades in when the player taps the first normal ending.
			Prefabs["Ending/ZulanGet"] = () =>
			{
				GameObject go = Blank("ZulanGet");
				TweenAlpha twa = Tween<TweenAlpha>(go, 1f);
				twa.from = 0f;
				twa.to = 1f;
				return go;
			};
		}
	}
}
