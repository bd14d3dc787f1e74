using UnityEngine;

public class LavaDrop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The drop destroys itself on any trigger contact; only a Player is also respawned.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{

		if(other.gameObject.tag == "Player")
		{

			GameObject.Find("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>().Shake ();

			other.gameObject.GetComponent<ProgrammableObject>().RespawnMe();

			Destroy(this.gameObject);

		}
		else
		{

			Destroy(this.gameObject);

		}

	}

}
