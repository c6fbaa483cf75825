// Stage 7 plays to both endings, through example's tables and the real Stg7 and EndingMng.
using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class Stg7Tests
	{
		// A replay after the normal ending with the gallery complete (PPMng's keys): the picture book lies in room 11.
		static void BootReplay()
		{
			Boot();
			PlayerPrefs.SetInt("ClearNormal", 1);
			PlayerPrefs.SetInt("GalleryComp", 1);
			PlayerPrefs.Save();
			Boot(keepSave: true);
		}


		// From the stage's start to the end of talk #98 in the torn-down house, taking the book when it is there.
		static void PlayToTheEndOfTheClosingTalk(bool book)
		{
			Moves("stg7-sword.txt");
			Assert.Equal(book, Run("show").Contains("Bg11Stg7Zukan(Clone)"));
			if (book) Run("send ctrlGetItem Zukan", "tap BackLeft");
			Moves("stg7-ogre.txt");
			Run("tap ItemIcon(Clone)#" + (book ? 2 : 1));	// orb 6
			Moves("stg7-jin.txt");
		}

		// The ending, from its load to the closing screen, whose tap leads on to the opening.
		static void EndingToTheOpening(string closing, float seconds, string firstTap = null)
		{
			Assert.Equal("EndingScene", Engine.SceneName);
			Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));
			if (firstTap != null)
			{
				Assert.Contains(closing + "(Clone) => SceneManager." + firstTap, Run("show"));
				Run("tap " + closing + "(Clone)", "wait 1");
			}
			Assert.Contains(closing + "(Clone) => AppManager.setSceneMove OpeningScene", Run("show"));
			Run("tap " + closing + "(Clone)", "wait 1.1");
			Assert.Equal("OpeningScene", Engine.SceneName);
			NoErrors();
		}

		[Fact]
		public void FirstPlayEndsInTheNormalEnding()
		{
			Boot();
			PlayToTheEndOfTheClosingTalk(book: false);
			Run("wait 1.1");
			Assert.Equal("1", Pref("EndingType"));
			EndingToTheOpening("FinNormalBg", 31.1f, "setZukanget");
			Assert.Equal("1", Pref("ClearNormal"));
		}

		[Fact]
		public void TrueRouteRescuesSayoAndEndsInTheTrueEnding()
		{
			BootReplay();
			PlayToTheEndOfTheClosingTalk(book: true);
			Moves("stg7-true.txt");
			Assert.Contains("\"stg7 #128\"", Run("send tapEntranceDoor", "show"));	// not without Sayo
			Run("tap Tap");
			Moves("stg7-rescue.txt");
			Run("wait 4.6");
			Assert.Equal("2", Pref("EndingType"));
			EndingToTheOpening("FinTrueBg", 40.5f);
		}

		[Fact]
		public void FiresBurningOutLeadToTheNormalEnding()
		{
			BootReplay();
			PlayToTheEndOfTheClosingTalk(book: true);
			Moves("stg7-true.txt");
			Run("wait 24");
			Assert.Contains("TrueFire(Clone)", Run("show"));
			Run("wait 1.6");
			Assert.Equal("1", Pref("EndingType"));
			EndingToTheOpening("FinNormalBg", 31.1f);
		}
	}
}
