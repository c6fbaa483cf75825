// Stages 1 and 2 played from the stage title to the clear screen through example/'s
// tables and the real Stg1/Stg2 classes, and the StgBase/Item rules they rest on.
using System.IO;
using System.Linq;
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

		// The clear: the stage saved, the fade led through LoadScene to the clear screen.
		static void AtTheClearScreen(int stage)
		{
			Assert.Equal(stage, PlayerPrefs.GetInt("ClearStgNum", 0));
			Assert.Equal(new[] { "== scene LoadScene", "== scene StgClearScene" }, Lines.Where(l => l.StartsWith("== scene")).TakeLast(2));
			Assert.Equal("StgClearScene", Engine.SceneName);
			NoErrors();
		}

		[Fact]
		public void Stage1PlaysFromTheTitleToTheClearScreen()
		{
			Boot();
			Moves("stg1.txt");
			Run("wait 10");		// the tutorial's spirit sight runs out
			Moves("stg1-lanterns.txt");
			AtTheClearScreen(1);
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
			AtTheClearScreen(1);
		}

		[Fact]
		public void Stage2PlaysFromTheStageSelectToTheClearScreen()
		{
			Boot();
			Moves("stg2.txt");
			AtTheClearScreen(2);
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
			AtTheClearScreen(2);
		}
	

		// ---- the StgBase and Item rules the stages rest on -----------------------------------

		[Fact]
		public void TalksEndByTheirKindNextEndZoomTalkAndItemGet()
		{
			Boot();
			Run("tap StartBtn", "wait 3", "tap Tap", "send tapSayo");
			Assert.Contains("Tap => SceneManager.setTalkNext 4", Run("show"));
			Run("tap Tap", "tap Tap", "tap Right", "send tapBg3Nagashidai");
			string screen = Run("show");
			Assert.Contains("Tap => SceneManager.setTalkEnd 9 1", screen);
			Assert.DoesNotContain("Left =>", screen);
			Run("tap Tap");
			Assert.Contains("Left => SceneManager.setBg 2", Run("show"));
			// a talk inside a zoom goes back to the zoom's own line; back leaves the zoom
			Run("send setZmBg3UnderFloor 1 1", "send tapUnderFloorSake");
			Assert.Contains("Tap => SceneManager.setZmTalkEnd 5 1", Run("show"));
			Run("tap Tap");
			screen = Run("show");
			Assert.Contains("\"Common #4\"", screen);
			Assert.Contains("BackLeft => SceneManager.ctrlZmEndViewChg", screen);
			Run("tap BackLeft");
			screen = Run("show");
			Assert.DoesNotContain("BgZm3UnderFloor", screen);
			Assert.Contains("Left => SceneManager.setBg 2", screen);
			// an item's line waits for back, which puts the zoomed item away
			Run("tap Right", "send ctrlGetItem Candle");
			screen = Run("show");
			Assert.DoesNotContain("      Tap", screen);
			Assert.Contains("BackLeft => SceneManager.setTalkEndItemGet 35 0", screen);
			Run("tap BackLeft");
			screen = Run("show");
			Assert.DoesNotContain("ZmItemCandle", screen);
			Assert.Contains("Left => SceneManager.setBg 3", screen);
			NoErrors();
		}

		[Fact]
		public void ATalkTableReadsTheSameWithLfLineEnds()
		{
			string crlf = File.ReadAllText(Path.Combine(Resources.Root, "CSV", "stg1.csv"));
			string[,] grid = MyLibrary.MyCSV.SplitCsvGrid(crlf);
			Assert.Equal("End", grid[44, 4]);
			Assert.Equal(grid, MyLibrary.MyCSV.SplitCsvGrid(crlf.Replace("\r\n", "\n")));
		}

		[Fact]
		public void ItemsAreChosenZoomedAndUsedBySlot()
		{
			Boot();
			Run("send @AppManager setSceneMove GameScene 2", "wait 3", "tap Right", "send ctrlGetItem AzukiZaru", "tap BackLeft",
				"tap Left", "tap Bg4Move", "send tapConcent");
			Assert.Contains("\"Common #10\"", Run("show"));
			Run("tap Tap", "send ctrlGetItem Dryer", "tap BackLeft", "tap ItemIcon(Clone)#1", "tap ItemIcon(Clone)#2");
			string screen = Run("show");
			Assert.Contains("ctrlItemChoice 2 Dryer\n        Choice", screen);
			Assert.DoesNotContain("ctrlItemChoice 1 AzukiZaru\n        Choice", screen);
			Run("tap ItemIcon(Clone)#2");
			screen = Run("show");
			Assert.Contains("ZmItemDryer(Clone) [ZmItem]", screen);
			Assert.Contains("\"stg2 #32\"", screen);
			Assert.Contains("BackLeft => SceneManager.ctrlItemChoice 2 Dryer", screen);
			Run("tap ItemIcon(Clone)#2");
			screen = Run("show");
			Assert.DoesNotContain("ZmItemDryer", screen);
			Assert.DoesNotContain("\n        Choice", screen);
			Run("tap ItemIcon(Clone)#2", "send tapConcent");
			screen = Run("show");
			Assert.Contains("Bg4Stg2DrierConcent(Clone)", screen);
			Assert.Contains("<itemicon_DryerConcent> => SceneManager.ctrlItemChoice 2 DryerConcent", screen);
			Assert.Contains("\"stg2 #8\"", screen);
			NoErrors();
		}

		[Fact]
		public void SpiritSightRunsOutAfterItsTimeAndTheEyeTurnsItOff()
		{
			Boot();
			Run("send @AppManager setSceneMove GameScene 2", "wait 3", "tap Reishi", "wait 9.9");
			Assert.Contains("ReishiEffect", Run("show"));
			Run("wait 0.2");
			string screen = Run("show");
			Assert.DoesNotContain("ReishiEffect", screen);
			Assert.Contains("<button_eye1>", screen);
			Run("tap Reishi", "tap Reishi");
			Assert.DoesNotContain("ReishiEffect", Run("show"));
			NoErrors();
		}

		[Fact]
		public void Stage1SpiritSightEndsQuietlyInTheDoorViewAwayFromTheLanterns()
		{
			Boot();
			Moves("stg1.txt");
			Run("tap BackLeft", "tap Bg6Move");
			Assert.Contains("Bg8CloseDoor(Clone)", Run("show"));
			Run("tap Reishi", "tap Reishi", "tap Reishi", "wait 10.1");
			Assert.DoesNotContain("ReishiEffect", Run("show"));
			NoErrors();
		}

		[Fact]
		public void RoomsMoveByFooterAndArrowsAndTheWashroomLidAndCordBlockInputUntilTheyEnd()
		{
			Boot();
			Run("send @AppManager setSceneMove GameScene 2", "wait 3", "tap Left");
			Assert.Contains("Right => SceneManager.setBg 2", Run("show"));
			Run("tap Right");
			string screen = Run("show");
			Assert.Contains("Bg4Move => SceneManager.setBg 4", screen);
			Assert.Contains("Bg6Move => SceneManager.setBg 8 6", screen);
			Run("tap Bg6Move");
			Assert.Contains("BackLeft => SceneManager.setBg 2", Run("show"));
			Run("tap BackLeft", "send setBg 7", "send tapBg7Futa");
			Assert.Contains("AllNotActive", Run("show"));
			Run("wait 1");
			screen = Run("show");
			Assert.Contains("Bg7Futa(Clone) [DestroyViewChg] <bg7futa2>", screen);
			Assert.DoesNotContain("AllNotActive", screen);
			Run("send tapBg7Himo");
			Assert.Contains("Bg7Water(Clone)", Run("show"));
			Run("wait 3.5");
			screen = Run("show");
			Assert.DoesNotContain("Bg7Water(Clone)", screen);
			Assert.DoesNotContain("AllNotActive", screen);
			NoErrors();
		}

		[Fact]
		public void WhileJinAppearsTheBlockerRefusesTapsAndSends()
		{
			Boot();
			Run("tap StartBtn", "wait 3", "tap Tap", "send tapSayo", "tap Tap", "tap Tap", "tap Left", "send tapEntranceDoor", "wait 1");
			Assert.Equal("(input blocked: tap TitleBtn)", Run("tap TitleBtn"));
			Assert.Equal("(input blocked: send tapSayo)", Run("send tapSayo"));
			Assert.Equal("GameScene", Engine.SceneName);
			NoErrors();
		}
	}
}
