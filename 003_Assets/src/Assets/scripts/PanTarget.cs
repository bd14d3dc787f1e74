using UnityEngine;

public class PanTarget : MonoBehaviour
{
	private static PanTarget instance;
	// Use this for initialization
	void Start ()
	{
		// Keeps one instance across scene loads; later copies destroy themselves.
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
