using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// Empty component; attaching it adds no behaviour of its own.
/// </summary>
public class LoadLevelOnTouch : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
    }

}
