// The scenes outside the stages open from the title and do their jobs, through example/'s tables.
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>A player whose save holds these values starts again (the saved scene opens).</summary>
		static void Resume(params (string key, object value)[] saved)
		{
			// The first Boot gives a fresh run; the values are then written and saved, and the
			// second Boot, which keeps the save, starts from them as a returning player would.
			Boot();
			foreach ((string key, object value) in saved)
				if (value is int) PlayerPrefs.SetInt(key, (int)value); else PlayerPrefs.SetString(key, (string)value);
			PlayerPrefs.Save();
			Boot(keepSave: true);
		}

		/// <summary>AdsManager has booked an interstitial (it shows 1.55 s later).</summary>
		static bool InterstitialBooked()
		{
			// Reads the private booking flag from the AdsManager that the LoadScene table puts on
			// the object tagged AdsMng.
			FieldInfo booked = typeof(AdsManager).GetField("IntersAdsViewFlg", BindingFlags.NonPublic | BindingFlags.Instance);
			return (bool)booked.GetValue(GameObject.FindGameObjectWithTag("AdsMng").GetComponent<AdsManager>());
		}

		/// <summary>
		/// Writes a public or private instance field by name; a name the runtime type does not
		/// declare gives a null FieldInfo and so a NullReferenceException.
		/// </summary>
		static void Field(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		/// <summary>
		/// Counts lines whose trimmed text starts with the name, so a prefix such as GalleryIcon
		/// counts every numbered icon at any depth.
		/// </summary>
		static int Count(string screen, string name) { return screen.Split('\n').Count(l => l.Trim().StartsWith(name)); }

		// ---- the jobs --------------------------------------------------------------------------

		[Fact]
		public void ContinueFromTheTitleOpensTheStageAfterTheLastCleared()
		{
			// Two cleared stages make continuing start stage 3.
			Resume(("ClearStgNum", 2));
			Run("tap StartBtn");
			Assert.Contains("SceneFadeIn(Clone) [SceneFadeIn]", Run("show"));
			Run("wait 1");
			Assert.Equal("GameScene", Engine.SceneName);
			Assert.Contains("StgTitle3(Clone)", Run("show"));
			Assert.Contains("(Stg3)", Run("show"));
			NoErrors();
		}

		[Fact]
		public void StageSelectShowsTheUnlockedStagesAndLocksAndStartsTheChosenOne()
		{
			Resume(("ClearStgNum", 2));
			Run("tap StgSelectBtn", "wait 1");
			string screen = Run("show");
			Assert.StartsWith("scene StgSelectScene\nBGM stagebgm", screen);
			Assert.Contains("Stg1(Clone) => AppManager.setSceneMove GameScene 1", screen);
			Assert.Contains("Stg3(Clone) => AppManager.setSceneMove GameScene 3", screen);
			Assert.DoesNotContain("Stg4(Clone)", screen);
			// With iMaxStgNum at 7 and stages 1 to 3 open, 7 − 3 = 4 stages stay locked.
			Assert.Equal(4, Count(screen, "Lock(Clone)"));
			Run("tap Stg3(Clone)", "wait 1");
			Assert.Contains("(Stg3)", Run("show"));
			NoErrors();
		}

		[Fact]
		public void TheGameGoesBackToTheTitle()
		{
			Boot();
			Run("send @AppManager setSceneMove GameScene 2", "wait 1");
			Run("send @AppManager setSceneMove GameToTitle");
			Assert.Equal("TitleScene", Pref("SceneName"));
			Assert.NotNull(GameObject.Find("Panel5(Etc)/SceneFadeIn(Clone)"));
			Run("wait 1");
			Assert.Equal("TitleScene", Engine.SceneName);
			NoErrors();
		}

		[Fact]
		public void StageClearScreenRunsItsMistBooksAnAdAndStartsTheNextStage()
		{
			Boot();
			// Clearing stage 3 saves ClearStgNum as 3 and moves to the clear screen within the two
			// seconds waited.
			Run("send @AppManager setSceneMove GameScene 3", "wait 1", "send setStgClear", "wait 2");
			Assert.Equal("StgClearScene", Engine.SceneName);
			Assert.Equal("3", Pref("ClearStgNum"));
			Assert.True(InterstitialBooked());
			Assert.Contains("Mist(Clone)", Run("show"));
			Run("send setNextStgMove", "wait 1");
			Assert.Contains("(Stg4)", Run("show"));
			NoErrors();
		}

		[Fact]
		public void GalleryListsTheUnlockedPicturesAndOpensAndClosesOne()
		{
			// GalleryState holds iGalleryNum = 25 flags: the seven written plus 18 more zeros;
			// ones at places 2 and 7 give two icons, the second named GalleryIcon7.
			Resume(("ClearNormal", 1), ("GalleryState", "0,1,0,0,0,0,1" + string.Concat(Enumerable.Repeat(",0", 18))));
			Run("tap GalleryBtn", "wait 1");
			string screen = Run("show");
			Assert.StartsWith("scene GalleryScene\nBGM gallery", screen);
			Assert.Equal(2, Count(screen, "GalleryIcon"));
			Assert.Contains("GalleryIcon7(Clone) => SceneManager.setGalleryDetail 7", screen);
			Run("tap GalleryIcon7(Clone)");
			screen = Run("show");
			Assert.Contains("Detail7(Clone) [GalleryDetail]", screen);
			Assert.DoesNotContain("Icons", screen);
			Assert.DoesNotContain("BackBtn", screen);
			Run("tap Detail7(Clone)");
			screen = Run("show");
			Assert.DoesNotContain("Detail7", screen);
			Assert.Contains("GalleryIcon7(Clone)", screen);
			NoErrors();
		}

		[Fact]
		public void FirstNormalEndingRunsToItsClosingScreenAndTheTapGivesThePictureBook()
		{
			Resume(("SceneName", "EndingScene"), ("EndingType", 1));
			Run("wait 14.1");
			Assert.Contains("BGM normalend", Run("show"));
			Run("wait 17");
			Assert.Equal("1", Pref("ClearNormal"));
			string screen = Run("show");
			Assert.Contains("FinNormalBg(Clone) => SceneManager.setZukanget", screen);
			Assert.DoesNotContain("EndingNormalString", screen);
			// The second tap is expected to be refused; a second later the same background leads
			// to the opening instead.
			Run("tap FinNormalBg(Clone)", "tap FinNormalBg(Clone)");
			Assert.Contains("(FinNormalBg(Clone) takes no tap)", Lines);
			Run("wait 1");
			Assert.Contains("FinNormalBg(Clone) => AppManager.setSceneMove OpeningScene", Run("show"));
			Run("tap FinNormalBg(Clone)", "wait 1.1");
			Assert.Equal("OpeningScene", Engine.SceneName);
			NoErrors();
		}

		[Fact]
		public void TrueEndingShowsTheGirlAndItsTapLeadsToTheOpening()
		{
			Resume(("SceneName", "EndingScene"), ("EndingType", 2), ("ClearNormal", 1));
			Run("wait 30.5");
			string screen = Run("show");
			Assert.Contains("BGM trueend", screen);
			Assert.Contains("TrueChara(Clone) [Ending]\n      Face", screen);
			Run("wait 10");
			Assert.Contains("FinTrueBg(Clone) => AppManager.setSceneMove OpeningScene", Run("show"));
			Run("tap FinTrueBg(Clone)", "wait 1.1");
			Assert.Equal("OpeningScene", Engine.SceneName);
			NoErrors();
		}

		[Fact]
		public void LineAndTwitterPrintTheirUrlsAndDeleteEmptiesTheSave()
		{
			Resume(("ClearStgNum", 4), ("ClearNormal", 1));
			Run("send @AppManager openLine", "send @AppManager openTwitter");
			Assert.Contains("[url] http://line.me/R/msg/text/?game", Lines);
			Assert.Contains("[url] https://twitter.com/intent/tweet?text=game", Lines);
			Run("send @AppManager setPPDel");
			Assert.Equal("", Run("prefs"));
			NoErrors();
		}

		[Fact]
		public void DebugPresetsRewriteTheSaveAtBoot()
		{
			Boot();
			PlayerPrefs.SetInt("ClearStgNum", 6);
			// LoadScene invokes AppManagerValues after its own values, so these debug presets act
			// on the next boot.
			Tables.AppManagerValues = app =>
			{
				app.bDebug = true;
				app.bDebugNormalClear = true;
				Field(app, "iDebugClearStageNum", 3);
				bool[] gallery = new bool[25];
				gallery[6] = true;
				Field(app, "bArrDebugGallery", gallery);
			};
			Host.Boot();
			Assert.Equal("1", Pref("ClearNormal"));
			Assert.Equal("0", Pref("GalleryComp"));
			// The 6 written before the boot is replaced by the preset 3.
			Assert.Equal("3", Pref("ClearStgNum"));
			// gallery[6] is the seventh flag, so the seventh entry of the 25 reads 1.
			Assert.Equal("0,0,0,0,0,0,1" + string.Concat(Enumerable.Repeat(",0", 18)), Pref("GalleryState"));
			Assert.Contains("GalleryBtn", Run("show"));
			NoErrors();
		}

		[Fact]
		public void AnotherScreenShapeMovesTheEdgesAndWhatIsPlacedOnThem()
		{
			Screen.SetResolution(768, 1024, true);
			try
			{
				Resume(("SceneName", "EndingScene"));
				Run("wait 0.1");
				// The shift comes to about 141.2, so Top drops from 500 to about 358.8 and Under
				// rises from −500 to about −358.8.
				float shift = (0.75f - 0.5633188f) * 756.23267f;
				Assert.Equal(500 - shift, GameObject.Find("Panel/Top").transform.localPosition.y, 2);
				Assert.Equal(-500 + shift, GameObject.Find("Panel/Under").transform.localPosition.y, 2);
				Assert.Equal(shift, GameObject.Find("EndingBg(Clone)").transform.localPosition.y, 2);
				Run("wait 14.1");
				TweenPosition lyrics = GameObject.Find("EndingNormalString(Clone)").GetComponent<TweenPosition>();
				Assert.Equal(-1200 + shift, lyrics.from.y, 2);
				Assert.Equal(1200 + shift, lyrics.to.y, 2);
				NoErrors();
			}
			finally
			{
				// The finally block puts back the resolution and the static scaling offset even
				// when an assertion fails, so later tests start from the usual shape.
				Screen.SetResolution(640, 1136, true);
				MyNgui.Scalable.fScalableDiffPos = 0f;
			}
		}

		// ---- the rules they rest on ------------------------------------------------------------

		[Fact]
		public void ContinueAfterTheLastStageStaysAtTheLastAndItsClearReplaysIt()
		{
			// Seven is the last stage, so continuing stays on stage 7 and clearing it sets
			// ChallengeStgNum to 7 again rather than going past it.
			Resume(("ClearStgNum", 7));
			Run("send @AppManager setSceneMove GameScene", "wait 1");
			Assert.Contains("(Stg7)", Run("show"));
			Run("send setStgClear", "wait 2", "send setNextStgMove", "wait 1");
			Assert.Equal("7", Pref("ChallengeStgNum"));
			Assert.Contains("(Stg7)", Run("show"));
			NoErrors();
		}

		[Fact]
		public void GalleryDetailBooksAnInterstitialAboutThreeTimesInTen()
		{
			Resume(("ClearNormal", 1), ("GalleryState", "1" + string.Concat(Enumerable.Repeat(",0", 24))));
			Run("send @AppManager setSceneMove GalleryScene", "wait 1");
			// Seeding with 1 and drawing ten values from 1 to 100 gives the count of draws at or
			// below 30; reseeding before the loop lets the scene's draws follow the same sequence,
			// which holds only while each detail open makes exactly one such draw.
			Random.InitState(1);
			int expected = Enumerable.Range(0, 10).Count(i => Random.Range(1, 101) <= 30);
			Random.InitState(1);
			int ads = 0;
			for (int i = 0; i < 10; i++)
			{
				Run("send setGalleryDetail 1");
				if (InterstitialBooked()) ads++;
				// Waiting 1.6 s passes the 1.55 s between booking and showing, so the booked ad
				// shows before the next open.
				Run("send disGalleryDetail", "wait 1.6");
			}
			Assert.Equal(expected, ads);
			// A count of 0 or 10 would mean the seed never tested one of the two outcomes.
			Assert.InRange(expected, 1, 9);
			NoErrors();
		}

		[Fact]
		public void ALaterNormalEndingLeadsStraightToTheOpening()
		{
			// With ClearNormal already 1, the closing background leads straight to the opening,
			// with no picture-book tap first.
			Resume(("SceneName", "EndingScene"), ("ClearNormal", 1));
			Run("wait 31");
			Assert.Contains("FinNormalBg(Clone) => AppManager.setSceneMove OpeningScene", Run("show"));
			NoErrors();
		}

		[Fact]
		public void DebugInitLeavesAFreshSave()
		{
			Resume(("ClearStgNum", 5), ("ClearNormal", 1));
			// bDebugInit wipes the save at boot: the cleared counts vanish and GalleryState goes
			// back to 25 zeros, which also hides GalleryBtn.
			Tables.AppManagerValues = app => { app.bDebug = true; app.bDebugInit = true; };
			Host.Boot();
			Assert.Null(Pref("ClearNormal"));
			Assert.Null(Pref("ClearStgNum"));
			Assert.Equal(string.Join(",", Enumerable.Repeat("0", 25)), Pref("GalleryState"));
			Assert.DoesNotContain("GalleryBtn", Run("show"));
			NoErrors();
		}
	}
}
