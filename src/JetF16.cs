using UnityEngine;

public class JetF16 : MonoBehaviour {
	private int damage =0;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Returns true only on the third hit. Later hits return false again.
	/// </summary>
	public  bool DoDamage() 
	{
		damage++;
		
		if (damage == 3)
		{
			return true;
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
