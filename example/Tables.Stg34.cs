// Stages 3 and 4: the prefabs whose scripts or inspector-wired callbacks the stages rely on. Every
// other Game/Bg* prefab of these stages is Tables.Default's blank tagged DestroyViewChg (or ZmView).
using UnityEngine;
using static Example.Host;
using Target = MyLibrary.MyDataType.EnumBtnTarget;

namespace Example
{
	public static partial class Tables
	{
		static partial void AddStg34()
		{
			// The Mokumokuren's door wall: its eyes blink by themselves until the charcoal is set.
			Prefabs["Game/Bg8/Bg8Stg3MokuMokuRen"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg8/Bg8Stg3MokuMokuRen");
				go.AddComponent<UISprite>();
				for (int i = 1; i <= 3; i++)
				{
					GameObject eye = Blank("Eye" + i, go);
					eye.AddComponent<UISpriteAnimation>();
					eye.AddComponent<MokuMokuRen>();
				}
				return go;
			};

			// The arrow the opened Mokumokuren door shows: it leads into room 6, behind the door.
			Prefabs["Game/Bg8/Stg3Bg8Move"] = () => Bind(Default("Game/Bg8/Stg3Bg8Move"), Target.SceneManager, "setBg", new[] { "6" });

			// The Tsurube-otoshi through the kenzan's gap: its animation's event starts the shake,
			// the script plays the shake, colour and fade and tells the stage at the fade's end.
			Prefabs["Game/Bg8/Bg8Stg3TurubeKill"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg8/Bg8Stg3TurubeKill");
				go.AddComponent<UISprite>();
				go.AddComponent<Animator>();
				Tween<TweenPosition>(go, 0.1f).style = UITweener.Style.PingPong;
				Tween<TweenColor>(go, 1f);
				Tween<TweenAlpha>(go, 1f).to = 0f;
				go.AddComponent<TurubeOtoshi>();
				AnimationEvent(go, 1f, "setTurubeShake");
				return go;
			};

			// The angry cat: its sparkle's end (an animation event) starts its shake and fade.
			Prefabs["Game/Bg3/Bg3Stg4AngryNeko"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg3/Bg3Stg4AngryNeko");
				go.AddComponent<UISprite>();
				Tween<TweenPosition>(go, 0.1f);
				Tween<TweenAlpha>(go, 1f).to = 0f;
				go.AddComponent<NekoAngry>();
				AnimationEvent(go, 1f, "endAct1");
				return go;
			};

			// The black flash while the Futakuchi eats: its fade removes it.
			Prefabs["Game/Bg3/Bg3Stg4ShutterBlack"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg3/Bg3Stg4ShutterBlack");
				go.AddComponent<UISprite>();
				Tween<TweenAlpha>(go, 0.5f, go.AddComponent<Stg4ShutterBlack>().endTwa, true).to = 0f;
				return go;
			};
		}
	}
}
