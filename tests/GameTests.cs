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
}
