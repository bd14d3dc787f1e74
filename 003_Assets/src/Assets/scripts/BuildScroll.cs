using UnityEngine;
using UnityEngine.UI;

public class BuildScroll : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each click shifts the horizontal scrollbar by a fifth of its range.
	/// </summary>
	public void ScrollRight(){
		GetComponent<ScrollRect>().horizontalScrollbar.value += 0.2f;
	}

	public void ScrollLeft(){
		GetComponent<ScrollRect>().horizontalScrollbar.value -= 0.2f;
	}
}
