/*
 * These tests play Level1 through Run's script commands ("load", "wait", "click", "gui", "screen")
 * and then read objects and printed output. They check that the missile, helicopter, time bar and
 * timer all stand still while paused, and that the missile's hit shakes the rig and starts the
 * sound only once. The game timer is also driven directly to check how it counts pauses, ticks and
 * resets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : GameTest
{
	// Plays until the missile launcher's first missile hits (about 13 s after the load); returns
	// what was printed.
	string UntilShake()
	{
		string o = "";
		// The loop stops at 400 steps of 0.05 s, which is 20 s of play, or as soon as the
		// collected output contains the shake. It returns everything printed so callers can check
		// for the shake.
		for (int i = 0; i < 400 && !o.Contains("shakeHelicopter"); i++) o += Run("wait 0.05");
		return o;
	}

	[Fact]
	public void MissileHomesOnTheHelicopterStopsWhilePausedAndShakesItOnce()
	{
		Assert.Contains("Enemy fires missile", Run("load Level1", "wait 12.8"));
		Transform missile = Obj("Missile(Clone)").transform;
		Run("click PauseButton");
		Vector3 paused = missile.position;
		Run("wait 1");
		// While paused, one second of waiting must move the missile less than 0.3 units.
		Assert.True(Vector3.Distance(paused, missile.position) < 0.3f);
		Run("click ResumeButton");
		UntilShake();
		// One more step after the hit lets the rig's displacement be seen. After another 1.5 s the
		// missile must be gone, the detonator's power spent, the rig back at zero, and no second
		// shake printed.
		Run("wait 0.05");
		Assert.NotEqual(Vector3.zero, Obj("GunRig").transform.localPosition);
		string after = Run("wait 1.5");
		Assert.Null(Obj("Missile(Clone)"));
		Assert.Equal(0f, Get<DetonatorForce>("Detonator1(Clone)").power);
		Assert.Equal(Vector3.zero, Obj("GunRig").transform.localPosition);
		Assert.DoesNotContain("shakeHelicopter", after);
	}

	[Fact]
	public void HelicopterFliesHelipathHoldsWhilePausedAndSoundsOnTheFirstCollisionOnly()
	{
		Run("load Level1", "wait 7");
		Transform heli = Obj("Helicopter").transform;
		float start = heli.position.z;
		Run("wait 2");
		Assert.True(heli.position.z > start);
		Run("click PauseButton");
		float paused = heli.position.z;
		Run("wait 2");
		Assert.Equal(paused, heli.position.z);
		AudioSource sound = Get<AudioSource>("Helicopter");
		Assert.False(sound.isPlaying);
		Run("click ResumeButton");
		UntilShake();
		Assert.True(sound.isPlaying);
		// The sound is stopped by hand and a second hit is awaited. This shows that a later
		// collision does not start the sound again.
		sound.Stop();
		Assert.Contains("shakeHelicopter", UntilShake());
		Assert.False(sound.isPlaying);
	}

	static float BarWidth(string gui)
	{
		// This parses the width from each line drawn for the bar, whose text is "timebar (x:...,
		// width:180.00, ...)", giving 180 for that example. It keeps the smallest width when
		// several are drawn.
		return gui.Split('\n').Where(l => l.StartsWith("timebar (")).Select(l => float.Parse(l.Split(new[] { "width:" }, 2, System.StringSplitOptions.None)[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture)).Min();
	}

	[Fact]
	public void TimeBarDrainsWithPlayAndHoldsWhilePaused()
	{
		Run("load Level1", "wait 7");
		string drawn = Run("gui");
		Assert.Contains("timebar_back", drawn);
		Assert.Contains("timebar_clock", drawn);
		float first = BarWidth(drawn);
		float later = BarWidth(Run("wait 1", "gui"));
		// One second of play narrows the bar by about 50 px.
		Assert.InRange(first - later, 45, 55);
		Run("click PauseButton");
		Assert.Equal(later, BarWidth(Run("wait 1", "gui")), 0.5);
	}

	[Fact]
	public void TimerLeavesPausesOutTogglesOncePerPeriodAndResetsWhenMovedPastNowOrZero()
	{
		Run("load Level1", "wait 7");
		GameTimer timer = Get<GameTimer>("Timer(Clone)");
		int before = timer.GetElapsedTime();
		timer.Pause();
		Run("wait 2");
		timer.Resume();
		Run("wait 1");
		// The two paused seconds are not counted, so only the one second after Resume adds to the
		// count.
		Assert.Equal(before + 1, timer.GetElapsedTime());

		int ticks = 0;
		// 300 frames at the default step of 1/60 s make five seconds, and Toggle must return true
		// exactly once in them.
		for (int frame = 0; frame < 60 * 5; frame++)
		{
			if (timer.Toggle()) ticks++;
			Engine.Frame();
		}
		Assert.Equal(1, ticks);

		// Moving the start past now resets the elapsed time to 0 and draws the bar at its full 200
		// px.
		timer.Increment(1000);
		Assert.Equal(0, timer.GetElapsedTime());
		Assert.Equal(200f, BarWidth(Run("wait 1", "gui")));
		timer.StartTime();
		Run("wait 2");
		timer.Decrement(1000);
		Assert.Equal(0, timer.GetElapsedTime());
	}

	[Fact]
	public void MultiresolutionObjectScalesItsInsetOnce()
	{
		Run("screen 1280 720", "load Level1", "wait 1");
		// The inset is checked after a second of frames, so scaling it on every frame would have
		// changed it again.
		Assert.Equal(new Rect(16, 15, 256, 72), Get<GUITexture>("TimeBarInset").pixelInset);
	}
}
