/*
 * Lets other code change how this object looks and whether it is solid. Reveal and Fade tint the
 * sprite white with alpha 1 or 0.5, and Solid and NonSolid switch its 3D BoxCollider on or off.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
public class SwitchOperated : MonoBehaviour 
{
	public bool objectState;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void Reveal()
	{
		GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
	}

	public void Fade()
	{
		GetComponent<SpriteRenderer>().color = new Color (1f,1f,1f,0.5f);
	}

	public void Solid()
	{
		GetComponent<BoxCollider> ().enabled = true;
	}

	public void NonSolid()
	{
		GetComponent<BoxCollider> ().enabled = false;
	}

	
}
