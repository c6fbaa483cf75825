// Issue 3: the scenes outside the stages open from the title and do their jobs, through example/'s tables.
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
			Boot();
			foreach ((string key, object value) in saved)
				if (value is int) PlayerPrefs.SetInt(key, (int)value); else PlayerPrefs.SetString(key, (string)value);
			PlayerPrefs.Save();
			Boot(keepSave: true);
		}

		[Fact]
		public void FirstNormalEndingRunsToItsClosingScreenAndTheTapGivesThePictureBook()
		{
			Resume(("SceneName", "EndingScene"), ("EndingType", 1));
			Run("wait 30");
			Assert.Equal("1", Pref("ClearNormal"));
			string screen = Run("show");
			Assert.Contains("BGM normalend", screen);
			Assert.Contains("FinNormalBg(Clone) => SceneManager.setZukanget", screen);
			Assert.DoesNotContain("EndingNormalString", screen);
			Run("tap FinNormalBg(Clone)", "wait 1.1");
			Assert.Contains("FinNormalBg(Clone) => AppManager.setSceneMove OpeningScene", Run("show"));
			Run("tap FinNormalBg(Clone)", "wait 1.1");
			Assert.Equal("OpeningScene", Engine.SceneName);
			NoErrors();
		}
	}
}
