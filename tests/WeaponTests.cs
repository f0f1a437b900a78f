/*
 * Goes from the menu through weapon selection into Level1 and checks that the chosen weapon is the
 * only one shown and that its stats carry into shooting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : GameTest
{
	const string Pick = "click GameStartButton";

	[Fact]
	public void ChosenWeaponShownInLevel()
	{
		string o = Run("load MainMenu", "click PlayButton", Pick, "click MK11", "click StartButton", "wait 0.1");
		Assert.Contains("LoadLevel: Level1", o);
		Assert.Equal(new[] { "MK11" }, new[] { "Ak47", "MK11", "M16", "HK" }.Where(n => Obj(n).activeSelf));
		Assert.Equal("MK11 3 4", GameConstants.SelectedWeaponName + " " + GameConstants.SelectedWeaponPoints + " " + GameConstants.SelectedWeaponKillPower);
	}

	[Fact]
	public void PowerAndPointsReachTheKill()
	{
		// Ak47 needs a second shot for Enemy1. MK11, with kill power 4, kills with one hold, and
		// the kill adds 90 points, 30 times its 3.
		Run("load MainMenu", "click PlayButton", Pick, "click StartButton", "wait 8", "hold Space", "release Space", "wait 0.5");
		Assert.False(Get<Enemy>("Enemy1").isHit);
		Run("hold Space", "release Space", "wait 0.5");
		Assert.True(Get<Enemy>("Enemy1").isHit);
		Run("load MainMenu", "click PlayButton", Pick, "click MK11", "click StartButton", "wait 8");
		int p = GameConstants.totalPoints;
		Run("hold Space", "wait 0.5", "release Space");
		Assert.True(Get<Enemy>("Enemy1").isHit);
		Assert.Equal(p + 30 * 3, GameConstants.totalPoints);
	}
}
