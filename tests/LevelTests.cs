/*
 * Drives Level1, and once Level3, through the host's text commands as a player would, then checks
 * scene objects, the static GameConstants and saved prefs. Play runs the intro, Turn turns a pixel
 * drag into mouse commands, and Shoot spaces single shots by the fire rate. Kill and Hits call
 * Enemy.Die and FPS.DoDamage directly, which skips aiming. Steps within a test build on each other
 * in order, while the base class gives every test a fresh start.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	FPS Gun { get { return Get<FPS>("Ak47"); } }

	// Loads Level1 and waits out the objective banner and the intro: the game has started.
	void Play() { Run("load Level1", "wait 7"); }

	// Drags the view by dx, dy pixels (5 px a degree), held still a moment before the release.
	void Turn(int dx, int dy)
	{
		// Centres the drag on 400,260: Turn(50, 10) presses at 375,255 and moves to 425,265, which
		// the aim test reads as 10 degrees of yaw and 2 of pitch (358).
		int x = 400 - dx / 2, y = 260 - dy / 2;
		Run("mouse down " + x + " " + y, "mouse move " + (x + dx) + " " + (y + dy), "wait 0.05", "mouse up");
	}

	// Single shots, each 0.15 s after whatever came before (the fire rate).
	string Shoot(int shots)
	{
		string o = "";
		// Run clears its buffer on every call, so each shot's output is appended here to return
		// all of it.
		for (int i = 0; i < shots; i++) o += Run("wait 0.15", "hold Space", "release Space");
		return o;
	}

	// Enemy1..n die as a shot would kill them.
	static void Kill(int n, bool head = false) { for (int i = 1; i <= n; i++) Get<Enemy>("Enemy" + i).Die(head); }

	// Hits the player n times; returns what that printed.
	string Hits(int n)
	{
		// DoDamage is called outside Run, so a private writer collects only what it prints. The
		// test's writer is then put back so later Run calls still capture.
		TextWriter run = Console.Out, o = new StringWriter();
		Console.SetOut(o);
		for (int i = 0; i < n; i++) Gun.DoDamage();
		Console.SetOut(run);
		return o.ToString();
	}

	[Fact]
	public void LevelStarts()
	{
		// The banner is up at load with no Fire button drawn. At 5.6 s the intro shows nosel and
		// the score panel, with the gun animating. Only at 7 s does the game start: Fire is drawn
		// and the clock reads 00:0.
		string o = Run("load Level1", "gui");
		Assert.True(Obj("Ak47").activeSelf);
		Assert.False(Obj("MK11").activeSelf);
		Assert.Equal(0.15f, Gun.fireRate);
		Assert.Equal(30, Gun.bulletsPerMagazine);
		Assert.Equal("Objective: There are 10 Enemies on board. ", Text("ObjectiveText"));
		Assert.False(Obj("nosel").activeSelf);
		Assert.False(Obj("Scoring Panel").activeSelf);
		Assert.DoesNotContain("Fire ", o);
		Run("wait 5.6");
		Assert.True(Obj("nosel").activeSelf);
		Assert.False(Obj("muzzle_flash").activeSelf);
		Assert.True(Obj("Scoring Panel").activeSelf);
		Assert.True(Gun.animation.isPlaying);
		Assert.False(GameConstants.isGameStarted);
		o = Run("wait 1.4", "gui");
		Assert.True(GameConstants.isGameStarted);
		Assert.Contains("Fire ", o);
		Assert.Equal("00:0", Text("ScoreTimeText"));
		Run("wait 2");
		Assert.Equal("00:2", Text("ScoreTimeText"));
	}

	[Fact]
	public void AimByDragAndZoom()
	{
		Play();
		Turn(50, 10);
		Assert.Equal(new Vector3(358, 10, 0).ToString(), Obj("GunRig").transform.localEulerAngles.ToString());
		Assert.Contains("crosshair (", Run("gui"));
		Turn(-50, -10);
		Assert.Contains("crosshair2 (", Run("gui"));
		// A tap at 750,215 toggles the field of view between 60 and 20. While zoomed, a 100 px
		// drag turns only 10 degrees instead of 20.
		Run("mouse down 750 215", "mouse up");
		Assert.Equal(20, Camera.main.fieldOfView);
		Turn(100, 0);
		Assert.Equal(10, Obj("GunRig").transform.localEulerAngles.y, 3);
		Run("mouse down 750 215", "mouse up");
		Assert.Equal(60, Camera.main.fieldOfView);
		// 400 px would be 80 degrees of pitch, but the angle is expected to stop at 290.
		Turn(0, 400);
		Assert.Equal(290, Obj("GunRig").transform.localEulerAngles.x, 3);
	}

	[Fact]
	public void FireKillsAndScores()
	{
		// With 4 kills and 100 points saved, one kill shows 5 and 130, so a default-weapon kill
		// adds 30. The blood impact appears on pressing, but the hit only counts 0.15 s later.
		PlayerPrefs.SetInt("totalKills", 4);
		PlayerPrefs.SetInt("points", 100);
		Play();
		Run("hold Space");
		Assert.False(Get<Enemy>("Enemy1").isHit);
		Assert.NotNull(Obj("impactBlood(Clone)"));
		Run("wait 0.15", "release Space");
		Assert.True(Get<Enemy>("Enemy1").isHit);
		Assert.Equal("5", Text("ScoreKillText"));
		Assert.Equal("130", Text("ScorePointsText"));
		Assert.Null(Obj("impactDirt(Clone)"));
		Turn(0, -100);
		Shoot(1);
		Assert.NotNull(Obj("impactDirt(Clone)"));
	}

	[Fact]
	public void TouchFireWhileAnotherFingerDragsOntoAnEnemy()
	{
		Run("platform Android");
		Play();
		// Finger 1 drags the view 30 px off Enemy1 while finger 2 holds at 730,70. The enemy is
		// only hit once finger 1 slides back, with finger 2 still down.
		Run("touch down 1 400 240", "touch move 1 370 240", "touch down 2 730 70", "wait 0.5");
		Assert.False(Get<Enemy>("Enemy1").isHit);
		Run("touch move 1 400 240", "wait 0.5", "touch up 1", "touch up 2");
		Assert.True(Get<Enemy>("Enemy1").isHit);
		Assert.Equal(0, Input.touchCount);
	}

	[Fact]
	public void HeadshotFliesSlowlyAndKills()
	{
		Play();
		// The bullet is still flying at 2 s and fire stays disabled meanwhile. It lands by 5.5 s,
		// raising both headshot counters and setting the gun's pitch back to 1.
		Turn(0, 11);
		Run("hold Space", "release Space", "wait 2");
		Assert.False(GameConstants.isFireEnabled);
		Assert.NotNull(Obj("Bullet(Clone)"));
		Assert.False(Get<Enemy>("Enemy1").isHit);
		Run("wait 3.5");
		Assert.True(Get<Enemy>("Enemy1").isHit);
		Assert.Equal(1, GameConstants.totalHeadshots);
		Assert.Equal(1, Achievements.headshots);
		Assert.True(GameConstants.isFireEnabled);
		Assert.Equal(1, Get<AudioSource>("GunRig").pitch);
	}

	[Fact]
	public void JetBarrelAndVehicleExplodeOnThirdHit()
	{
		Play();
		// Turns add up: 90 degrees right, then 90 left, then 45 right. Each target survives two
		// shots and spawns its detonator on the third.
		foreach (var t in new[] { new { dx = 450, d = "Detonator2(Clone)" }, new { dx = -900, d = "Detonator0(Clone)" }, new { dx = 675, d = "Detonator3(Clone)" } })
		{
			Turn(t.dx, 0);
			Shoot(1);
			Shoot(1);
			Assert.Null(Obj(t.d));
			Shoot(1);
			Assert.NotNull(Obj(t.d));
		}
	}

	[Fact]
	public void ReloadsWhenMagazineIsEmpty()
	{
		Play();
		// Aimed 20 degrees up, 29 shots leave 1 round without ending the mission. The 30th shot
		// empties the magazine and starts the reload animation, which still shows 0 at 3 s and 29
		// by 3.3 s.
		Turn(0, 100);
		Shoot(29);
		Assert.Equal(1, Gun.bulletsPerMagazine);
		Assert.False(Gun.animation.isPlaying);
		Run("wait 0.15", "hold Space");
		Assert.Equal(0, Gun.bulletsPerMagazine);
		Assert.True(Gun.animation.isPlaying);
		Run("wait 3");
		Assert.Equal(0, Gun.bulletsPerMagazine);
		Run("wait 0.3");
		Assert.Equal(29, Gun.bulletsPerMagazine);
	}

	[Fact]
	public void PauseAndResume()
	{
		Play();
		// The timer holds at 1 s through 3 s of pause and counts only time after resume.
		Run("wait 1", "click PauseButton");
		GameTimer timer = Get<GameTimer>("Timer(Clone)");
		Assert.True(Obj("GamePauseDialog").activeSelf);
		Assert.False(Get<Enemy>("Enemy40").enabled);
		Assert.False(Get<AudioSource>("GunRig").isPlaying);
		Run("wait 3");
		Assert.Equal(1, timer.GetElapsedTime());
		Run("click ResumeButton", "wait 1");
		Assert.Equal(2, timer.GetElapsedTime());
		Assert.Equal("00:2", Text("ScoreTimeText"));
		Assert.False(Obj("GamePauseDialog").activeSelf);
		Assert.True(Get<Enemy>("Enemy40").enabled);
		Assert.True(Get<AudioSource>("GunRig").isPlaying);
		Run("key Escape");
		Assert.True(GameConstants.isGamePaused);
		Assert.True(Obj("GamePauseDialog").activeSelf);
	}

	[Fact]
	public void HomeAndRestart()
	{
		PlayerPrefs.SetInt("ad_flag", 5);
		PlayerPrefs.SetInt("rateus", 3);
		Play();
		Shoot(2);
		// Restart reloads an unstarted, unpaused scene. Going home raises ad_flag from 5 to 6 and
		// rateus from 3 to 4.
		Assert.Contains("LoadLevel: 2", Run("click PauseButton", "click RestartButton"));
		Assert.False(GameConstants.isGamePaused);
		Assert.False(GameConstants.isGameStarted);
		Assert.False(Obj("GamePauseDialog").activeSelf);
		Assert.False(Get<Enemy>("Enemy1").isHit);
		Assert.Contains("LoadLevel: 0", Run("wait 6", "click PauseButton", "click HomeButton"));
		Assert.NotNull(Obj("MainMenu"));
		Assert.Equal(6, PlayerPrefs.GetInt("ad_flag"));
		Assert.Equal(4, PlayerPrefs.GetInt("rateus"));
	}

	[Fact]
	public void MissionComplete()
	{
		Play();
		// Two shots per enemy clear the 10 enemies. This unlocks and selects mission 2, which
		// offers only Next Mission, with 25 enemies.
		string o = Shoot(20);
		Assert.True(Obj("GameOverDialog").activeSelf);
		Assert.True(Obj("gameover_button_nextMission").activeSelf);
		Assert.False(Obj("gameover_button_restart").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("l1m2"));
		Assert.Equal(2, GameConstants.missionNo);
		Assert.Contains("GooglePlay: unlock achievement_quick_mission", o);
		Assert.DoesNotContain("headshots_only", o);
		Assert.Contains("LoadLevel: Level1", Run("click gameover_button_nextMission"));
		Assert.Equal("Objective: There are 25 Enemies on board. ", Text("ObjectiveText"));
	}

	[Fact]
	public void HeadshotsOnlyAndTheLastMissions()
	{
		Run("load Level1");
		// Ten headshot deaths finish mission 1 with the headshot flag. Mission 3 (30 enemies)
		// leads to level 2 mission 1, while level 3 mission 3 (35) is the last, so only Restart is
		// offered.
		Kill(10, true);
		Assert.Equal(1, PlayerPrefs.GetInt("levelCompleteWithHeadshot"));
		GameConstants.missionNo = 3;
		Run("load Level1");
		Kill(30);
		Assert.Equal(2, GameConstants.levelNo);
		Assert.Equal(1, GameConstants.missionNo);
		Assert.Contains("LoadLevel: Level2", Run("click gameover_button_nextMission"));
		GameConstants.levelNo = 3;
		GameConstants.missionNo = 3;
		Run("load Level3");
		Kill(35);
		Assert.False(Obj("gameover_button_nextMission").activeSelf);
		Assert.True(Obj("gameover_button_restart").activeSelf);
		Assert.Equal(3, GameConstants.levelNo);
		Assert.Equal(3, GameConstants.missionNo);
	}

	[Fact]
	public void GameOverWhenLeftAlone()
	{
		Play();
		Shoot(4);
		// Two kills, then 40 s idle on Android, end the game with 2 kills and 60 points. Because
		// showChartboost starts at 0, the interstitial shows.
		string o = Run("platform Android", "wait 40");
		Assert.True(GameConstants.isGameOver);
		Assert.True(Obj("GameOverDialog").activeSelf);
		Assert.True(Obj("SubmitScoreButton").activeSelf);
		Assert.False(Obj("gameover_button_nextMission").activeSelf);
		Assert.Contains("Chartboost: show interstitial", o);
		Assert.Equal(1, PlayerPrefs.GetInt("showChartboost"));
		Assert.Equal("2", Text("text_kills"));
		Assert.Equal("60", Text("text_points"));
	}

	[Fact]
	public void HealthBarsAndChartboostAlternation()
	{
		Run("load Level1");
		// Bar b stays on while hit < 2 + 6(10 - b): HealthBar10 goes at hit 2 and HealthBar2 at
		// hit 50. Hit 56 ends the game.
		for (int hit = 1; hit <= 55; hit++)
		{
			Hits(1);
			for (int bar = 2; bar <= 10; bar++)
				Assert.Equal(hit < 2 + 6 * (10 - bar), Obj("HealthBar" + bar).activeSelf);
		}
		Assert.False(GameConstants.isGameOver);
		// showChartboost flips on each game over, but the ad shows only on Android when the flag
		// was 0.
		Assert.DoesNotContain("Chartboost", Hits(1));
		Assert.True(Obj("GameOverDialog").activeSelf);
		Assert.True(Obj("HealthBar1").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("showChartboost"));
		Run("platform Android", "click gameover_button_restart");
		Assert.DoesNotContain("Chartboost", Hits(56));
		Assert.Equal(0, PlayerPrefs.GetInt("showChartboost"));
		Run("click gameover_button_restart");
		Assert.Contains("Chartboost: show interstitial", Hits(56));
		Assert.Equal(1, PlayerPrefs.GetInt("showChartboost"));
	}

	[Fact]
	public void SubmitScore()
	{
		PlayerPrefs.SetInt("totalKills", 5);
		Run("load Level1");
		Kill(10);
		// The first click signs in and shows the board; the second submits 15, the 5 saved kills
		// plus the 10 from Kill.
		string o = Run("click SubmitScoreButton");
		Assert.Contains("GooglePlay: sign in", o);
		Assert.Contains("GooglePlay: show leaderboard leaderboard_kill_board", o);
		Assert.DoesNotContain("submit", o);
		o = Run("click SubmitScoreButton");
		Assert.Contains("GooglePlay: submit 15 to leaderboard_kill_board", o);
		Assert.Contains("show leaderboard", o);
	}

	// The slow bullet stands still once the game is over, as a missile does.
	[Fact]
	public void HeadshotLandingAfterGameOverCountsNoKill()
	{
		Play();
		// Fired 22.5 s in, the slow bullet is still flying when the game ends, so Enemy1 is never
		// hit.
		Run("wait 22.5");
		Turn(0, 11);
		Run("hold Space", "release Space");
		Assert.False(GameConstants.isFireEnabled);
		Run("wait 8");
		Assert.True(GameConstants.isGameOver);
		Assert.False(Get<Enemy>("Enemy1").isHit);
		Assert.Equal(0, GameConstants.totalKills);
	}
}
