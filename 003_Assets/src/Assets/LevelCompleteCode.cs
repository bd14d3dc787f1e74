/*
 * Enables one icon for each collectible listed in the scene's ViolumSave. After a one-second
 * pause, it turns the first violumCollected icons to the coloured sprite, one per second, playing
 * a sound for each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelCompleteCode : MonoBehaviour {

	private GameObject sceneManager;

	public Sprite violumColor;

	private int violumCollected;
	private int totalViolum;

	public List<GameObject> violumIcons = new List<GameObject>();
	List<GameObject> violumToShow = new List<GameObject>();

	// Use this for initialization
	void Start () {
		sceneManager = GameObject.Find("SceneManagment");
		totalViolum = sceneManager.GetComponent<SceneManagement>().collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Count;

		// violumIcons must hold at least as many entries as collectViolum.
		for (int i = 0; i < totalViolum; i++) {
			violumIcons[i].SetActive(true);
		}
		ShowViolum();
	}
	
	public void ShowViolum () {
		violumCollected = sceneManager.GetComponent<SceneManagement>().violumCollected;

		StartCoroutine(TriggerViolumShow());

	}
	 IEnumerator TriggerViolumShow(){
		yield return new WaitForSeconds(1f);
		// Example: with 3 collected, icons 0 to 2 change at about 1, 2 and 3 seconds after
		// ShowViolum.
		for (int i = 0; i < violumCollected; i++) {
			violumIcons[i].GetComponent<UnityEngine.UI.Image>().sprite = violumColor;
			GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(1f);
		}
		yield return null;
	 }


}
