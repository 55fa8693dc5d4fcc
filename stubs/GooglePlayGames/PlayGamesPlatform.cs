// Stand-in for the Google Play Games plugin, a sign-in service that can't run here: its local user signs in
// at once, and it keeps the reported scores and achievement progress for this run and logs what it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long> ();
		private readonly Dictionary<string, double> progress = new Dictionary<string, double> ();

		private bool authenticated;

		public ILocalUser localUser
		{
			get { return this; }
		}

		/// <summary>
		/// Makes Play Games the Social.Active platform; it stays the same one for the run.
		/// </summary>
		public static void Activate ()
		{
			if (!(Social.Active is PlayGamesPlatform))
				Social.Active = new PlayGamesPlatform ();
		}

		public bool IsAuthenticated ()
		{
			return authenticated;
		}

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			Engine.Log ("signed in");
			callback (true);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			long best;
			bestScores.TryGetValue (board, out best);
			bestScores [board] = Math.Max (best, score);
			Engine.Log ("score " + score + " reported to " + board);
			callback (true);
		}

		public void ShowLeaderboardUI (string board)
		{
			Engine.Log ("leaderboard " + board + ": " + bestScores [board]);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			this.progress [achievementID] = progress;
			callback (true);
		}

		public void ShowAchievementsUI ()
		{
			Engine.Log ("achievements: " + string.Join (", ", progress.Select (pair => pair.Key + " " + pair.Value + "%")));
		}
	}
}
