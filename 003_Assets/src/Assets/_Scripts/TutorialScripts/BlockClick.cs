using UnityEngine;
using UnityEngine.UI;

// "BlockMouse": a screen-wide image over the game that takes the child's clicks while a tutorial talks.
// It stays active, since the tutorials find it by name; only its image is switched.
public class BlockClick : MonoBehaviour {

	public void setActive () {
		GetComponent<Image> ().enabled = true;
	}

	public void notActive () {
		GetComponent<Image> ().enabled = false;
	}
}
