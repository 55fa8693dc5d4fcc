using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh, as a player would, with no saved data, and drives it by the
/// host's commands. The engine stand-in is static, so tests do not run in parallel.
/// </summary>
public class GameTests
{
	private readonly StringWriter log = new StringWriter ();

	public GameTests ()
	{
		File.Delete ("PlayerPrefs.txt");
		Engine.Reset ();
		Engine.Out = log;
		Engine.ScreenWidth = 600;
		Engine.ScreenHeight = 900;
		GameData.highScore = 0;
		GameData.achievements = new int[5];
	}

	private void Play (string commands)
	{
		foreach (string line in commands.Split ('\n'))
			Program.Do (line);
	}

	[Fact]
	public void SavedDataIsEncryptedInThePrefsFileAndComesBackAfterARestart ()
	{
		GameData.highScore = 1234;
		GameData.achievements = new int[] { 100, 100, 0, 100, 0 };
		GameData.Save ();

		Assert.DoesNotContain ("1234", File.ReadAllText ("PlayerPrefs.txt"));
		Engine.Reset ();
		GameData.highScore = 0;
		GameData.achievements = new int[5];
		GameData.Load ();

		Assert.Equal (1234, GameData.highScore);
		Assert.Equal (new int[] { 100, 100, 0, 100, 0 }, GameData.achievements);
	}

	private static float Alpha (string name)
	{
		return GameObject.Find (name).GetComponent<SpriteRenderer> ().color.a;
	}

	private void StartAt (string scene)
	{
		Program.Start ();
		Engine.Load (scene);
		Play ("wait 0.1");
	}

	[Fact]
	public void SplashFadesInHoldsFadesOutAndOpensIntro ()
	{
		Program.Start ();
		Play ("wait 0.5");
		Assert.InRange (Alpha ("Background"), 0.4f, 0.6f);
		Play ("wait 1");
		Assert.Equal (1.0f, Alpha ("Background"));
		Play ("wait 1");
		Assert.InRange (Alpha ("Background"), 0.4f, 0.6f);
		Assert.DoesNotContain ("scene Intro", log.ToString ());
		Play ("wait 1");
		Assert.Contains ("scene Intro", log.ToString ());
	}

	[Fact]
	public void IntroOpensLinksAndMenuAndEscapeQuits ()
	{
		StartAt ("Intro");
		Play ("click buttonFacebook\nclick buttonTwitter\nclick buttonStart");
		Assert.EndsWith ("open https://www.facebook.com/examplestudio\nopen https://twitter.com/examplestudio\nsound click\nscene Menu\n", log.ToString ());
		Engine.Load ("Intro");
		Play ("wait 0.1\nkey Escape");
		Assert.True (Engine.Quitting);
	}

	[Fact]
	public void MenuShowsTheBannerKeepsOneMusicAndOpensEachScene ()
	{
		StartAt ("Menu");
		Play ("click buttonHelp\nclick buttonMenu\nwait 0.1\nclick buttonFacebook\nclick buttonTwitter\nclick buttonCredits");
		Assert.Single (Engine.Objects, o => o.name == "MenuMusicLoop");
		Assert.Contains ("play menuMusic\nbanner shown\nsound click\nscene Help\nsound click\nscene Menu\nopen https://www.facebook.com/examplestudio\nopen https://twitter.com/examplestudio\nsound click\nscene Credits\n", log.ToString ());
		Engine.Load ("Menu");
		Play ("wait 0.1\nclick buttonNewGame");
		Assert.Contains ("scene Game", log.ToString ());
		Assert.Equal (1, log.ToString ().Split ("play menuMusic").Length - 1);
	}

	[Fact]
	public void QuitPopupDisablesTheMenuUntilNoAndYesQuits ()
	{
		StartAt ("Menu");
		Play ("key Escape\nwait 0.1\nclick buttonHelp");
		Assert.NotNull (GameObject.Find ("popupQuitGame"));
		Assert.DoesNotContain ("scene Help", log.ToString ());
		Play ("click buttonNo\nclick buttonQuitGame\nwait 0.1\nclick buttonNo\nclick buttonHelp");
		Assert.Null (GameObject.Find ("popupQuitGame"));
		Assert.Contains ("scene Help", log.ToString ());
		Engine.Load ("Menu");
		Play ("wait 0.1\nclick buttonQuitGame\nwait 0.1\nclick buttonYes");
		Assert.True (Engine.Quitting);
	}

	[Fact]
	public void LeaderboardReportsTheSavedBestAfterSignIn ()
	{
		GameData.highScore = 120;
		GameData.Save ();
		GameData.highScore = 0;
		StartAt ("Menu");
		Play ("click buttonLeaderboard\nclick buttonLeaderboard");
		Assert.EndsWith ("sound click\nsigned in\nscore 120 reported to leaderboard_high_score\nleaderboard leaderboard_high_score: 120\n"
			+ "sound click\nscore 120 reported to leaderboard_high_score\nleaderboard leaderboard_high_score: 120\n", log.ToString ());
	}

	[Fact]
	public void AchievementsReportEachSavedSlotAfterSignIn ()
	{
		GameData.achievements = new int[] { 100, 0, 0, 100, 0 };
		GameData.Save ();
		GameData.achievements = new int[5];
		StartAt ("Menu");
		Play ("click buttonAchievements");
		Assert.EndsWith ("signed in\nachievements: achievement_100_points 100%, achievement_500_points 0%, achievement_1000_points 0%, "
			+ "achievement_combo 100%, achievement_mystery_100_points 0%\n", log.ToString ());
	}

	[Fact]
	public void HelpShowsOnePageAtATimeAndReturnsToMenu ()
	{
		StartAt ("Help");
		string[] shown = new string[4];
		for (int i = 0; i < 4; i++)
		{
			shown [i] = string.Join (" ", Engine.Objects.Select (o => o.name).Where (n => n.StartsWith ("page") || n.StartsWith ("buttonBack") || n.StartsWith ("buttonNext")));
			Play ((i < 2 ? "click buttonNext" : "click buttonBack") + "\nwait 0.1");
		}
		Assert.Equal (new string[] { "page1 buttonNext", "page2 buttonBack buttonNext", "page3 buttonBack", "page2 buttonBack buttonNext" }, shown);
		Play ("click buttonMenu");
		Assert.EndsWith ("scene Menu\n", log.ToString ());
		Engine.Load ("Help");
		Play ("wait 0.1\nkey Escape");
		Assert.EndsWith ("scene Menu\n", log.ToString ());
	}

	[Fact]
	public void CreditsQuitFiveSecondsAfterOpening ()
	{
		StartAt ("Credits");
		Play ("wait 4.8");
		Assert.False (Engine.Quitting);
		Play ("wait 0.2");
		Assert.True (Engine.Quitting);
	}
}
