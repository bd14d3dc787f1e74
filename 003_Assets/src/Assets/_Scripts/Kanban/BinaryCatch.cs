/*
 * Gives a falling object a random sprite from binary and a gravity scale, and sends it back to
 * startPos with a new sprite whenever it touches a Virus-tagged collider.
 */
using UnityEngine;

public class BinaryCatch : MonoBehaviour {

	public Vector3 startPos;
	public Sprite[] binary;
	public float gravityForce;

	// Use this for initialization
	void Start () {

		this.GetComponent<Rigidbody2D>().gravityScale = gravityForce;  

		// Random.Range with int bounds excludes the maximum, so indices 0 to 6 are picked and
		// binary needs at least seven sprites.
		this.GetComponent<SpriteRenderer>().sprite = binary[Random.Range(0, 7)];
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	void OnTriggerEnter2D(Collider2D other)
	{

		if(other.tag == "Virus")
		{

			this.transform.localPosition = startPos;

			this.GetComponent<SpriteRenderer>().sprite = binary[Random.Range(0, 7)];

			this.GetComponent<Rigidbody2D>().gravityScale = gravityForce;

		}

	}

}
