/*
 * On each left click it casts a zero-length 2D ray at the cursor; a hit on an object tagged
 * HitCatch toggles the text field of the ForText child under the ActionSelected object.
 */
using UnityEngine;

public class MainCamCode : MonoBehaviour {
	
	public GameObject theText;
	public bool inputActive;
	public GameObject input;
	public bool canCheckClick = true;
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			if (hit.collider != null)
			{
				if(hit.collider.gameObject.transform.tag == "HitCatch"){
					print ("Blank Screen");

					GameObject theObjectNow = GameObject.FindGameObjectWithTag("ActionSelected");
					theObjectNow.transform.FindChild("ForText").gameObject.GetComponent<TextTap>().ToggleFieldShow();
				}
			}
		}
		
	}
}
