using UnityEngine;

/// <summary>
/// Homes on its target by turning toward it each frame and setting velocity along its facing.
/// </summary>
public class Missile : MonoBehaviour {

	private Camera cam;
	private bool isDestroyMe = false;
	public GameObject prefab_detonator;

	private GameObject targetEnemy;

	private float speed = 25.0f;

	AudioSource audio_fire;
	private AudioClip sound_headHit;		

	private FPS player;

	public GameObject smoke_trail;

	// Use this for initialization
	void Start () 
	{
		// Child index 1 must hold a Camera.
		cam = transform.GetChild(1).GetComponent<Camera>();

		sound_headHit = (AudioClip) Resources.Load("Sound/NearExplosionA", typeof(AudioClip));
		
		audio_fire = gameObject.AddComponent<AudioSource>();
		audio_fire.clip = sound_headHit;
		audio_fire.playOnAwake = false;
		audio_fire.Stop();
		audio_fire.loop = false;
		audio_fire.volume = 1.0f;
		audio_fire.rolloffMode = AudioRolloffMode.Linear;

		audio_fire.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (!isDestroyMe && targetEnemy)
		{
		      transform.LookAt(targetEnemy.transform);
		      if ((GameConstants.isGamePaused) || (GameConstants.isGameOver))
		      {
		              // Stops while paused or over, then continues at speed once play resumes.
		              rigidbody.velocity = transform.TransformDirection (new Vector3(0, 0, 0));
		      }
		      else
		      {
		              rigidbody.velocity = transform.TransformDirection (new Vector3(0, 0, speed));
		      }
		}
	}
	
	public  void setTargetObject( GameObject obj  )
	{
	    // The target is the parent of the object passed in, so obj must have a parent.
	    targetEnemy = obj.transform.parent.gameObject;
	    rigidbody.isKinematic = false;
		
		if (smoke_trail)
		{
			smoke_trail.SetActive(true);
		}
	}
	
	public void setPlayer(FPS p)
	{
		player = p;
	}
	
	void OnCollisionEnter( Collision collision )
	{
	    // isDestroyMe blocks repeat hits, because Destroy takes effect only after the current
	    // frame.
	    if (!isDestroyMe)
		{
		      // Only colliders tagged "PlayerCollider" trigger the hit.
		      if (collision.collider.tag == "PlayerCollider" )
		      {
				      
				  if (player)
				  {
					   player.shakeHelicopter();
				  }
				      
				      isDestroyMe = true;

				      AudioSource.PlayClipAtPoint(sound_headHit, transform.position);

				      rigidbody.isKinematic = true;
				
				if (targetEnemy)
				{
					// DontRequireReceiver avoids an error when the root has no HitMe method.
					targetEnemy.transform.root.SendMessage("HitMe" ,SendMessageOptions.DontRequireReceiver);
					GameObject detonator = (GameObject)Instantiate(prefab_detonator, transform.position, Quaternion.identity);
					// Zero power and radius leave the explosion visual only, with no physics push.
					detonator.GetComponent<DetonatorForce>().power = 0.0f;
					detonator.GetComponent<DetonatorForce>().radius = 0.0f;
				
				}
		 
				      MeshRenderer[] meshchildrens = transform.GetComponentsInChildren<MeshRenderer>();
				      for (int i=0; i<meshchildrens.Length;i++)
				      {
				            Destroy((meshchildrens[i]).gameObject);
				      }
		 
				      Destroy (transform.gameObject);
		      }
		}
	}
	
}
