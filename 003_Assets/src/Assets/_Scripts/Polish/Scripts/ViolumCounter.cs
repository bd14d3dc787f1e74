/*
 * Shows GameManager's violumPurse in this Text when it starts and each time UpdateCount is called;
 * it does not refresh by itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViolumCounter : MonoBehaviour {

	private GameObject gManager;

	// Use this for initialization
	void Start () {

		gManager = GameObject.Find("GameManager");

		this.GetComponent<Text>().text= gManager.GetComponent<GameManager>().violumPurse.ToString();
	
	}

	public void UpdateCount(){

		this.GetComponent<Text>().text= gManager.GetComponent<GameManager>().violumPurse.ToString();

	}

}
