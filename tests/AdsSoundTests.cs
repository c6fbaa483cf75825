// Ads and sound do what the code asks. The ad calls reach the SDK stand-ins (stubs/Ads) and
// AndroidJavaClass; the sounds play through the engine stand-in's AudioSource.
using System.Linq;
using AdLantis.AdSdk;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class AdsTests
	{
		/// <summary>
		/// Single throws when no view or several views carry the icon number, so a missing or
		/// duplicated icon fails the test.
		/// </summary>
		static IMobileSdkAdsUnityPlugin.AdView Icon(int iconNumber)
		{
			return IMobileSdkAdsUnityPlugin.Views.Values.Single(v => v.iconParams != null && v.iconParams.iconNumber == iconNumber);
		}

		/// <summary>
		/// Names are returned in the order Engine.Live yields them; the tests read the last entry
		/// as the newest banner.
		/// </summary>
		static string[] Banners()
		{
			return Engine.Live().Select(g => g.name).Where(n => n.EndsWith("Banner(Clone)")).ToArray();
		}

		static void BootAfresh()
		{
			IMobileSdkAdsUnityPlugin.ClearRecords();
			AdfurikunUtility.ClearRecords();
			AdlantisInterstitialNative.ClearRecords();
			Boot();
		}

		[Fact]
		public void BootRegistersAndStartsTheSpotsAndHidesTheRectangle()
		{
			BootAfresh();
			var spots = IMobileSdkAdsUnityPlugin.Spots;
			// Boot must start each of these four spots, and the fullscreen and wall spots must be
			// registered as full-screen.
			Assert.All(new[] { "spot-icon", "spot-fullscreen", "spot-wall", "spot-rectangle" }, s => Assert.True(spots[s].started));
			Assert.True(spots["spot-fullscreen"].fullScreen && spots["spot-wall"].fullScreen);
			Assert.False(IMobileSdkAdsUnityPlugin.Views.Values.Single(v => v.spotId == "spot-rectangle").visible);
			Assert.Equal("adlantis-0001", AdlantisInterstitialNative.Instance.publisherId);
			NoErrors();
		}

		[Fact]
		public void BannersComeTenSecondsApartWithTheChosenOneLastAndImBannerShowsInline()
		{
			BootAfresh();
			string chosen = AdsManager.Instance.strAdBannerDebug;
			// Any choice other than Adfurikun or nend is expected to be the i-mobile banner.
			string last = chosen == "Adfurikun" ? "AdfurikunBanner(Clone)" : chosen == "nend" ? "NendBanner(Clone)" : "ImBanner(Clone)";
			// The waits straddle the ten-second marks. At 10.1 seconds there is one banner more
			// than at 9.9. The chosen banner is still absent at 19.9 seconds and is the newest at
			// 20.1.
			Run("wait 9.9");
			int before = Banners().Length;
			Run("wait 0.2");
			Assert.Equal(before + 1, Banners().Length);
			Run("wait 9.8");
			Assert.DoesNotContain(last, Banners());
			Run("wait 0.2");
			Assert.Equal(last, Banners().Last());
			Assert.Contains(IMobileSdkAdsUnityPlugin.Views.Values, v => v.spotId == "spot-banner" && v.type == IMobileSdkAdsUnityPlugin.AdType.Inline && v.visible);
			NoErrors();
		}

		[Fact]
		public void TheWeightsPickTheBannerThatComesLastAndAZeroSumKeepsTheLastPick()
		{
			BootAfresh();
			Run("send @AppManager setSceneMove GameScene", "wait 20");
			AdsManager ads = AdsManager.Instance;
			// Each tuple sets one weight to 1 and the others to 0. The expected order lists the
			// other two banners first and the weighted one last; for example, iBannerIm alone
			// gives Adfurikun Nend Im.
			foreach (var (adfuri, im, nend, pick, order) in new[] {
				(1, 0, 0, "Adfurikun", "Nend Im Adfurikun"), (0, 1, 0, "i-mobile", "Adfurikun Nend Im"), (0, 0, 1, "nend", "Adfurikun Im Nend") })
			{
				ads.iBannerAdfuri = adfuri; ads.iBannerIm = im; ads.iBannerNend = nend;
				int before = Banners().Length;
				ads.setAdsBanner();
				// Three banners ten seconds apart all appear within 20.1 seconds, and only those
				// made after the count taken above are compared.
				Run("wait 20.1");
				Assert.Equal(pick, ads.strAdBannerDebug);
				Assert.Equal(order, string.Join(" ", Banners().Skip(before).Select(n => n.Replace("Banner(Clone)", ""))));
			}
			// When all three weights are zero, setAdsBanner keeps the previous pick, which is nend
			// from the last loop pass.
			ads.iBannerNend = 0;
			ads.setAdsBanner();
			Assert.Equal("nend", ads.strAdBannerDebug);
		}

		[Fact]
		public void ASecondAdsManagerDestroysItself()
		{
			BootAfresh();
			AdsManager first = AdsManager.Instance;
			Run("send @AppManager setSceneMove GameScene", "wait 1");
			// The scene must have changed, yet the single AdsMng-tagged object still carries the
			// first manager, and exactly two registerFullScreen lines are expected.
			Assert.Contains("== scene LoadScene", Lines);
			Assert.Same(first, GameObject.FindGameObjectsWithTag("AdsMng").Single().GetComponent<AdsManager>());
			Assert.Equal(2, Lines.Count(l => l.StartsWith("[i-mobile] registerFullScreen")));
			NoErrors();
		}

		[Fact]
		public void EachSceneShowsOrHidesTheTwoIcons()
		{
			BootAfresh();
			Assert.True(Icon(5).visible && !Icon(1).visible);
			AdsManager ads = AdsManager.Instance;
			foreach (var (move, scene, general, game) in new[] {
				("send @AppManager setSceneMove StgSelectScene", "StgSelectScene", false, false),
				("send @AppManager setSceneMove GalleryScene", "GalleryScene", false, false),
				("send @AppManager setSceneMove GameScene", "GameScene", false, true),
				("send setStgClear", "StgClearScene", true, false),
				("send @AppManager setSceneMove OpeningScene", "OpeningScene", false, false),
				("send @AppManager setSceneMove TitleScene", "TitleScene", true, false),
				("send @AppManager setSceneMove GameScene", "GameScene", false, true),
				("send @AppManager setSceneMove EndingScene", "EndingScene", false, false) })
			{
				// Each call gets the negation of the visibility expected after the move, so a
				// matching result has to come from the scene change.
				ads.ImobileIconVIewSetting(!general);
				ads.ImobileIconVIewSettingGameScene(!game);
				Run(move, "wait 2");
				Assert.Equal(scene, Engine.SceneName);
				Assert.Equal((general, game), (Icon(5).visible, Icon(1).visible));
			}
			NoErrors();
		}

		[Fact]
		public void AKeyShowsTheInterstitialAfterOnePointFiveFiveSeconds()
		{
			BootAfresh();
			var fullScreen = IMobileSdkAdsUnityPlugin.Spots["spot-fullscreen"];
			// The interstitial must not have shown at 1.5 seconds but must have shown by 1.6,
			// which brackets a 1.55-second delay.
			Run("key Escape", "wait 1.5");
			Assert.Equal(0, fullScreen.fullScreenShows);
			Run("wait 0.1");
			Assert.Equal(1, fullScreen.fullScreenShows);
			NoErrors();
		}

		[Fact]
		public void TheClearScreenShowsTheInterstitialAfterOnePointFiveFiveSeconds()
		{
			BootAfresh();
			var fullScreen = IMobileSdkAdsUnityPlugin.Spots["spot-fullscreen"];
			// The test steps in 0.02-second waits until the clear scene is loaded. This way the
			// 1.5 and 1.6 second checks count from the scene change, not from setStgClear.
			Run("send @AppManager setSceneMove GameScene", "wait 1", "send setStgClear");
			while (Engine.SceneName != "StgClearScene") Run("wait 0.02");
			Run("wait 1.5");
			Assert.Equal(0, fullScreen.fullScreenShows);
			Run("wait 0.1");
			Assert.Equal(1, fullScreen.fullScreenShows);
			NoErrors();
		}

		[Fact]
		public void KeysWhileAnInterstitialIsPendingAddNoOther()
		{
			BootAfresh();
			var fullScreen = IMobileSdkAdsUnityPlugin.Spots["spot-fullscreen"];
			// Home arrives 0.5 seconds after Escape, while the first interstitial is still
			// pending, and adds no second show. Menu, pressed later, starts a fresh one that is
			// seen 1.6 seconds afterwards.
			Run("key Escape", "wait 0.5", "key Home", "wait 2");
			Assert.Equal(1, fullScreen.fullScreenShows);
			Run("key Menu", "wait 1.6");
			Assert.Equal(2, fullScreen.fullScreenShows);
		}

		[Fact]
		public void TheTitleOpensThePromotionWallAndTheImobileWall()
		{
			BootAfresh();
			Run("send openWallAd");
			Assert.Contains("[java] com.amoad.amoadsdk.unity.WallPlugin.showWall(com.unity3d.player.UnityPlayer.currentActivity)", Lines);
			Run("send @AdsMng AdsShowImobileWallVIew");
			Assert.Equal(1, IMobileSdkAdsUnityPlugin.Spots["spot-wall"].fullScreenShows);
			NoErrors();
		}

		[Fact]
		public void AbroadOnlyTheAdfurikunBannerComesAndItsInterstitialAndAdlantisReachTheirSdks()
		{
			// The language is a static host setting, so finally restores Japanese for the tests
			// that follow.
			try
			{
				Application.systemLanguage = SystemLanguage.English;
				BootAfresh();
			}
			finally { Application.systemLanguage = SystemLanguage.Japanese; }
			Assert.Equal("Kaigai", AdsManager.Instance.strAdBannerDebug);
			// Abroad, only the Adfurikun banner should exist after 20.1 seconds. Its interstitial
			// request must name that banner's object, and Adlantis must have shown once.
			Run("wait 20.1", "send @AdsMng AdfurikunFullScreenVIew", "send @AdsMng AdlantisFullScreenVIew");
			Assert.Equal(new[] { "AdfurikunBanner(Clone)" }, Banners());
			Assert.Equal("AdfurikunBanner(Clone)", AdfurikunUtility.IntersAdRequests.Single().objectName);
			Assert.Equal(1, AdlantisInterstitialNative.Instance.showCount);
			NoErrors();
		}

		[Fact]
		public void TheRectangleShowsUnderTheCameraAndItsButtonClosesIt()
		{
			BootAfresh();
			var view = IMobileSdkAdsUnityPlugin.Views.Values.Single(v => v.spotId == "spot-rectangle");
			// After a second call with true, the view must still be visible, and the tree must
			// show the rectangle, with its close button, under the main camera.
			AdsManager.Instance.ImobileRectangleVIewSetting(true);
			AdsManager.Instance.ImobileRectangleVIewSetting(true);
			Assert.True(view.visible);
			Assert.Contains("  Camera [MainCamera]\n    MediumRectangle(Clone) (Ads_MediumRectangle)\n      CloseBtn => Parrent.Ads_MediumRectangleClose\n  Panel", Run("show"));
			// Tapping CloseBtn must both hide the i-mobile view and remove the rectangle from the
			// shown tree.
			Run("tap CloseBtn");
			Assert.False(view.visible);
			Assert.DoesNotContain("MediumRectangle", Run("show"));
			NoErrors();
		}
	}

	public class SoundTests
	{
		/// <summary>
		/// The object tagged SceneManager carries both AudioMng and the GameMng that the youkai
		/// tests reach through it.
		/// </summary>
		static AudioMng Audio() { return GameObject.FindWithTag("SceneManager").GetComponent<AudioMng>(); }

		[Fact]
		public void EachSceneSetsItsMusicAndSetBgmWithoutANameStopsIt()
		{
			Boot();
			// The show output starts with the scene and its BGM. StgClearScene is expected to have
			// none, and setBgm without a name must clear the title music.
			Assert.StartsWith("scene TitleScene\nBGM bgm01", Run("show"));
			Run("send @AppManager setSceneMove StgSelectScene", "wait 1");
			Assert.StartsWith("scene StgSelectScene\nBGM stagebgm", Run("show"));
			Run("send @AppManager setSceneMove GameScene", "wait 1");
			Assert.StartsWith("scene GameScene\nBGM bgm02", Run("show"));
			Assert.Equal(0.2f, Audio().asBgm.volume);
			Run("send setStgClear", "wait 2");
			Assert.StartsWith("scene StgClearScene\nBGM none", Run("show"));
			Run("send @AppManager setSceneMove TitleScene", "wait 1", "send setBgm");
			Assert.StartsWith("scene TitleScene\nBGM none", Run("show"));
			NoErrors();
		}

		[Fact]
		public void OneShotsKeepPlayingSoundsDropIdleOnesAndStopOneShotStopsAll()
		{
			Boot();
			AudioMng audio = Audio();
			// Stub clips last one second. The first kami ends at 1.0 and the clock stands at 1.22
			// when checked, so it is dropped. Tuika (0.5 to 1.5) and the new kami keep their
			// sources, in that order.
			audio.setOneShot("kami");
			Run("wait 0.5");
			audio.setOneShot("tuika");
			Run("wait 0.7");
			audio.setOneShot("kami");
			Run("wait 0.02");
			AudioSource[] playing = audio.goSE.GetComponents<AudioSource>();
			Assert.Equal(new[] { "tuika", "kami" }, playing.Select(s => s.clip.name));
			Assert.All(playing, s => Assert.True(s.isPlaying));
			audio.stopOneShot();
			Run("wait 0.02");
			Assert.Empty(audio.goSE.GetComponents<AudioSource>());
			NoErrors();
		}

		[Fact]
		public void TheFadingOneShotLowersItsVolumeThenEmptiesItsSource()
		{
			Boot();
			AudioMng audio = Audio();
			// A 1-second fade is checked at its midpoint with volume between 0.4 and 0.6. At 1.1
			// seconds the source must have no clip and be neither enabled nor playing.
			audio.setOneShotFade("semi", 1f);
			Run("wait 0.5");
			Assert.InRange(audio.asOneShot.volume, 0.4f, 0.6f);
			Run("wait 0.6");
			Assert.Null(audio.asOneShot.clip);
			Assert.False(audio.asOneShot.enabled || audio.asOneShot.isPlaying);
			NoErrors();
		}

		[Fact]
		public void YoukaiSoundsFadeAndTellTheStageWhenTheyEnd()
		{
			Boot();
			Run("send @AppManager setSceneMove GameScene", "wait 1");
			AudioMng audio = Audio();
			GameMng game = audio.GetComponent<GameMng>();
			// This runs once with the appear sound and once with the fade-out sound. With true as
			// the last argument, goAllNotActive must still be on at 0.9 seconds of the 1-second
			// stop and off at 1.1.
			foreach (bool appear in new[] { true, false })
			{
				game.setAllNotActive(true);
				if (appear) audio.playYoukaiAppearSE(); else audio.playYoukaiFadeOutSE();
				Assert.Equal(appear ? "youkai" : "fadeout", audio.asYoukaiSE.clip.name);
				Assert.True(audio.asYoukaiSE.isPlaying);
				if (appear) audio.stopYoukaiAppearSE(1f, true); else audio.stopYoukaiFadeOutSE(1f, true);
				Run("wait 0.9");
				Assert.True(game.goAllNotActive.activeSelf);
				Run("wait 0.2");
				Assert.False(audio.asYoukaiSE.isPlaying || game.goAllNotActive.activeSelf);
			}
			NoErrors();
		}

		[Fact]
		public void TheQuietFadesSendNothingAndANewFadeOutSoundStopsThePendingFade()
		{
			Boot();
			Run("send @AppManager setSceneMove GameScene", "wait 1");
			AudioMng audio = Audio();
			GameMng game = audio.GetComponent<GameMng>();
			game.setAllNotActive(true);
			audio.playYoukaiAppearSE();
			// A stop with false must leave goAllNotActive on after the fade ends.
			audio.stopYoukaiAppearSE(1f, false);
			Run("wait 1.2");
			Assert.Null(audio.asYoukaiSE.clip);
			Assert.True(game.goAllNotActive.activeSelf);
			audio.playYoukaiFadeOutSE();
			audio.stopYoukaiFadeOutSE(1f, true);
			// Playing the fade-out sound again halfway through the pending fade must cancel it. A
			// second later the clip remains at full volume, and goAllNotActive is still on.
			Run("wait 0.5");
			audio.playYoukaiFadeOutSE();
			Run("wait 1");
			Assert.Equal("fadeout", audio.asYoukaiSE.clip.name);
			Assert.Equal(1f, audio.asYoukaiSE.volume);
			Assert.True(game.goAllNotActive.activeSelf);
			NoErrors();
		}

		[Fact]
		public void BgmMngPlaysOnItsOwnObjectAndASecondOneDestroysItself()
		{
			Boot();
			// Two objects share the BgmManager tag. After the scene move only the first may exist,
			// because the second destroys itself.
			BgmMng bgm = new GameObject("BgmManager") { tag = "BgmManager" }.AddComponent<BgmMng>();
			GameObject second = new GameObject("BgmManager") { tag = "BgmManager" };
			second.AddComponent<BgmMng>();
			bgm.setBgm("bgm01");
			Run("send @AppManager setSceneMove GameScene", "wait 1");
			Assert.True(bgm && !second);
			Assert.Equal("bgm01", bgm.asBgm.clip.name);
			Assert.True(bgm.asBgm.isPlaying && bgm.asBgm.loop);
			bgm.setBgm("bgm02");
			// A setBgm without a name must leave no AudioSource on the manager's object after one
			// step.
			bgm.setBgm();
			Run("wait 0.02");
			Assert.Empty(bgm.gameObject.GetComponents<AudioSource>());
			NoErrors();
		}
	}
}
