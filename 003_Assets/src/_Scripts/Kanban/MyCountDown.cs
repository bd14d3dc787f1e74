/*
 * After StartCountDown, waits five seconds, then returns myObject to its original layer,
 * re-enables its BoxCollider2D if one exists, resets it to opaque white and finally deactivates
 * this countdown object.
 */
using UnityEngine;
using System.Collections;

public class MyCountDown : MonoBehaviour {

	public GameObject myObject;

	// Use this for initialization
	void Start () {
	}

	public void StartCountDown()
	{

		// The coroutine runs on this object, so deactivating it before the five seconds pass stops
		// the restore.
		StartCoroutine(CountOver()); 

	}

	public IEnumerator CountOver()
	{

		yield return new WaitForSeconds (5f);

		myObject.layer = LayerMask.NameToLayer(myObject.GetComponent<ProgrammableObject>().originalLayer);

		if(myObject.GetComponentInChildren<BoxCollider2D>())
		{
			myObject.GetComponentInChildren<BoxCollider2D>().enabled = true;
		}

		myObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

		print ("after return in countdown");

		this.gameObject.SetActive(false);

	}

	// Update is called once per frame
	void Update () {
	
	}
}
