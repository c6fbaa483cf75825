// Stage 7's prefabs: the skull whose head wanders with the bamboo shoot, the flash that ends the
// ogre's slash, and the eight fires of the true route's race against the clock. The rest of what
// Stg7 instantiates stays a blank placeholder (Tables.Default).
using UnityEngine;
using static Example.Host;

namespace Example
{
	public static partial class Tables
	{
		static partial void AddStg7()
		{
			// The skull: revealed by spirit sight; after talk 11 the Head (hidden until then) wanders
			// with DokuroHead's TweenPosition, carrying the bamboo shoot whose collider the code enables.
			Prefabs["Game/Bg4/Bg4Stg7Dokuro"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg4/Bg4Stg7Dokuro");
				GameObject head = Blank("Head", go);
				Tween<TweenPosition>(head, 1f);
				head.AddComponent<DokuroHead>();
				Blank("Takenoko", head).AddComponent<BoxCollider>().enabled = false;
				head.SetActive(false);
				return go;
			};

			// The flash after the slash: its colour tween's end tells the stage (Stg7SlushFlush.twcEnd).
			Prefabs["Game/Bg10/Bg10Stg7Flash"] = () =>
			{
				GameObject go = RoomPrefab("Game/Bg10/Bg10Stg7Flash");
				Tween<TweenColor>(go, 1f, go.AddComponent<Stg7SlushFlush>().twcEnd, true);
				return go;
			};

			// The true route's fires: TrueFireLimit puts out Fire1..Fire8 one by one once the run starts.
			Prefabs["Game/True/TrueFire"] = () =>
			{
				GameObject go = Blank("TrueFire");
				go.AddComponent<TrueFireLimit>();
				for (int i = 1; i <= 8; i++)
				{
					GameObject fire = Blank("Fire" + i, go);
					Tween<TweenAlpha>(fire, 1f);
					fire.SetActive(false);
				}
				return go;
			};
		}
	}
}
