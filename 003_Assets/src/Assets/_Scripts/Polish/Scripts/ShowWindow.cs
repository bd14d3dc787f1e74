/*
 * Activates the assigned windowToShow when ShowAWindow is called; it never hides it.
 */
using UnityEngine;

public class ShowWindow : MonoBehaviour {

	public GameObject windowToShow;

	public void ShowAWindow(){

		windowToShow.SetActive(true);

	}

}
