using UnityEngine;

public class GamePlay : MonoBehaviour {
	
	public GameObject[] playerWeaponsArray;
	// Use this for initialization
	void Start () 
	{
		string weaponName = GameConstants.SelectedWeaponName.ToString();
		for (int i=0; i<playerWeaponsArray.Length;i++)
		{
			// Weapons are matched by GameObject name, so each must be named exactly as
			// SelectedWeaponName. Only the first match is activated.
			if (weaponName == playerWeaponsArray[i].name)
			{
				(playerWeaponsArray[i]).SetActive(true);
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
