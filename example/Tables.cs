// The scene and prefab tables: what Unity's scene and prefab files would hold for the objects the
// code relies on (managers, named objects, tags, inspector values, and the callbacks a tween's
// onFinished or an animation event wires). Everything else is a blank placeholder.
// This file holds the boot scene, the title and the opening; the other Tables.*.cs files add theirs.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Example.Host;

namespace Example
{
	public static partial class Tables
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>Host setting: the inspector values of the AppManager's AppMng (debug presets).</summary>
		public static Action<AppMng> AppManagerValues;
		/// <summary>The inspector values of the AdsMng's AdsManager (Tables.Ads.cs).</summary>
		static Action<AdsManager> AdsManagerValues;

		static partial void AddMenus();
		static partial void AddGame();
		static partial void AddStg12();
		static partial void AddStg34();
		static partial void AddStg56();
		static partial void AddStg7();
		static partial void AddAds();

		public static void Register()
		{
			Scenes.Clear();
			Prefabs.Clear();
			AddBoot();
			AddMenus();
			AddGame();
			AddStg12();
			AddStg34();
			AddStg56();
			AddStg7();
			AddAds();
		}

		static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
		}

		/// <summary>A button as a prefab wires it: BtnMng with its target, method and arguments.</summary>
		public static GameObject Button(string name, GameObject parent, MyLibrary.MyDataType.EnumBtnTarget target, string method, params string[] args)
		{
			return Bind(Obj(name, parent), target, method, args);
		}

		static GameObject Bind(GameObject go, MyLibrary.MyDataType.EnumBtnTarget target, string method, string[] args)
		{
			BtnMng bm = go.AddComponent<BtnMng>();
			bm.BtnTarget = target;
			bm.strFuncName = method;
			bm.strArrArg = args;
			return go;
		}

		/// <summary>The NGUI root every scene has, with its camera; answers the panel named Panel.</summary>
		public static GameObject UiRoot(string panelName = "Panel")
		{
			GameObject root = Obj("UIRoot");
			root.AddComponent<UIRoot>();
			NGUIUtilScalableUIRoot fit = root.AddComponent<NGUIUtilScalableUIRoot>();
			fit.bScalable = true;
			Obj("Camera", root, "MainCamera").AddComponent<Camera>();
			GameObject panel = Obj(panelName, root);
			GameObject top = Obj("Top", panel);
			top.transform.localPosition = new Vector3(0, 500, 0);
			GameObject under = Obj("Under", panel);
			under.transform.localPosition = new Vector3(0, -500, 0);
			fit.goArrTopAdjust = new[] { top };
			fit.goArrUnderAdjust = new[] { under };
			return panel;
		}

		/// <summary>The SceneManager-tagged object: the scene's manager beside its AudioMng.</summary>
		public static T Manager<T>(string name) where T : MonoBehaviour
		{
			GameObject go = Obj(name, null, "SceneManager");
			T mng = go.AddComponent<T>();
			go.AddComponent<AudioMng>();
			return mng;
		}

		/// <summary>The mist fields TitleMng, StgClearMng and GameMng share.</summary>
		public static void Mist(MonoBehaviour mng, GameObject panel)
		{
			GameObject top = Obj("AreaTop", panel);
			top.transform.localPosition = new Vector3(0, 400, 0);
			GameObject under = Obj("AreaUnder", panel);
			under.transform.localPosition = new Vector3(0, -400, 0);
			Set(mng, "goAreaTop", top);
			Set(mng, "goAreaUnder", under);
			Set(mng, "goPrefabMist", Prefab("Mist"));
			Set(mng, "fMistInvoke", 3f);
			Set(mng, "fMistFrequency", 0.5f);
			Set(mng, "fMistMoveMin", 15f);
			Set(mng, "fMistMoveMax", 30f);
			Set(mng, "fMistScaleMin", 1f);
			Set(mng, "fMistScaleMax", 2f);
		}

		static void AddBoot()
		{
			Scenes["LoadScene"] = () =>
			{
				GameObject app = Obj("AppManager", null, "AppManager");
				app.AddComponent<PPMng>();		// PPMng.Awake runs before AppMng.Awake
				AppMng appMng = app.AddComponent<AppMng>();
				appMng.iMaxStgNum = 7;
				appMng.iGalleryNum = 25;
				appMng.goPrefabSceneFadeIn = Prefab("SceneFadeIn");
				appMng.goPrefabSceneFadeOut = Prefab("SceneFadeOut");
				appMng.strAndroidLineUrl = "http://line.me/R/msg/text/?game";
				appMng.strAndroidTwitterUrl = "https://twitter.com/intent/tweet?text=game";
				AppManagerValues?.Invoke(appMng);
				AdsManager ads = Obj("AdsManager", null, "AdsMng").AddComponent<AdsManager>();
				AdsManagerValues?.Invoke(ads);
				Obj("LoadMng").AddComponent<LoadMng>();
			};

			Scenes["TitleScene"] = () =>
			{
				GameObject panel = UiRoot();
				TitleMng title = Manager<TitleMng>("TitleMng");
				GameObject help = Obj("Help", panel);
				help.AddComponent<BtnMng>();
				help.SetActive(false);
				Set(title, "goHelp", help);
				GameObject gallery = Button("GalleryBtn", panel, MyLibrary.MyDataType.EnumBtnTarget.AppManager, "setSceneMove", "GalleryScene");
				gallery.SetActive(false);
				Set(title, "goGallery", gallery);
				Mist(title, panel);
				Button("StartBtn", panel, MyLibrary.MyDataType.EnumBtnTarget.AppManager, "setSceneMove", "GameScene");
				Button("StgSelectBtn", panel, MyLibrary.MyDataType.EnumBtnTarget.AppManager, "setSceneMove", "StgSelectScene");
				Button("HelpBtn", panel, MyLibrary.MyDataType.EnumBtnTarget.SceneManager, "setHelp", "1");
				Button("WallAdBtn", panel, MyLibrary.MyDataType.EnumBtnTarget.SceneManager, "openWallAd");
				Button("LineBtn", panel, MyLibrary.MyDataType.EnumBtnTarget.AppManager, "openLine");
				Button("TwitterBtn", panel, MyLibrary.MyDataType.EnumBtnTarget.AppManager, "openTwitter");
			};

			Scenes["OpeningScene"] = () =>
			{
				UiRoot();
				// The opening's animation: its last frame's event ends the scene after 30 s.
				AnimationEvent(Manager<OpeningMng>("OpeningMng").gameObject, 30f, "endScene");
			};

			// The fades: a full-screen sprite whose alpha tween calls the script at its end.
			Prefabs["SceneFadeIn"] = () =>
			{
				GameObject go = Blank("SceneFadeIn", null, "SceneFadeIn");
				Tween<TweenAlpha>(go, 0.5f, go.AddComponent<SceneFadeIn>().endSceneFadeIn, true).from = 0f;
				return go;
			};
			Prefabs["SceneFadeOut"] = () =>
			{
				GameObject go = Blank("SceneFadeOut", null, "SceneFadeOut");
				Tween<TweenAlpha>(go, 0.5f, go.AddComponent<SceneFadeOut>().endSceneFadeOut, true).to = 0f;
				return go;
			};
			// A puff of mist: the code plays its move and fade; the move's end removes it.
			Prefabs["Mist"] = () =>
			{
				GameObject go = Blank("Mist");
				go.AddComponent<UISprite>();
				Tween<TweenPosition>(go, 20f, go.AddComponent<Mist>().setMoveEnd);
				Tween<TweenAlpha>(go, 2f);
				return go;
			};
		}
	}
}
