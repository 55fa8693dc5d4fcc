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
	/// <summary>
	/// Engine.Out writes here; tests check its ending to pin the order of events, and Count tallies
	/// how often a text occurs.
	/// </summary>
	private readonly StringWriter log = new StringWriter ();

	public GameTests ()
	{
		// The file goes before Engine.Reset so that nothing an earlier test saved is read back.
		File.Delete ("PlayerPrefs.txt");
		Engine.Reset ();
		Engine.Out = log;
		Engine.ScreenWidth = 600;
		Engine.ScreenHeight = 900;
		// GameData's statics outlive the engine reset, so they are cleared by hand.
		GameData.highScore = 0;
		GameData.achievements = new int[5];
		// A fixed seed makes every Random draw, such as spawns and mystery prizes, repeat from run
		// to run.
		Random.seed = 1;
	}

	private void Play (string commands)
	{
		// Commands are split on newlines, so one string can script a whole sequence.
		foreach (string line in commands.Split ('\n'))
			Program.Do (line);
	}

	[Fact]
	public void SavedDataIsEncryptedInThePrefsFileAndComesBackAfterARestart ()
	{
		GameData.highScore = 1234;
		GameData.achievements = new int[] { 100, 100, 0, 100, 0 };
		GameData.Save ();

		// The raw number must not appear in the file.
		Assert.DoesNotContain ("1234", File.ReadAllText ("PlayerPrefs.txt"));
		// Reset stands for a restart, and the zeroed fields mean only Load can bring the values
		// back.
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
		// Loading the scene at once skips the splash. The 0.1 s wait lets the scene start before
		// the test clicks.
		Program.Start ();
		Engine.Load (scene);
		Play ("wait 0.1");
	}

	[Fact]
	public void SplashFadesInHoldsFadesOutAndOpensIntro ()
	{
		Program.Start ();
		// The timeline checked here: alpha is near 0.5 at 0.5 s, 1 at 1.5 s and near 0.5 again at
		// 2.5 s, and Intro opens only by 3.5 s.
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
		// Both links open before the click sound and the scene change, in that order.
		Assert.EndsWith ("open https://www.facebook.com/examplestudio\nopen https://twitter.com/examplestudio\nsound click\nscene Menu\n", log.ToString ());
		// buttonStart left Intro, so it is loaded again to test Escape.
		Engine.Load ("Intro");
		Play ("wait 0.1\nkey Escape");
		Assert.True (Engine.Quitting);
	}

	[Fact]
	public void MenuShowsTheBannerKeepsOneMusicAndOpensEachScene ()
	{
		StartAt ("Menu");
		Play ("click buttonHelp\nclick buttonMenu\nwait 0.1\nclick buttonFacebook\nclick buttonTwitter\nclick buttonCredits");
		// Menu was entered three times, yet only one music object and one play of the music may
		// exist.
		Assert.Single (Engine.Objects, o => o.name == "MenuMusicLoop");
		Assert.Contains ("play menuMusic\nbanner shown\nsound click\nscene Help\nsound click\nscene Menu\nopen https://www.facebook.com/examplestudio\nopen https://twitter.com/examplestudio\nsound click\nscene Credits\n", log.ToString ());
		Engine.Load ("Menu");
		Play ("wait 0.1\nclick buttonNewGame");
		Assert.Contains ("scene Game", log.ToString ());
		Assert.Equal (1, Count ("play menuMusic"));
	}

	[Fact]
	public void QuitPopupDisablesTheMenuUntilNoAndYesQuits ()
	{
		StartAt ("Menu");
		// While the popup is up, a menu button must do nothing.
		Play ("key Escape\nwait 0.1\nclick buttonHelp");
		Assert.NotNull (GameObject.Find ("popupQuitGame"));
		Assert.DoesNotContain ("scene Help", log.ToString ());
		// After No, opening the popup again and answering No must leave the menu working, so Help
		// opens.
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
		// The best is saved and then zeroed in memory, so the reported 120 can only come from
		// saved data.
		GameData.highScore = 120;
		GameData.Save ();
		GameData.highScore = 0;
		StartAt ("Menu");
		Play ("click buttonLeaderboard\nclick buttonLeaderboard");
		// The second click signs in no more, but it reports and shows the score again.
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
		// The five slots map in order to the five ids, with 100 shown as 100%.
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
			// Lists the page and arrow objects present before each click. The wait after each
			// click lets the swap take effect.
			shown [i] = string.Join (" ", Engine.Objects.Select (o => o.name).Where (n => n.StartsWith ("page") || n.StartsWith ("buttonBack") || n.StartsWith ("buttonNext")));
			Play ((i < 2 ? "click buttonNext" : "click buttonBack") + "\nwait 0.1");
		}
		// Next, next, back: page1 has no back arrow and page3 has no next arrow.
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
		// With StartAt's 0.1 s, 4.9 s have passed here and 5.1 s after the next wait.
		Play ("wait 4.8");
		Assert.False (Engine.Quitting);
		Play ("wait 0.2");
		Assert.True (Engine.Quitting);
	}

	// A round ----------------------------------------------------------------------

	private Game game;

	/// <summary>
	/// Starts a round from the menu and parks the player right of the lanes the enemies fall in.
	/// </summary>
	private void Round (bool park = true)
	{
		StartAt ("Menu");
		// Without park the player stays where the round put it, for the movement test.
		Play ("click buttonNewGame\nwait 0.1" + (park ? "\nhold 3.4 -3.75 0.5" : ""));
		game = GameObject.Find ("Game").GetComponent<Game> ();
	}

	private static int Symbol ()
	{
		// Symbols run 0 to 2. In the tests, (s + 2) % 3 is the symbol s beats and (s + 1) % 3 the
		// one that beats it.
		return GameObject.Find ("Player").GetComponent<Animator> ().GetInteger ("Symbol");
	}

	/// <summary>
	/// Places the enemy prefab on the player and runs until they have met.
	/// </summary>
	private void Meet (int enemy)
	{
		// As the tests use them, indexes 0 to 2 are the symbols, 4 is slow, 5 is fast and 6 is the
		// mystery box.
		Object.Instantiate (game.enemies [enemy], GameObject.Find ("Player").transform.position, Quaternion.identity);
		Play ("wait 0.05");
	}

	private static string Score ()
	{
		return GameObject.Find ("textMeshScore").GetComponent<TextMesh> ().text;
	}

	private int Count (string text)
	{
		// Splitting on a text gives one more piece than there are matches, so no match gives 0.
		return log.ToString ().Split (text).Length - 1;
	}

	private static int SavedBest ()
	{
		// Load also overwrites GameData.achievements, which the achievement test reads afterwards.
		Engine.Reset ();
		GameData.highScore = 0;
		GameData.Load ();
		return GameData.highScore;
	}

	[Fact]
	public void RoundStartsWithScoreMusicWallsAndBars ()
	{
		GameData.highScore = 80;
		GameData.Save ();
		GameData.highScore = 0;
		Round ();
		// On entering Game the banner hides and the menu music stops before the start sound and
		// the first track.
		Assert.Contains ("scene Game\nbanner hidden\nstop menuMusic\nsound start\nplay music1\n", log.ToString ());
		Assert.Equal ("0", Score ());
		Assert.Equal ("80", GameObject.Find ("textMeshHighScore").GetComponent<TextMesh> ().text);
		Assert.Equal (4, Engine.Objects.Count (o => o.name.StartsWith ("the") && o.name.EndsWith ("Wall")));
		Assert.Equal (4, Engine.Objects.Count (o => o.name.EndsWith ("Screen Bar")));
		// After 8 s the second track starts exactly once and keeps playing.
		Play ("wait 8");
		Assert.Equal (1, Count ("play music2"));
		Assert.True (GameObject.Find ("gameMusic").GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void EnemiesSpawnAboveFallAtTheRampingSpeedAndSpawnMoreOftenWhenFast ()
	{
		Round ();
		// With no player, enemies fall without being met.
		Object.Destroy (GameObject.Find ("Player"));
		Play ("wait 9.4\nlook");
		Assert.InRange (Game.velocity, -2.01f, -1.99f);
		Assert.Contains ("Speedo -2.00,3.40 GameSpeedo 0.14", log.ToString ());
		GameObject enemy = Engine.Objects.Last (o => o.name.EndsWith ("(Clone)"));
		float y = enemy.transform.position.y;
		Play ("wait 1");
		// About 2 units in 1 s, matching a velocity of -2.
		Assert.InRange (y - enemy.transform.position.y, 2.0f, 2.1f);
		int slowSpawns = Count ("spawn");
		// Every spawn is at y 6.00, above the 4.5 half height of the view.
		Assert.All (log.ToString ().Split ('\n').Where (l => l.StartsWith ("spawn")), l => Assert.EndsWith (",6.00", l));

		game.SpeedUp ();
		Play ("wait 2.4");
		Assert.Equal (-8.0f, Game.velocity);
		int fastSpawns = Count ("spawn");
		Play ("wait 10.4");
		// The fast 10.4 s must give over three times the spawns of the slow 9.4 + 1 = 10.4 s.
		Assert.True (Count ("spawn") - fastSpawns > 3 * slowSpawns);
		// Enemies below y -6 must already be gone.
		Assert.DoesNotContain (Engine.Objects, o => o.transform.position.y < -6.0f);
	}

	[Fact]
	public void PlayerFollowsAHeldTouchButNotOnAButtonAndStopsOnRelease ()
	{
		Round (false);
		// A 0.1 s hold stops short of the target, and after release the player must not drift.
		Play ("hold -1 -2 0.1");
		Vector3 released = GameObject.Find ("Player").transform.position;
		Play ("wait 0.5");
		Assert.Equal (released, GameObject.Find ("Player").transform.position);
		Play ("hold -1 -2 1");
		Assert.InRange (GameObject.Find ("Player").transform.position.x, -1.01f, -0.99f);
		// After a full hold x reaches -1, but y ends at -1.25, not the held -2.
		Assert.InRange (GameObject.Find ("Player").transform.position.y, -1.26f, -1.24f);
		Play ("hold 2 4 1");
		// A hold at 2,4 must leave y unchanged.
		Assert.InRange (GameObject.Find ("Player").transform.position.y, -1.26f, -1.24f);
	}

	[Fact]
	public void BeatenSymbolScoresSameSymbolCostsWinningSymbolEndsTheRound ()
	{
		Round ();
		// From symbol 0 the beaten one is 2. The win scores 5, and the player takes the beaten
		// symbol.
		int beaten = (Symbol () + 2) % 3;
		Meet (beaten);
		Assert.Equal ("5", Score ());
		Assert.Equal (beaten, Symbol ());
		Assert.Contains ("spawn spriteChangePoof(Clone)", log.ToString ());
		// Each tie costs 5, as the next test shows (300 − 3 × 5 + 5 = 290). Here 5 falls to 0 and
		// the second tie leaves it at 0.
		Meet (Symbol ());
		Meet (Symbol ());
		Assert.Equal ("0", Score ());

		// (s + 1) % 3 beats the player, so the round ends.
		Meet ((Symbol () + 1) % 3);
		Assert.Null (GameObject.Find ("Player"));
		Assert.Contains ("spawn SkullAndBones(Clone)", log.ToString ());
		Assert.Contains ("spawn spriteGameOver(Clone)", log.ToString ());
		Assert.Contains ("stop music1\nsound gameOver", log.ToString ());
		// The menu must come 3 s after the loss, between 2.9 s and 3.1 s.
		Play ("wait 2.9");
		Assert.DoesNotContain ("scene Menu", log.ToString ().Substring (log.ToString ().IndexOf ("scene Game")));
		Play ("wait 0.2");
		Assert.Contains ("play menuMusic\nscene Menu\n", log.ToString ());
		Assert.Equal (5, SavedBest ());
	}

	[Fact]
	public void BestIsKeptWhenTheScoreDropsAndRisesAgain ()
	{
		Round ();
		// WinPoints adds points directly, bypassing meetings.
		game.SendMessage ("WinPoints", 300);
		for (int i = 0; i < 3; i++)
			Meet (Symbol ());
		Meet ((Symbol () + 2) % 3);
		Assert.Equal ("290", Score ());
		Play ("key Escape\nclick buttonYes");
		// The best stays 300, though the round ended on 290.
		Assert.Equal (300, SavedBest ());
	}

	[Fact]
	public void SlowAndFastPickUpsTurnTheSpeedAndSwitchTheMusic ()
	{
		Round ();
		Meet (5);
		Assert.Contains ("sound fast\nstop music1\nplay music2\n", log.ToString ());
		Play ("wait 2.4");
		Assert.Equal (-8.0f, Game.velocity);
		Meet (4);
		Assert.Contains ("sound slow\nstop music2\nplay music1\n", log.ToString ());
		Play ("wait 1");
		// Slowing eases off: near -5 after 1 s and about -1 after 2.5 s.
		Assert.InRange (Game.velocity, -5.1f, -4.7f);
		Play ("wait 1.5");
		Assert.InRange (Game.velocity, -1.1f, -1.0f);
	}

	[Fact]
	public void MysteryBoxPaysByTheDrawWithAPopupAndUnlocksItsAchievementAt100 ()
	{
		Round ();
		Meet (6);
		Assert.Single (Engine.Objects, o => o.name.StartsWith ("mysteryPoints"));
		Play ("wait 1");
		Assert.DoesNotContain (Engine.Objects, o => o.name.StartsWith ("mysteryPoints"));
		// Draws boxes until the mystery slot fills, up to 30. Each popup's name carries the points
		// just gained.
		for (int i = 0; i < 30 && GameData.achievements [4] == 0; i++)
		{
			int before = int.Parse (Score ());
			int mark = log.ToString ().Length;
			Meet (6);
			Assert.Contains ("spawn mysteryPoints" + (int.Parse (Score ()) - before) + "(Clone)", log.ToString ().Substring (mark));
		}
		Assert.Equal (1, Count ("spawn achievementMystery100Points"));
	}

	[Fact]
	public void ThreeWinsWithinTwoSecondsAreACombo ()
	{
		Round ();
		for (int i = 0; i < 3; i++)
			Meet ((Symbol () + 2) % 3);
		// Three quick wins at 5 each give 15, so the combo adds another 15 to make 30.
		Assert.Equal ("30", Score ());
		Assert.Contains ("spawn combo(Clone)", log.ToString ());
		Assert.Contains ("spawn achievementCombo(Clone)", log.ToString ());
		for (int i = 0; i < 3; i++)
		{
			Meet ((Symbol () + 2) % 3);
			Play ("wait 1");
		}
		// Wins 1 s apart add only 3 × 5 = 15, giving 45 and no second combo.
		Assert.Equal ("45", Score ());
		Assert.Equal (1, Count ("spawn combo(Clone)"));
	}

	[Fact]
	public void ScoreAchievementsShowOnceEachAndSaveAtOnce ()
	{
		Round ();
		// The score reaches 95, then 100, 500, 1000 and 1500. Each threshold shows once, and
		// crossing 1000 again adds no second popup.
		game.SendMessage ("WinPoints", 95);
		Assert.DoesNotContain ("achievement", log.ToString ());
		Meet ((Symbol () + 2) % 3);
		game.SendMessage ("WinPoints", 400);
		game.SendMessage ("WinPoints", 500);
		game.SendMessage ("WinPoints", 500);
		Assert.Equal (1, Count ("spawn achievement100Points"));
		Assert.Equal (1, Count ("spawn achievement500Points"));
		Assert.Equal (1, Count ("spawn achievement1000Points"));
		// SavedBest reloads GameData, so the slots checked are those already written to the file
		// while still in the round.
		SavedBest ();
		Assert.Equal (new int[] { 100, 100, 100, 0, 0 }, GameData.achievements);
	}

	[Fact]
	public void PauseStopsTimeAndMusicUntilNoAndYesReturnsToMenu ()
	{
		Round ();
		Play ("wait 1.5\nclick buttonMenu");
		// Pausing sets timeScale to 0.
		Assert.Equal (0.0f, Time.timeScale);
		Assert.EndsWith ("sound click\npause music1\n", log.ToString ());
		float velocity = Game.velocity;
		float musicTime = GameObject.Find ("gameMusic").GetComponent<AudioSource> ().time;
		int spawns = Count ("spawn");
		Vector3 enemy = Engine.Objects.Last (o => o.name.EndsWith ("(Clone)")).transform.position;
		// A second buttonMenu click while paused must not resume: speed, spawns and the last enemy
		// stay as they were.
		Play ("wait 3\nclick buttonMenu");
		Assert.Equal (velocity, Game.velocity);
		Assert.Equal (spawns, Count ("spawn"));
		Assert.Equal (enemy, Engine.Objects.Last (o => o.name.EndsWith ("(Clone)")).transform.position);

		Play ("click buttonNo");
		Assert.Equal (1.0f, Time.timeScale);
		// The music resumes within 0.05 s of where it paused.
		Assert.InRange (GameObject.Find ("gameMusic").GetComponent<AudioSource> ().time, musicTime, musicTime + 0.05f);
		Assert.Null (GameObject.Find ("popupBackToMenu"));
		Play ("wait 0.5\nkey Escape\nclick buttonYes");
		Assert.EndsWith ("scene Menu\n", log.ToString ());
		Assert.Contains ("play menuMusic\nscene Menu", log.ToString ());
	}

	[Fact]
	public void BestAndAchievementsSurviveARestartOfTheHost ()
	{
		Round ();
		// The 120 points are saved on leaving, and after a reset the menu reports them with the
		// first slot at 100%.
		game.SendMessage ("WinPoints", 120);
		Play ("key Escape\nclick buttonYes");
		Engine.Reset ();
		GameData.highScore = 0;
		GameData.achievements = new int[5];
		StartAt ("Menu");
		Play ("click buttonLeaderboard\nclick buttonAchievements");
		Assert.Contains ("leaderboard leaderboard_high_score: 120\n", log.ToString ());
		Assert.Contains ("achievements: achievement_100_points 100%, achievement_500_points 0%", log.ToString ());
	}

	[Fact]
	public void ScreenEdgeBarsFollowTheScreenShape ()
	{
		Rect Bar (string name) => GameObject.Find (name).GetComponent<SpriteRenderer> ().sprite.rect;
		// Start takes the screen size as WIDTHxHEIGHT. On this 9:16 screen the top bar is 84 px
		// high and the side bars are 1 px wide.
		Program.Start ("720x1280");
		Play ("wait 0.1");
		Assert.Equal (84, Bar ("Top Screen Bar").height);
		Assert.Equal (-4.92f, GameObject.Find ("Bottom Screen Bar").transform.position.y, 0.001f);
		Assert.Equal (1, Bar ("Left Screen Bar").width);

		// A 4:3 tablet: the extra room is at the sides.
		Engine.Reset ();
		Program.Start ("1536x2048");
		Play ("wait 0.1");
		Assert.Equal (38, Bar ("Right Screen Bar").width);
		Assert.Equal (1, Bar ("Top Screen Bar").height);
	}
}
