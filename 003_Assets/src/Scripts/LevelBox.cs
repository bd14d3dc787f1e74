/*
 * Per-box data: a level number, an ID and the UI objects that show the thumbnail, the names and
 * the status.
 */
using UnityEngine;

public class LevelBox : MonoBehaviour {

    public int levelNumber;
    public int ID;
    public GameObject thumbnail;
    public GameObject levelName;
    public GameObject userName;
    public GameObject complete;
    public GameObject locked;

}
