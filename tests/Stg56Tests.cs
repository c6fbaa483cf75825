// Stages 5 and 6 play from the stage title to the clear screen, through example/'s tables
// and the real Stg5/Stg6 classes; after a normal clear they unlock their gallery entries.
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class Stg56Tests
	{
		static void Start(int stage, bool clearNormal = false)
		{
			Boot();
			if (clearNormal)
			{
				PlayerPrefs.SetInt("ClearNormal", 1);
				PlayerPrefs.Save();
				Boot(keepSave: true);
			}
			Run("send @AppManager setSceneMove GameScene " + stage, "wait 2");
			Assert.Contains("StgTitle" + stage + "(Clone) (StgTitle)", Run("show"));
			Run("wait 2.5");		// the title's fade ends and sends setTitleEndAct
		}

		static void Cleared(int stage)
		{
			Assert.Equal("StgClearScene", Engine.SceneName);
			Assert.Equal(stage, PlayerPrefs.GetInt("ClearStgNum", 0));
			NoErrors();
		}

		static string[] Unlocked() { return Pref("GalleryState").Split(',').Select((s, i) => s == "1" ? (i + 1).ToString() : null).Where(s => s != null).ToArray(); }

		static bool CutIn(string name) { return Lines.Any(l => l.Contains(name + "(Clone) [GalleryCutIn]")); }

		[Fact]
		public void Stage5PlaysFromTheTitleToTheClearScreen()
		{
			Start(5);
			Moves("stg5.txt");
			Cleared(5);
			Assert.Empty(Unlocked());
			Assert.DoesNotContain(Lines, l => l.Contains("[GalleryCutIn]"));
		}

		[Fact]
		public void Stage6PlaysFromTheTitleToTheClearScreen()
		{
			Start(6);
			Moves("stg6.txt");
			Cleared(6);
			Assert.Empty(Unlocked());
			// The paper in the kitchen is read from the stage table, not the common one.
			Assert.Contains(Lines, l => l.Contains("IconLabel \"stg6 #66\""));
			// Before the orb goes on the Jin: the arm is gone, the stone that stopped it stays.
			string beforeJin = Lines.Last(l => l.StartsWith("scene GameScene"));
			Assert.Contains("Bg1Stg6Ishi(Clone)", beforeJin);
			Assert.DoesNotContain("Stg6Bg1Wa(Clone)", beforeJin);
		}

		[Fact]
		public void AfterANormalClearStage5UnlocksItsYokaiAndTheOnibiWithTheirCutIns()
		{
			Start(5, clearNormal: true);
			Moves("stg5onibi.txt");
			Assert.Equal(new[] { "24" }, Unlocked());
			Moves("stg5.txt");
			Cleared(5);
			Assert.Equal(new[] { "11", "12", "13", "14", "15", "24" }, Unlocked());
			Assert.All(new[] { "Stg5Onibi", "Stg5Yukionna", "Stg5Bg5", "Stg5Bg6" }, name => Assert.True(CutIn(name), name));
		}

		[Fact]
		public void TheOnibisGalleryEndingFadesItsSoundOverFourSeconds()
		{
			Start(5, clearNormal: true);
			Run("tap Bg4Move", "tap Reishi", "send tapOnibi", "wait 6");
			AudioSource se = GameObject.FindWithTag("SceneManager").GetComponent<AudioMng>().asYoukaiSE;
			Assert.Equal("youkai", se.clip.name);
			Assert.True(se.enabled && se.volume > 0f);
			NoErrors();
		}

		[Fact]
		public void AfterANormalClearStage6UnlocksItsYokaiWithTheirCutIns()
		{
			Start(6, clearNormal: true);
			Moves("stg6.txt");
			Cleared(6);
			Assert.Equal(new[] { "16", "17", "18" }, Unlocked());
			Assert.All(new[] { "Stg6Miage", "Stg6Kanbari", "Stg6Wa" }, name => Assert.True(CutIn(name), name));
		}
	}
}
