using UnityEngine;

// Root object tagged "Enemy" with child box colliders "Head" and "Body".
public class Enemy : MonoBehaviour
{
	public int health = 4;
	public float attackInterval = 5f;
	public GameObject prefab_missile;

	public bool isHit, isHeadshotLocked;
	public FPS player;

	float attackTime;

	public void decreaseHealth()
	{
		health -= GameConstants.SelectedWeaponKillPower;
		if (health <= 0)
		{
			Die(false);
		}
	}

	public void Die(bool headshot)
	{
		if (isHit)
		{
			return;
		}
		isHit = true;

		// A dead enemy no longer blocks shots.
		BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = false;
		}

		GameConstants.totalKills++;
		if (headshot)
		{
			GameConstants.totalHeadshots++;
		}
		Achievements.AddKill(headshot);
		player.SetTotalKills(GameConstants.totalKills);

		if (Achievements.kills >= player.GetCurrentMissionStats())
		{
			// FPS's tally runs while isGameOver is set; the Next button clears it.
			GameConstants.isGameOver = true;
			player.missionSuccessfull();
		}
	}

	void Update()
	{
		if (isHit || !player || !GameConstants.isGameStarted || GameConstants.isGameOver || GameConstants.isGamePaused)
		{
			return;
		}
		attackTime += Time.deltaTime;
		if (attackTime >= attackInterval)
		{
			attackTime = 0;
			Attack();
		}
	}

	void Attack()
	{
		if (prefab_missile == null)
		{
			player.DoDamage();
			return;
		}
		Debug.Log("Enemy fires missile");
		GameObject m = (GameObject)Instantiate(prefab_missile, transform.position + new Vector3(0, 3, 0), Quaternion.identity);
		m.SetActive(true);
		Missile missile = m.GetComponent<Missile>();
		missile.setPlayer(player);
		// Missile homes on the parent of what it is given: the gun rig.
		missile.setTargetObject(player.transform.parent.gameObject);
	}
}
