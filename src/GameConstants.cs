/*
 * Static game state shared by other scripts: start, pause, game-over and fire flags, kill, point
 * and headshot counters, and the chosen mission, level and weapon. Reset clears only the flags and
 * totalKills.
 */
using UnityEngine;

public static class GameConstants  {
	
	public static void Reset() {
		isGameOver = false;
		isGamePaused = false;
		isGameStarted = false;
		isFireEnabled = true;
		totalKills = 0;
	}
	
	public static bool isGameOver = false;
	public static bool isGamePaused = false;
	public static bool isGameStarted = false;

	public static int totalKills = 0;

	public static int totalPoints =0;
	public static int totalHeadshots =0;
	
	public static bool isFireEnabled = true;
	public static int missionNo = 1;
	public static int levelNo=1;

	public static string SelectedWeaponName = "Ak47";
	public static int SelectedWeaponPoints = 1;
	public static int SelectedWeaponKillPower = 2;
}
