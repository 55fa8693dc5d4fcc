/*
 * Activates Play Games as Social.Active, signs the local user in if needed, then reports every
 * achievement slot's progress and shows the achievements screen. A failed sign-in reports and
 * shows nothing.
 */
using UnityEngine;
using GooglePlayGames;

public class AchievementsHelper
{
	
	public static void Run()
	{
		PlayGamesPlatform.Activate ();

		if (((PlayGamesPlatform)Social.Active).IsAuthenticated ()) 
		{
			ReportAchievements();
		}
		else
		{
			Social.localUser.Authenticate ((bool success) => 
			               {
				if (success)
				{
					ReportAchievements();
				}
			});
		}
	}
	
	private static void ReportAchievements()
	{
		// Each slot holds 0 (locked) or 100 (unlocked), reported as percent progress.
		for (int i = 0; i < Constants.ACHIEVEMENTS.Length; i++)
		{
			Social.ReportProgress (Constants.ACHIEVEMENTS [i], GameData.achievements [i], (bool success) => {});
		}

		Social.ShowAchievementsUI ();
	}
}
