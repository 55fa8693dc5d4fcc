/// <summary>
/// Play Games ids and the PlayerPrefs key and password of the saved GameData.
/// </summary>
public class Constants
{
	public const string PLAYERPREFS_PASSWORD = "falling-symbols-player-data";
	public const string PLAYERPREFS_KEY = "GameData";
	public const string LEADERBOARD = "leaderboard_high_score";

	/// <summary>
	/// Indexed as GameData.achievements: 100, 500 and 1000 points, combo, mystery 100 points.
	/// </summary>
	public static readonly string[] ACHIEVEMENTS = new string[] {
		"achievement_100_points",
		"achievement_500_points",
		"achievement_1000_points",
		"achievement_combo",
		"achievement_mystery_100_points"
	};
}
