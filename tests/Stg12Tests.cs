// Issue 4: stages 1 and 2 played from the stage title to the clear screen through example/'s
// tables and the real Stg1/Stg2 classes, and the StgBase/Item rules they rest on.
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class Stg12Tests
	{
		static void NormalClearSave()
		{
			Boot();
			PlayerPrefs.SetInt("ClearNormal", 1);
			PlayerPrefs.Save();
			Boot(keepSave: true);
		}

		static string Gallery(int slot) { return Pref("GalleryState").Split(',')[slot - 1]; }

		// The game asked for the clear screen: stage saved, scene name saved, the fade led to LoadScene.
		static void AskedForTheClearScreen(int stage)
		{
			Assert.Equal(stage, PlayerPrefs.GetInt("ClearStgNum", 0));
			Assert.Equal("StgClearScene", Pref("SceneName"));
			Assert.Contains("== scene LoadScene", Lines);
			Assert.Equal(new[] { "no scene named StgClearScene" }, Engine.Errors);
		}

		[Fact]
		public void Stage1PlaysFromTheTitleToTheClearScreen()
		{
			Boot();
			Moves("stg1.txt");
			Run("wait 10");		// the tutorial's spirit sight runs out
			Moves("stg1-lanterns.txt");
			AskedForTheClearScreen(1);
			Assert.DoesNotContain("1", Pref("GalleryState"));
		}

		[Fact]
		public void Stage1AfterANormalClearUnlocksTheUmbrellaAndTheLanternWithTheirCutIns()
		{
			NormalClearSave();
			Moves("stg1.txt");
			Run("tap BackLeft", "tap Left", "tap Reishi");
			Assert.Contains("Stg1Bg1Umbrella(Clone)", Run("show"));
			Run("send tapUnbrella", "wait 2.1");
			Assert.Equal("1", Gallery(22));
			Run("wait 1");
			Assert.Contains("Stg1Bg1CutIn(Clone) [GalleryCutIn]", Run("show"));
			Run("wait 7");
			Assert.DoesNotContain("AllNotActive", Run("show"));
			Run("send tapUnbrella", "wait 2.1");
			Assert.DoesNotContain("Stg1Bg1Umbrella(Clone)", Run("show"));
			Run("tap Right", "tap Bg4Move");
			Assert.Contains("\"stg1 #48\"", Run("show"));
			Run("tap Tap");
			Moves("stg1-lanterns.txt");
			Assert.Contains(Lines, l => l.Contains("Stg1Bg8CutIn(Clone) [GalleryCutIn]"));
			Assert.Equal("1", Gallery(1));
			AskedForTheClearScreen(1);
		}

		[Fact]
		public void Stage2PlaysFromTheStageSelectToTheClearScreen()
		{
			Boot();
			Moves("stg2.txt");
			AskedForTheClearScreen(2);
			Assert.DoesNotContain("1", Pref("GalleryState"));
		}

		[Fact]
		public void Stage2AfterANormalClearUnlocksTheNurikabeAndTheAzukiaraiWithTheirCutIns()
		{
			NormalClearSave();
			Moves("stg2.txt");
			Assert.Contains(Lines, l => l.Contains("Stg2Nurikabe(Clone) [GalleryCutIn]"));
			Assert.Contains(Lines, l => l.Contains("Stg2Azukiarai(Clone) [GalleryCutIn]"));
			Assert.StartsWith("0,1,1,0,", Pref("GalleryState"));
			AskedForTheClearScreen(2);
		}
	}
}
