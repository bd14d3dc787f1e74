/*
 * A three-dropdown keypad that either checks a guess against a linked ProgrammableObject's
 * hackCode or sets a new code on it. The dropdown values are joined as digits into one string, so
 * values 1, 0 and 5 give "105". A match plays the correct clip, waits for it to finish, switches
 * the linked object, clears its needsHack flag and hides the panel's parent. SetCode writes the
 * same kind of string, and the three numbers, to the object's rock before closing the same way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HackPanel : MonoBehaviour {
    public string myCode;
    public string myTry;
    public Dropdown number1;
    public Dropdown number2;
    public Dropdown number3;
    public AudioClip open;
    public AudioClip correct;
    public AudioClip wrong;
    public GameObject inTutorial;
    public GameObject linkedObject;
    public GameObject enterButton;
    public GameObject setCodeButton;


    void Start () {
    }
    private IEnumerator ToClose(){

		GetComponent<AudioSource>().clip = correct;
		GetComponent<AudioSource>().Play();
        // Waiting for the clip's length lets the correct sound finish before the panel's parent is
        // hidden.
        float audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength);
		linkedObject.GetComponent<ProgrammableObject> ().CharacterSwitch ();
		linkedObject.GetComponent<ProgrammableObject> ().needsHack = false;

        transform.parent.gameObject.SetActive(false);
		// inTutorial is left empty outside the tutorial; when it is set, its BotHacking is told
		// the hack succeeded.
		if (inTutorial) {
			inTutorial.GetComponent<BotHacking> ().response = true;
		}

    }

	public void Exit (){
		transform.parent.gameObject.SetActive (false);
	}

	public void SetCodeReadOut(int a,int b, int c){
		// Values are dropdown option indices, so a, b and c are meant to match options that exist
		// in each dropdown.
		number1.GetComponent<Dropdown> ().value = a;
		number2.GetComponent<Dropdown> ().value = b;
		number3.GetComponent<Dropdown> ().value = c;

	}

	private IEnumerator ToCloseAfterSet(){
		GetComponent<AudioSource> ().clip = correct;
		GetComponent<AudioSource> ().Play ();
		float audioLength = GetComponent<AudioSource> ().clip.length;
		yield return new WaitForSeconds (audioLength);
		transform.parent.gameObject.SetActive (false);
	}
	public void SetCode(){
		int myInt1 = number1.GetComponent<Dropdown> ().value;
		int myInt2 = number2.GetComponent<Dropdown> ().value;
		int myInt3 = number3.GetComponent<Dropdown> ().value;
		// Stored in the same joined-digit form that CheckCode compares against.
		linkedObject.GetComponent<ProgrammableObject> ().hackCode = myInt1.ToString () + myInt2.ToString () + myInt3.ToString ();
		//set code on the rock for the new code.
		linkedObject.GetComponent<ProgrammableObject> ().myRock.GetComponent<CodeRock> ().SetCode (myInt1,myInt2,myInt3);
		StartCoroutine (ToCloseAfterSet ());

	}
    public void CheckCode() {
		myCode = linkedObject.GetComponent<ProgrammableObject> ().hackCode;
        int myInt1 = number1.GetComponent<Dropdown>().value;
        int myInt2 = number2.GetComponent<Dropdown>().value;
        int myInt3 = number3.GetComponent<Dropdown>().value;
        myTry = myInt1.ToString() + myInt2.ToString() + myInt3.ToString();

		// A plain string comparison, so all three dropdowns must match the stored digits in order.
		// A wrong guess only plays the wrong clip and leaves the panel open.
		if (myTry == myCode) {
			print ("Correct");
			StartCoroutine(ToClose());
		}
		else
		{
			GetComponent<AudioSource> ().clip = wrong;
			GetComponent<AudioSource>().Play();
			print ("Wrong");
		}
    }


	public void DisableZoom()
	{
		// Stops camera zoom while the panel is in use.
		GameObject.Find ("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D> ().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom> ().AllowZoom = false;
	}

	//used for set code toggle when closing panel to reallow zoom
	public void EnableZoom()
	{
		GameObject.Find ("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D> ().GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom> ().AllowZoom = true;
	}

}
