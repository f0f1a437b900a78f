using UnityEngine;

// Holds the enemies of one area (set in the scene; they are not its children, since FPS
// tells an enemy by the "Enemy" tag on the hit collider's root).
public class Area : MonoBehaviour
{
	public GameObject[] enemies;
	FPS player;

	public void SetPlayer(FPS p)
	{
		player = p;
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].GetComponent<Enemy>().player = p;
		}
	}

	public void Pause()
	{
		SetEnemiesEnabled(false);
	}

	public void Resume()
	{
		SetEnemiesEnabled(true);
	}

	// A disabled Enemy gets no Update, so it stops attacking.
	void SetEnemiesEnabled(bool e)
	{
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].GetComponent<Enemy>().enabled = e;
		}
	}
}
