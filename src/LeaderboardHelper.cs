/*
 * Activates Google Play Games, signs the user in if needed, and submits GameData.highScore to the
 * leaderboard. The leaderboard UI appears only after a successful report, so callers load GameData
 * first.
 */
using UnityEngine;
using GooglePlayGames;

public class LeaderboardHelper
{
	
	public static void Run()
	{
		PlayGamesPlatform.Activate ();



		if (((PlayGamesPlatform)Social.Active).IsAuthenticated ()) 
		{
			ReportHighScore();
		}
		else
		{
			Social.localUser.Authenticate ((bool success) => 
			               {
				if (success)
				{
					ReportHighScore();
				}
			});
		}
	}
	
	private static void ReportHighScore()
	{
		Social.ReportScore (GameData.highScore, Constants.LEADERBOARD, (bool success) => { 
			if (success)
			{
				((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(Constants.LEADERBOARD);
			}
		});
	}
}
