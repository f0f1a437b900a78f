/*
 * Wires each weapon button and the start button at Start; tapping a weapon copies its name, points
 * and kill power into GameConstants and moves the selected mark, and Start loads the level name
 * saved under "selectedLevel".
 */
using UnityEngine;

// Script of WeaponSelectionScene: pick a weapon, then start the saved level.
public class WeaponSelectionScript : MonoBehaviour
{
	public enum WeaponType { Ak47, MK11, M16, HK }

	// Points and kill power per weapon, in WeaponType order; Ak47 keeps GameConstants' defaults.
	static readonly int[] points = { 1, 3, 2, 2 };
	static readonly int[] killPower = { 2, 4, 3, 4 };

	GameObject selectedWeapon;

	void Start()
	{
		foreach (WeaponType type in System.Enum.GetValues(typeof(WeaponType)))
		{
			// Each WeaponType name must match a scene object carrying a DialogButton.
			GameObject.Find(type.ToString()).GetComponent<DialogButton>().TouchDown_Click_Event += weaponButton_OnClickListener;
		}
		GameObject.Find("StartButton").GetComponent<DialogButton>().TouchDown_Click_Event += startButton_OnClickListener;
	}

	void weaponButton_OnClickListener(GameObject sender)
	{
		// The button's name picks the table index, e.g. "M16" gives 2, so points 2 and kill power
		// 3.
		int i = (int)System.Enum.Parse(typeof(WeaponType), sender.name);
		GameConstants.SelectedWeaponName = sender.name;
		GameConstants.SelectedWeaponPoints = points[i];
		GameConstants.SelectedWeaponKillPower = killPower[i];

		// Null on the first tap.
		if (selectedWeapon)
		{
			selectedWeapon.GetComponent<DialogButton>().Normal();
		}
		sender.GetComponent<DialogButton>().Selected();
		selectedWeapon = sender;
	}

	void startButton_OnClickListener(GameObject sender)
	{
		Application.LoadLevel(PlayerPrefs.GetString("selectedLevel"));
	}
}
