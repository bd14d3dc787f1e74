using UnityEngine;

public class LavaController : MonoBehaviour {

	public float dropRate;

	public GameObject lava;

	// Use this for initialization
	void Start () {
	
		// First drop after 1 second, then one every dropRate seconds.
		InvokeRepeating("LavaDrop", 1, dropRate);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LavaDrop()
	{

		GameObject go = Instantiate(lava, this.transform.position, Quaternion.identity) as GameObject;

	}

}
