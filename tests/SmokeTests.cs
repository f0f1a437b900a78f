using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void MenuStarts()
	{
		string o = Run("load MainMenu", "click PlayButton", "show WeaponSelectionGUI");
		Assert.Contains("WeaponSelectionGUI: active", o);
	}
}
