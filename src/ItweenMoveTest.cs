/*
 * Loops this object along the iTween path named "helipath" while facing a point 0.1 further along
 * it. Each unpaused frame adds 0.00002, so one lap takes 50000 frames.
 */
using UnityEngine;

public class ItweenMoveTest : MonoBehaviour {

	private float percentage = 0.0f;
	private Vector3[] path;

	public AudioClip sound_helicopterFallingDown;

	private bool isHeliCollided;
	// Use this for initialization
	void Start () 
	{
		path = iTweenPath.GetPath ("helipath");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!(GameConstants.isGamePaused || GameConstants.isGameOver))
		{
		      iTween.PutOnPath(this.gameObject, path, percentage);
		      percentage += 0.00002f;
		}      
		      transform.LookAt(iTween.PointOnPath(path, percentage + 0.1f));
		      if (percentage >= 1.0f){ percentage = 0.0f;}
	}
	void  OnCollisionEnter (Collision collision)
	{
		// Plays the attached AudioSource only on the first collision.
		if (!isHeliCollided)
		{
			audio.Play();
			isHeliCollided=true;
		}
	}
}
