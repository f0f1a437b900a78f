/*
 * Loads MainMenu through host commands and checks which panels, dialogs and buttons end up shown
 * or tappable, what the menu prints for links, ads and services, and how it updates saved prefs.
 * These prefs include rateus, ad_flag and the per-mission unlock keys. The helpers check a whole
 * list of names at once: On and Off read activeSelf, and Taps and NoTaps read
 * DialogButton.isTouchEnabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static DialogButton B(string n) { return Get<DialogButton>(n); }
	static bool On(params string[] names) { return names.All(n => Obj(n).activeSelf); }
	static bool Off(params string[] names) { return names.All(n => !Obj(n).activeSelf); }
	static bool Taps(params string[] names) { return names.All(n => B(n).isTouchEnabled); }
	static bool NoTaps(params string[] names) { return names.All(n => !B(n).isTouchEnabled); }
	const string Market = "OpenURL: market://details?id=";

	[Fact]
	public void StartState()
	{
		// Loading the menu unlocks each level's first mission in prefs. Here l1m2 opens through
		// its saved key, while the other missions stay disabled and tagged LockedMission.
		PlayerPrefs.SetInt("l1m2", 1);
		Run("load MainMenu");
		Assert.All(new[] { "l1m1", "l2m1", "l3m1" }, k => Assert.Equal(1, PlayerPrefs.GetInt(k)));
		Assert.All(new[] { "l1m1", "l1m2", "l2m1" }, n => Assert.False(B(n).isDisabled));
		Assert.All(new[] { "l1m3", "l2m2", "l3m3" }, n => Assert.True(B(n).isDisabled && B(n).tag == "LockedMission"));
		Assert.True(On("level1_selected") && Off("level1_button"));
	}

	[Fact]
	public void PlayOpensPanelBackCloses()
	{
		Run("load MainMenu", "click PlayButton");
		Assert.True(On("WeaponSelectionGUI") && Off("MenuSelectionGUI"));
		Run("click BackButton");
		Assert.True(Off("WeaponSelectionGUI") && On("MenuSelectionGUI"));
	}

	[Fact]
	public void ChooseLevel()
	{
		Run("load MainMenu", "click PlayButton", "click level2_button");
		Assert.True(On("level2_missions", "brief2", "level2_selected", "level1_button"));
		Assert.True(Off("level1_missions", "brief1", "level1_selected", "level2_button"));
	}

	[Fact]
	public void ChooseMission()
	{
		PlayerPrefs.SetInt("l2m2", 1);
		Run("load MainMenu", "click PlayButton", "click level2_button", "click l2m2");
		Assert.True(GameConstants.levelNo == 2 && GameConstants.missionNo == 2 && B("l2m2").isSelected);
		// A locked mission opens a dialog that blocks every tap behind it until OK is pressed.
		Run("click l2m3");
		Assert.True(On("LockedMissionDialog") && NoTaps("GameStartButton", "BackButton", "level1_button", "l2m2"));
		Run("click lockedMissionOkButton");
		Assert.True(Off("LockedMissionDialog") && Taps("GameStartButton", "BackButton", "level1_button", "l2m2"));
	}

	[Fact]
	public void StartLoadsWeaponSelection()
	{
		// Start saves the chosen level's name and loads the weapon scene.
		string o = Run("load MainMenu", "click PlayButton", "click level3_button", "click GameStartButton");
		Assert.Contains("LoadLevel: WeaponSelectionScene", o);
		Assert.Equal("Level3", PlayerPrefs.GetString("selectedLevel"));
		Assert.NotNull(Obj("StartButton"));
	}

	[Fact]
	public void MoreAndRateUsOpenLinks()
	{
		Assert.Contains("OpenURL: " + AdNetworkID_Android.MORE_APPS_URL, Run("load MainMenu", "click MoreButton"));
		Assert.Contains(Market + AdNetworkID_Android.PACKAGE_NAME, Run("click RateUsButton"));
	}

	[Fact]
	public void StatsAndAchievements()
	{
		string o = Run("load MainMenu", "click StatsButton");
		Assert.Contains("GooglePlay: sign in", o);
		Assert.Contains("GooglePlay: show leaderboard leaderboard_kill_board", o);
		o = Run("click StatsButton");
		Assert.DoesNotContain("sign in", o);
		Assert.Contains("GooglePlay: show leaderboard leaderboard_kill_board", o);
		Assert.Contains("GooglePlay: show achievements", Run("click AchievementButton"));
	}

	[Fact]
	public void RatingDialogLikeIt()
	{
		// With rateus at 1 the rating dialog blocks the menu. Liking the game opens the store page
		// and sets rateus to -1, which never shows the dialog.
		PlayerPrefs.SetInt("rateus", 1);
		Run("load MainMenu");
		Assert.True(On("RatingDialog") && NoTaps("PlayButton", "MoreButton", "StoreButton"));
		Assert.Contains(Market + AdNetworkID_Android.PACKAGE_NAME, Run("click button_likeit"));
		Assert.True(PlayerPrefs.GetInt("rateus") == -1 && Off("RatingDialog") && Taps("PlayButton", "MoreButton", "StoreButton"));
	}

	[Fact]
	public void RatingDialogNotNowAndBug()
	{
		PlayerPrefs.SetInt("rateus", 1);
		// Not now leaves rateus at 1, and the bug button sends an email through the Android
		// plugin. Both close the dialog.
		Run("load MainMenu", "click button_notnow");
		Assert.True(PlayerPrefs.GetInt("rateus") == 1 && Off("RatingDialog") && Taps("PlayButton"));
		string o = Run("load MainMenu", "click button_bug");
		Assert.Contains("Android: com.fenrevel.emailcompose.EmailActivity.sendEmail(", o);
		Assert.True(Off("RatingDialog") && Taps("PlayButton"));
	}

	[Fact]
	public void RateusValuesAtStart()
	{
		// Only 1 shows the dialog; 2 is reset to 0, while 0, 3 and -1 are kept.
		foreach (int v in new[] { 2, 0, 3, -1 })
		{
			PlayerPrefs.SetInt("rateus", v);
			Run("load MainMenu");
			Assert.True(Off("RatingDialog") && Taps("PlayButton"));
			Assert.Equal(v == 2 ? 0 : v, PlayerPrefs.GetInt("rateus"));
		}
	}

	[Fact]
	public void AdFlagRotation()
	{
		// ad_flag 2 picks Heyzap and moves to 3, 3 stays 3, and 4 picks Leadbolt and wraps to 0.
		// Only on Android is the interstitial actually shown.
		PlayerPrefs.SetInt("ad_flag", 2);
		string o = Run("load MainMenu");
		Assert.True(o.Contains("showing Heyzap") && !o.Contains("Heyzap: show"));
		Assert.Equal(3, PlayerPrefs.GetInt("ad_flag"));
		Run("load MainMenu");
		Assert.Equal(3, PlayerPrefs.GetInt("ad_flag"));
		PlayerPrefs.SetInt("ad_flag", 4);
		Assert.Contains("showing Leadbolt", Run("load MainMenu"));
		Assert.Equal(0, PlayerPrefs.GetInt("ad_flag"));
		PlayerPrefs.SetInt("ad_flag", 2);
		Assert.Contains("Heyzap: show interstitial", Run("platform Android", "load MainMenu"));
		Assert.Equal(3, PlayerPrefs.GetInt("ad_flag"));
	}

	const string Exit = "Android: com.unity.exitdialog.MainActivity.ShowExitDialog()";

	[Fact]
	public void BackKeyOnMenu()
	{
		PlayerPrefs.SetInt("rateus", 1);
		// The first Back closes the rating dialog. The next opens the exit dialog plus a StartApp
		// ad, and the ad is left out when offline.
		string o = Run("platform Android", "load MainMenu", "key Escape");
		Assert.True(Off("RatingDialog") && Taps("PlayButton") && !o.Contains(Exit));
		o = Run("key Escape");
		Assert.True(o.Contains(Exit) && o.Contains("StartApp: show ad"));
		o = Run("online no", "key Escape");
		Assert.True(o.Contains(Exit) && !o.Contains("StartApp"));
	}

	[Fact]
	public void BackKeyInPanel()
	{
		// Off Android, Back in the panel does nothing. On Android it first closes the
		// locked-mission dialog and restores taps, then closes the panel.
		Run("load MainMenu", "click PlayButton", "key Escape");
		Assert.True(On("WeaponSelectionGUI"));
		Run("platform Android", "click l1m2", "key Escape");
		Assert.True(Off("LockedMissionDialog") && On("WeaponSelectionGUI") && Taps("GameStartButton", "l1m1"));
		Run("key Escape");
		Assert.True(Off("WeaponSelectionGUI") && On("MenuSelectionGUI"));
	}

	[Fact]
	public void QuitEndsSession()
	{
		Assert.Contains("Flurry: end session", Run("load MainMenu", "quit"));
	}
}
