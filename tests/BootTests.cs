// Build and start: the boot, the title, the opening and the save, through example/'s tables.
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class BootTests
	{
		[Fact]
		public void BootsToTheTitleWithItsMistFadeAndMusic()
		{
			Boot();
			Run("wait 0.1");
			string screen = Run("show");
			// The screen text opens with the scene name and then its music, so this pins both the
			// scene the boot lands in and the track it starts.
			Assert.StartsWith("scene TitleScene\nBGM bgm01", screen);
			Assert.Contains("Mist(Clone)", screen);
			Assert.Contains("SceneFadeOut(Clone) [SceneFadeOut]", screen);
			Assert.DoesNotContain("GalleryBtn", screen);
			// The SceneFadeOut prefab's alpha tween lasts 0.5 s, so a further second is enough for
			// its clone to be gone.
			Run("wait 1");
			Assert.DoesNotContain("SceneFadeOut(Clone)", Run("show"));
			NoErrors();
		}

		[Fact]
		public void HelpOpensAndItsButtonClosesItAgain()
		{
			Boot();
			Run("send setHelp 1");
			Assert.Contains("Help => SceneManager.setHelp 0", Run("show"));
			Run("tap Help");
			Assert.DoesNotContain("Help =>", Run("show"));
			Assert.Contains("HelpBtn => SceneManager.setHelp 1", Run("show"));
			NoErrors();
		}

		[Fact]
		public void TitleMovesToTheOpeningAndTheOpeningBackToTheTitle()
		{
			Boot();
			// By 62.1 s the title has started its own move to the opening, and the saved SceneName
			// already names the target while the fade-in plays.
			Run("wait 62.1");
			Assert.Contains("SceneFadeIn(Clone)", Run("show"));
			Assert.Equal("OpeningScene", Pref("SceneName"));
			Run("wait 1");
			Assert.Contains("== scene LoadScene", Lines);
			Assert.StartsWith("scene OpeningScene\nBGM bgm03", Run("show"));
			// Once the opening runs, the saved SceneName is emptied, which is why the last boot of
			// the final test lands on the title again.
			Assert.Equal("", Pref("SceneName"));
			// The opening's animation event fires after 30 s, so 31 s passes it.
			Run("wait 31");
			Assert.Equal("TitleScene", Engine.SceneName);
			NoErrors();
		}

		[Fact]
		public void ASecondStartKeepsTheSaveAndGoesToTheSavedScene()
		{
			Boot();
			Run("send @AppManager setSceneMove OpeningScene");
			Boot(keepSave: true);
			Assert.Equal("OpeningScene", Engine.SceneName);
			Assert.Contains("SceneName = ", Run("prefs"));
			Boot(keepSave: true);
			Assert.Equal("TitleScene", Engine.SceneName);
		}
	}
}
