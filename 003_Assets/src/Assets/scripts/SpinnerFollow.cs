using UnityEngine;

public class SpinnerFollow : MonoBehaviour 
{
	public bool isActive=false;
	// Update is called once per frame
	void Update () 
	{
		if(isActive==true)
		{
			// Input.mousePosition is in screen pixels, so this puts the object 15 px right of and
			// 10 px above the cursor only in screen-space UI.
			this.transform.position = Input.mousePosition;
			this.transform.position += new Vector3 (15F,10F);
		}
	}
}
