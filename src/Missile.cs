/*
 * Steers a physics-driven missile toward a target and explodes it when it hits the player's
 * collider. setTargetObject picks the target and turns physics on. Each Update then aims at the
 * target and sets forward velocity to speed, or to zero while the game is paused or over. On a
 * PlayerCollider hit, it shakes the player set by setPlayer, sends HitMe to the target's root,
 * spawns a detonator, and destroys itself.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

	private Camera cam;
	private bool isDestroyMe = false;
	public GameObject prefab_detonator;

	private GameObject targetObject;

	private float speed = 25.0f;

	AudioSource audio_explosion;
	private AudioClip sound_explosion;		

	private FPS player;

	public GameObject smoke_trail;

	// Use this for initialization
	void Start () 
	{
		cam = transform.GetChild(1).GetComponent<Camera>();

		sound_explosion = (AudioClip) Resources.Load("Sound/NearExplosionA", typeof(AudioClip));
		
		audio_explosion = gameObject.AddComponent<AudioSource>();
		audio_explosion.clip = sound_explosion;
		audio_explosion.playOnAwake = false;
		audio_explosion.Stop();
		audio_explosion.loop = false;
		audio_explosion.volume = 1.0f;
		audio_explosion.rolloffMode = AudioRolloffMode.Linear;

		audio_explosion.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (!isDestroyMe && targetObject)
		{
		      transform.LookAt(targetObject.transform);
		      if ((GameConstants.isGamePaused) || (GameConstants.isGameOver))
		      {
		              // Zero transformed is still zero, so the missile holds its place.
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
	    // The target is obj's parent, not obj itself, so obj must have a parent.
	    targetObject = obj.transform.parent.gameObject;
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
	    if (!isDestroyMe)
		{
		      if (collision.collider.tag == "PlayerCollider" )
		      {
				      
				  if (player)
				  {
					   player.shakeHelicopter();
				  }
				      
				      // Destroy only takes effect at the end of the frame, so more collisions can
				      // arrive before then; this flag stops them from being handled twice.
				      isDestroyMe = true;

				      // PlayClipAtPoint makes its own temporary source, so the sound outlives this
				      // object.
				      AudioSource.PlayClipAtPoint(sound_explosion, transform.position);

				      rigidbody.isKinematic = true;
				
				if (targetObject)
				{
					targetObject.transform.root.SendMessage("HitMe" ,SendMessageOptions.DontRequireReceiver);
					GameObject detonator = (GameObject)Instantiate(prefab_detonator, transform.position, Quaternion.identity);
					// The spawned detonator gets a force power and radius of 0.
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
