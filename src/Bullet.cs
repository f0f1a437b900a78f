/*
 * Moves a fired bullet toward the head given by setTargetObject, standing still while the game is
 * paused or over; within 0.1 units it kills that head's enemy as a headshot, fades HeadshotText in
 * and out, lets the player fire again and destroys itself.
 */
using UnityEngine;

// Added to each fired bullet; on a headshot it flies slowly to the head.
public class Bullet : MonoBehaviour
{
	public float speed = 8f;
	GameObject target;

	public void setTargetObject(GameObject head)
	{
		target = head;
	}

	// The prefab's camera child starts inactive.
	public void showCamera()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Camera c = transform.GetChild(i).GetComponent<Camera>();
			if (c)
			{
				c.gameObject.SetActive(true);
			}
		}
	}

	void Update()
	{
		if (!target || GameConstants.isGamePaused || GameConstants.isGameOver)
		{
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target.transform.position) <= 0.1f)
		{
			Enemy e = target.transform.root.GetComponent<Enemy>();
			// Cleared first so the following frames skip it; Die ignores a second call anyway.
			target = null;
			e.Die(true);

			GameObject text = GameObject.Find("HeadshotText");
			iTween.FadeTo(text, iTween.Hash("amount", 1, "time", 0.3f));
			iTween.FadeTo(text, iTween.Hash("amount", 0, "delay", 1.3f, "time", 0.3f));

			e.player.SetFireEnable(true);
			Destroy(gameObject);
		}
	}
}
