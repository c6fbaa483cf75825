// Stages 1 and 2: the prefabs whose children, start states, scripts or wired callbacks the code
// relies on (Jin's appearance with its six fires, the Bg8 lanterns, the Nurikabe, the azuki sounds).
// Their other prefabs stay blank placeholders (Tables.Default).
using UnityEngine;
using static Example.Host;
using Target = MyLibrary.MyDataType.EnumBtnTarget;

namespace Example
{
	public static partial class Tables
	{
		static partial void AddStg12()
		{
			// Jin appears (an animation whose event calls JinAfter), then his six fires fade in one
			// after another: each fade's end calls the next FireAfterN; FireAfter6 starts the door talk.
			Prefabs["Game/Bg1/JinAppearance"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg1/JinAppearance");
				JinAppearance jin = go.AddComponent<JinAppearance>();
				go.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sounds/hi");
				EventDelegate.Callback[] after = { jin.FireAfter1, jin.FireAfter2, jin.FireAfter3, jin.FireAfter4, jin.FireAfter5, jin.FireAfter6 };
				for (int i = 1; i <= 6; i++)
				{
					GameObject fire = Blank("Fire" + i, go);
					fire.AddComponent<UISprite>().alpha = 0f;
					fire.AddComponent<BtnMng>();
					Tween<TweenAlpha>(fire, 0.5f, after[i - 1]).from = 0f;
					Set(jin, "goFire" + i, fire);
				}
				AnimationEvent(go, 1f, "JinAfter");
				return go;
			};

			// The two Bg8 lanterns: the left one blinks faintly and its button first sends the
			// discovery; the right one's button lights it. Each lights its Hikari child.
			Prefabs["Game/Bg8/Bg8Stg1Lantern"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg8/Bg8Stg1Lantern");
				GameObject left = Button("Left", go, Target.SceneManager, "tapLanternDiscovery");
				left.AddComponent<UISprite>();
				TweenAlpha blink = Tween<TweenAlpha>(left, 1f, null, true);
				blink.to = 0.2f;
				blink.style = UITweener.Style.PingPong;
				Blank("Hikari", left).SetActive(false);
				GameObject right = Button("Right", go, Target.SceneManager, "tapLanternHikari", "Right");
				Blank("Hikari", right).SetActive(false);
				return go;
			};

			// The Nurikabe: its body and eye show only in spirit sight; the eye is its button.
			Prefabs["Game/Bg8/Bg8Stg2Nurikabe"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg8/Bg8Stg2Nurikabe");
				Blank("Nurikabe", go).SetActive(false);
				GameObject eye = Button("Eye", go, Target.SceneManager, "tapNurikabeEye");
				eye.AddComponent<UISprite>();
				eye.SetActive(false);
				return go;
			};

			// The azuki-washing sounds: each fades out and its end removes it.
			foreach (string name in new[] { "AzukiGion1", "AzukiGion2" })
			{
				string path = "Game/Bg5/" + name;
				Prefabs[path] = () =>
				{
					GameObject go = RoomPrefab(path);
					go.AddComponent<UISprite>();
					Tween<TweenAlpha>(go, 0.5f, go.AddComponent<AzukiGion>().twaEndAzukiGion, true).to = 0f;
					return go;
				};
			}
		}
	}
}
