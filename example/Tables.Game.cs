// The game scene and the prefabs every stage shares (StgBase, Item, GameMng): the stage titles,
// the monster effects, the gallery cut-ins and the Bg7 water. The stages' own prefabs are in
// Tables.Stg*.cs.
using System;
using UnityEngine;
using static Example.Host;
using Target = MyLibrary.MyDataType.EnumBtnTarget;

namespace Example
{
	public static partial class Tables
	{
		/// <summary>A prefab path nobody wrote a table row for: a blank placeholder with the tag the clean-up code finds it by.
		/// The backgrounds (Game/Bg/BgN) carry BgScript, the tag Stg6 and Stg7 clear them by before a flashback.
		/// Every monster's light (Game/Monster/NameFire) is the one drifting light.</summary>
		public static GameObject Default(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (path.StartsWith("Game/Monster/") && name.EndsWith("Fire")) return MonsterFire(name);
			GameObject go = Blank(name);
			if (path.StartsWith("Game/Bg/")) go.tag = "BgScript";
			else if (path.StartsWith("Game/ZmItem/")) go.tag = "ZmItem";
			else if (name.Contains("Zm")) go.tag = "ZmView";
			else if (path.StartsWith("Game/Bg")) go.tag = "DestroyViewChg";
			return go;
		}

		/// <summary>A blank prefab tagged for removal with its room.</summary>
		public static GameObject RoomPrefab(string path)
		{
			GameObject go = Default(path);
			go.tag = "DestroyViewChg";
			return go;
		}

