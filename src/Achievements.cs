using UnityEngine;

// Per-level record for the achievements FPS checks on mission success.
public static class Achievements
{
	public const int TIME_LIMIT = 60;

	public static int kills;
	public static int headshots;

	public static void Reset()
	{
		kills = 0;
		headshots = 0;
	}

	public static void AddKill(bool headshot)
	{
		kills++;
		if (headshot)
		{
			headshots++;
		}
	}

	public static bool isLevelCompletedWithHeadshots
	{
		get { return kills > 0 && headshots == kills; }
	}

	// Unlocks the quick-mission achievement once, for a mission under TIME_LIMIT seconds.
	public static void CheckTime(int seconds)
	{
		if (seconds < TIME_LIMIT && PlayerPrefs.GetInt("levelCompleteInTime", 0) == 0)
		{
			PlayerPrefs.SetInt("levelCompleteInTime", 1);
			GooglePlayCenterWrapper.unlockAchievement(GooglePlayCenterWrapper.achievement_quick_mission);
		}
	}
}
