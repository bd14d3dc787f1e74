/*
 * Keeps the first instance alive across scene loads; later instances destroy themselves on Start.
 */
using UnityEngine;

public class EventSystemSingleton : MonoBehaviour {
	private static EventSystemSingleton instance;

	void Start () {
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	void Update(){
	}
}
