// Stages 5 and 6: the prefabs these stages instantiate and rely on beyond blank placeholders: the
// ship ghost's script and children, the rice-ball plate of the fridge zoom, the flashback flash
// with the callbacks its tweens wire, and the memory scene with its bubbles, each tagged for the
// clean-up code that destroys it.
using UnityEngine;
using static Example.Host;

namespace Example
{
	public static partial class Tables
	{
		static partial void AddStg56()
		{
			// The ship ghost in the bath: its script swaps the body and ladle sprites and shows the sweat.
			Prefabs["Game/Bg5/Bg5Stg5FunaYuurei"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg5/Bg5Stg5FunaYuurei");
				go.AddComponent<UISprite>();
				FunaYuurei ghost = go.AddComponent<FunaYuurei>();
				ghost.uisBody = go.GetComponent<UISprite>();
				ghost.goSweat = Blank("Sweat", go);
				ghost.uisHisyaku = Blank("Hisyaku", go).AddComponent<UISprite>();
				return go;
			};

			// The rice balls on their plate are part of the fridge zoom and go with it.
			Prefabs["Game/Bg3/Bg3Stg6Onigiri"] = () => Blank("Bg3Stg6Onigiri", null, "ZmView");

			// The flashback's flash: the colour tween's end hands over to Stg6 and removes the flash;
			// the alpha tween (never started by the code) would end in endTweenAlpha.
			Prefabs["Game/Bg9/KaisouFlash"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg9/KaisouFlash");
				go.AddComponent<UISprite>();
				KaisouFlash flash = go.AddComponent<KaisouFlash>();
				Tween<TweenColor>(go, 1f, flash.endTweenColor);
				Tween<TweenAlpha>(go, 1f, flash.endTweenAlpha);
				return go;
			};

			// The memory scene: every part carries the Memory tag Stg6 destroys it by; the bubble
			// maker spawns bubbles that rise on their own tween.
			foreach (string name in new[] { "MemoryBg", "MemoryBubble", "MemoryHand1", "MemoryHand2", "KaisouComeBack", "Bubble" })
			{
				Prefabs["Game/Memory/" + name] = () =>
				{
					GameObject go = Blank(name, null, "Memory");
					if (name == "MemoryBubble") go.AddComponent<MemoryBubbleGen>();
					if (name == "Bubble") go.AddComponent<MemoryBubble>().twpSelf = Tween<TweenPosition>(go, 1f);
					return go;
				};
			}
		}
	}
}
