using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuCanvasTrigger : MonoBehaviour {

	public GameObject gManager;

	/// <summary>
	/// gManager must be assigned in the inspector, because Awake runs before any lookup could fill
	/// it.
	/// </summary>
	void Awake () {
	
		// The scene running this is recorded as the one to remove later.
		gManager.GetComponent<GameManager>().levelToRemove = SceneManager.GetActiveScene().name;
		// When the scene to start is the main menu itself, this canvas hides itself.
		if(gManager.GetComponent<GameManager>().sceneToStart == "MainMenu"){
			gameObject.SetActive(false);
		} 
	}
	
	// Use this for initialization
	void Start () {
	
		
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
