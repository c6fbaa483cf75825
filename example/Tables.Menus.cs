// The scenes outside the stages: stage select, stage clear, gallery and the ending, with the
// prefabs they load (the stage buttons, the gallery icons and details, the ending's pictures).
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

			// Stage select: StgSelectMng lays out the stage buttons and locks; the back button goes home.
			Scenes["StgSelectScene"] = () =>
			{
				GameObject panel = UiRoot();
				Manager<StgSelectMng>("StgSelectMng");
				Button("BackBtn", panel, Target.AppManager, "setSceneMove", "TitleScene");
			};
			for (int n = 1; n <= 7; n++)
			{
				string stage = n.ToString();
				Prefabs["StgSelect/Stg" + stage] = () => PrefabButton("Stg" + stage, Target.AppManager, "setSceneMove", "GameScene", stage);
			}
			Prefabs["StgSelect/Lock"] = () => Blank("Lock");

			// The gallery: a list of icons (one per unlocked picture), its title and back button; an
			// icon opens the picture, and the picture closes itself when tapped.
			Scenes["GalleryScene"] = () =>
			{
				GameObject panel = UiRoot();
				GalleryMng gallery = Manager<GalleryMng>("GalleryMng");
				Set(gallery, "goIconParrent", Obj("Icons", panel));
				Set(gallery, "goTitle", Obj("Title", panel));
				Set(gallery, "goBackBtn", Button("BackBtn", panel, Target.AppManager, "setSceneMove", "TitleScene"));
				Set(gallery, "strResPath", "Gallery/");
				Set(gallery, "strResDetailPath", "Gallery/");
			};
			for (int n = 1; n <= 25; n++)
			{
				string number = n.ToString();
				Prefabs["Gallery/GalleryIcon" + number] = () => PrefabButton("GalleryIcon" + number, Target.SceneManager, "setGalleryDetail", number);
				Prefabs["Gallery/Detail" + number] = () =>
				{
					GameObject go = PrefabButton("Detail" + number, Target.SceneManager, "disGalleryDetail");
					go.tag = "GalleryDetail";
					return go;
				};
			}

			AddEnding();
		}

		/// <summary>A prefab that is a button: a blank picture whose BtnMng sends the method.</summary>
		static GameObject PrefabButton(string name, Target target, string method, params string[] args)
		{
			return Bind(Blank(name), target, method, args);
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

			foreach (string picture in new[] { "EndingBg", "EndingOverRay" })
			{
				Prefabs["Ending/" + picture] = () => Blank(picture, null, "Ending");
			}
			// The lyrics scroll up while the song plays.
			foreach (string lyrics in new[] { "EndingNormalString", "EndingTrueString" })
			{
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
			foreach (string screen in new[] { "FinNormalBg", "FinTrueBg" })
			{
				Prefabs["Ending/" + screen] = () =>
				{
					GameObject go = Blank(screen);
					go.AddComponent<BtnMng>();
					go.AddComponent<BoxCollider>().enabled = false;
					return go;
				};
			}
			foreach (string words in new[] { "FinNormalStr", "FinTrueStr" })
			{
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
