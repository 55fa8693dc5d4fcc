/*
 * Holds the high score and five achievement values in static fields and saves them through
 * PlayerPrefsSecure as one colon-separated string, such as 250:100:0:0:0:0.
 */
using UnityEngine;
using System;

public class GameData
{
	public static int highScore;
	public static int[] achievements = new int[5];

	public static void Save ()
	{
		string sPack = PackToString ();
		
		PlayerPrefsSecure.SetPassword (Constants.PLAYERPREFS_PASSWORD);
		PlayerPrefsSecure.SetString(Constants.PLAYERPREFS_KEY, sPack);
		PlayerPrefsSecure.Save ();
	}
	
	public static void Load ()
	{
		PlayerPrefsSecure.SetPassword (Constants.PLAYERPREFS_PASSWORD);

		string sPack = PlayerPrefsSecure.GetString(Constants.PLAYERPREFS_KEY , "");

		// When nothing is stored or there are fewer than six fields, Load returns and keeps the
		// current values. A non-numeric field makes Int32.Parse throw.
		if (sPack.Length == 0)
			return;

		string[] sNumbers = sPack.Split(':');

		// Input validation
		if (sNumbers.Length < 6)
			return;

		highScore = Int32.Parse(sNumbers[0]);
		for (int i = 1; i < sNumbers.Length ; i++)
		{
			achievements[i-1] = Int32.Parse(sNumbers[i]); 
		}
	}

	private static string PackToString ()
	{
		string sPack = string.Empty;
		sPack += highScore.ToString ();

		foreach (int i in achievements)
		{
			sPack+= ":" + i;
		}

		return sPack;
	}
}
