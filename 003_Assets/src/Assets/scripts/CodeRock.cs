/*
 * Shows a three-digit code on a rock using sprites from numberImages, one sprite per digit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodeRock : MonoBehaviour {
	// Sprites of different numbers for the rock
	public GameObject number1;
	public GameObject number2;
	public GameObject number3;
	public Sprite[] numberImages;

	public string myCode;

	void Start () {
		//current saved code is a string inside myCode
		SetCodeFromString ();
	}

	public void SetCodeFromString () {
		// myCode needs at least three digit characters, and each digit indexes numberImages. For
		// example, "407" gives number1 4, number2 0 and number3 7.
		int num3 = int.Parse (myCode.Substring (2, 1));
		int num2 = int.Parse (myCode.Substring (1, 1));
		int num1 = int.Parse (myCode.Substring (0, 1));
		SetCode (num1, num2, num3);
	}

	public void SetCode(int num1, int num2, int num3){
		number1.GetComponent<SpriteRenderer> ().sprite = numberImages [num1];
		number2.GetComponent<SpriteRenderer> ().sprite = numberImages [num2];
		number3.GetComponent<SpriteRenderer> ().sprite = numberImages [num3];
	}
}