		static partial void AddGame()
		{
			Scenes["GameScene"] = () =>
			{
				GameObject root = UiRoot("Panel1").transform.parent.gameObject;
				GameMng game = Manager<GameMng>("GameMng");
				game.goPanel1 = GameObject.Find("Panel1");
				game.goPanel1.AddComponent<TweenPosition>().enabled = false;
				game.goPanel1.AddComponent<AudioSource>();
				game.goPanel2 = Obj("Panel2", root);
				game.goPanel3 = Obj("Panel3", root);
				game.goPanel4 = Obj("Panel4", root);
				game.goPanel5 = Obj("Panel5(Etc)", root);

				// The talk window, its icon and full-body picture: hidden until a talk shows them.
				GameObject window = Obj("Window", game.goPanel3);
				Obj("Tap", window).AddComponent<BtnMng>();
				Obj("IconLabel", window).AddComponent<UILabel>();
				Obj("FullLabel", window).AddComponent<UILabel>();
				GameObject icon = Obj("Icon", game.goPanel3);
				icon.AddComponent<UISprite>();
				Obj("Face", icon).AddComponent<UISprite>();
				GameObject full = Obj("FullBody", game.goPanel3);
				Obj("Face", full).AddComponent<UISprite>();
				foreach (GameObject part in new[] { window, window.transform.FindChild("IconLabel").gameObject, window.transform.FindChild("FullLabel").gameObject,
					icon, icon.transform.FindChild("Face").gameObject, full, full.transform.FindChild("Face").gameObject, Obj("TalkTapEmpty", game.goPanel3) })
					part.SetActive(false);

				// The footer: the arrows and back buttons, spirit sight and the move buttons.
				GameObject footer = Obj("Footer", game.goPanel4);
				game.c_Footer = new MyLibrary.MyDataType.c_ViewChgType
				{
					goLeft = FooterButton("Left", footer),
					goRight = FooterButton("Right", footer),
					goBackLeft = FooterButton("BackLeft", footer),
					goBackRight = FooterButton("BackRight", footer)
				};
				game.goReishi = Button("Reishi", footer, Target.SceneManager, "setReishiStart");
				game.goReishi.AddComponent<UISprite>().spriteName = "button_eye1";
				game.goReishiEffect = Obj("ReishiEffect", game.goPanel2);
				game.goReishiEffect.SetActive(false);
				// The move buttons: the stages bind what they send, or the scene's binding sends it
				// (Bg2's arrow to room 4, Bg2's arrow to the Bg8 door, Bg8's arrow back to Bg2, the open Bg9 door to Bg7,
				// the ladder in room 4 to room 10, the way under the tatami in room 6 to room 11).
				game.goBg2MoveBtn = Obj("Bg2MoveBtn", game.goPanel2);
				Button("Bg4Move", game.goBg2MoveBtn, Target.SceneManager, "setBg", "4");
				Button("Bg6Move", game.goBg2MoveBtn, Target.SceneManager, "setBg", "8", "6");
				Obj("Bg7Move", game.goBg2MoveBtn).AddComponent<BtnMng>();
				game.goBg8MoveBtn = Button("Bg8MoveBtn", game.goPanel2, Target.SceneManager, "setBg", "2");
				game.goBg9MoveBtn = Button("Bg9MoveBtn", game.goPanel2, Target.SceneManager, "setBg", "7");
				game.goBg4MoveBtn = Button("Bg4MoveBtn", game.goPanel2, Target.SceneManager, "setBg", "10");
				game.goBg6MoveBtn = Button("Bg6MoveBtn", game.goPanel2, Target.SceneManager, "setBg", "11");
				Button("TitleBtn", footer, Target.AppManager, "setSceneMove", "GameToTitle");

				game.goAllNotActive = Obj("AllNotActive", game.goPanel5);
				game.goAllNotActive.SetActive(false);
				game.goItemIconNotActive = Obj("ItemIconNotActive", game.goPanel4);
				game.goItemIconNotActive.SetActive(false);
				game.iArrFirsrView = new[] { 2, 2, 2, 2, 2, 2, 2 };
				game.fReishiTime = 10f;
				Mist(game, game.goPanel1);

				Item item = game.gameObject.AddComponent<Item>();
				item.strArrItemHave = new[] { "", "", "", "" };
				item.iArrItemChoice = new int[4];
				item.goArrItemIcon = new GameObject[4];
				item.goItemIconParrent = Obj("ItemIcons", game.goPanel4);
				item.goItemIconPrefab = Prefab("ItemIcon");

				GameObject youkai = Blank("YoukaiSE", game.gameObject);
				game.GetComponent<AudioMng>().asYoukaiSE = youkai.AddComponent<AudioSource>();
			};

			// An item icon: its sprite, its button (bound by Item) and the Choice frame.
			Prefabs["ItemIcon"] = () =>
			{
				GameObject go = Blank("ItemIcon");
				go.AddComponent<UISprite>();
				go.AddComponent<BtnMng>();
				Obj("Choice", go).SetActive(false);
				return go;
			};

			// The stage title fades in and out; its end starts the stage.
			for (int n = 1; n <= 7; n++)
				Prefabs["Game/StgTitle/StgTitle" + n] = () =>
				{
					GameObject go = Blank("StgTitle");
					Tween<TweenAlpha>(go, 2f, go.AddComponent<StgTitle>().setAlphaEnd, true);
					return go;
				};

			// The flash a monster appears with: its fade's end calls startTwa.
			Prefabs["Game/Monster/YoukaiAppearFlush"] = () =>
			{
				GameObject go = Blank("YoukaiAppearFlush");
				go.AddComponent<UISprite>();
				YoukaiAppearFlush flush = go.AddComponent<YoukaiAppearFlush>();
				TweenAlpha twa = Tween<TweenAlpha>(go, 0.5f, flush.startTwa, true);
				Set(flush, "twaThis", twa);
				return go;
			};

			// The underfloor zoom: the sake and the stone that the stages hide, and Stg3 finds by name.
			Prefabs["Game/Bg3/BgZm3UnderFloor"] = () =>
			{
				GameObject go = Default("Game/Bg3/BgZm3UnderFloor");
				Blank("Sake", go);
				Blank("Ishi", go);
				return go;
			};

			// The drawer water: it plays by itself; Bg7Water wires its end.
			Prefabs["Game/Bg7/Bg7Water"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg7/Bg7Water");
				Bg7Water water = go.AddComponent<Bg7Water>();
				Set(water, "twaWater", Tween<TweenAlpha>(go, 1f, null, true));
				return go;
			};

			// The gallery cut-ins, one to three pictures sliding through, tagged for StgBase's clean-up.
			foreach (string name in new[] { "Stg1Bg8CutIn", "Stg1Bg1CutIn", "Stg2Nurikabe", "Stg2Azukiarai", "Stg3Mokumokuren",
				"Stg3Turube", "Stg3Nurari", "Stg3Aburasumasi", "Stg4Bg3", "Stg4Noppera", "Stg5Yukionna", "Stg5Bg5", "Stg5Bg6",
				"Stg5Onibi", "Stg6Miage", "Stg6Wa", "Stg6Kanbari", "Stg7Bg4", "Stg7Buruburu", "Stg7Gyuuki" })
			{
				int pictures = name == "Stg4Bg3" ? 3 : name == "Stg5Bg5" || name == "Stg5Bg6" || name == "Stg7Bg4" ? 2 : 1;
				Prefabs["Game/GalleryCutIn/" + name] = () =>
				{
					GameObject go = Blank(name, null, "GalleryCutIn");
					GalleryGetCutIn cut = go.AddComponent<GalleryGetCutIn>();
					Set(cut, "iCutInNum", pictures);
					for (int i = 1; i <= 3; i++)
					{
						Set(cut, "twpCutIn" + i, Tween<TweenPosition>(Blank("CutIn" + i, go), 1f));
					}
					Set(cut, "twaGetString", Tween<TweenAlpha>(Blank("GalleryGet", go), 1f));
					Set(cut, "twaCompString", Tween<TweenAlpha>(Blank("GalleryComp", go), 1f));
					return go;
				};
			}
		}

		/// <summary>The light a monster appears in: it drifts and swells at random, each move's end starting the next.</summary>
		static GameObject MonsterFire(string name)
		{
			GameObject go = Blank(name);
			go.AddComponent<UISprite>();
			YoukaiAppearFire fire = go.AddComponent<YoukaiAppearFire>();
			fire.fMinPosX = fire.fMinPosY = -100f;
			fire.fMaxPosX = fire.fMaxPosY = 100f;
			fire.fMoveSpeed = 0.01f;
			fire.fMinScaleX = fire.fMinScaleY = 0.8f;
			fire.fMaxScaleX = fire.fMaxScaleY = 1.2f;
			Tween<TweenPosition>(go, 1f, fire.setPos);
			Tween<TweenScale>(go, 1f, fire.setScale);
			Tween<TweenAlpha>(go, 1f);
			return go;
		}

		static GameObject FooterButton(string name, GameObject footer)
		{
			GameObject go = Obj(name, footer);
			go.AddComponent<BtnMng>();
			go.AddComponent<UIPlaySound>();
			return go;
		}
	}
}
