/*
 * Shows or hides a platform by toggling its BoxCollider and every SpriteRenderer on it and its
 * children. With isInverted set, each call starts the opposite coroutine instead; pushed is true
 * at that moment, so the inner call does the real work and clears the flag, making PowerOff show
 * the platform and PowerOn hide it.
 */
using UnityEngine;
using System.Collections;

public class HiddenPlatform : MonoBehaviour {

	public bool isInverted;
	private bool pushed; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator PowerOff()
	{

		if (pushed == false && isInverted == true) 
		{
			
			pushed = true;
			StartCoroutine(PowerOn());
			
		}
		else
		{

			GetComponent<BoxCollider>().enabled = false;
			// GetComponentsInChildren includes this object's own Transform, so its own renderer is
			// toggled too.
			Transform[] ts = GetComponentsInChildren<Transform>();
			foreach (Transform child in ts)
			{
				
				if(child.GetComponent<SpriteRenderer>())
				{
					
					child.GetComponent<SpriteRenderer>().enabled = false;
					
				}
				
			}
			
			pushed = false;

		}
		
		yield return null;
		
	}

	public IEnumerator PowerOn()
	{

		if (pushed == false && isInverted == true) 
		{
			
			pushed = true;
			StartCoroutine(PowerOff());
			
		}
		else
		{

			GetComponent<BoxCollider>().enabled = true;
			Transform[] ts = GetComponentsInChildren<Transform>();
			foreach (Transform child in ts)
			{
				
				if(child.GetComponent<SpriteRenderer>())
				{
					
					child.GetComponent<SpriteRenderer>().enabled = true;
					
				}
				
			}
			
			pushed = false;

		}

		yield return null;
		
	}

}
