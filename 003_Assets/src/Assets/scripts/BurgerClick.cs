/*
 * Opens the editor menu's GameMenuPanel when the editor menu is active, otherwise the test menu's.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BurgerClick : MonoBehaviour {

	public GameObject editorMenu;
	public GameObject testMenu;
	// Use this for initialization
	void Start () {
	
	}
	
	public void BurgerClicked(){
		if (editorMenu.activeSelf) {
			editorMenu.GetComponent<GameMenuPanel>().DisplayMenu();

		} else {
			testMenu.GetComponent<GameMenuPanel>().DisplayMenu();
		}
	}
}
