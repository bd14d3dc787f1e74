using UnityEngine;


public class CharacterIconGenerate : MonoBehaviour {
	GameObject objectsPanel;
	GameObject emptySlot;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Puts a fixed icon for the character into a free ObjectsPanel slot and links the icon, the
	/// slot and the character together.
	/// </summary>
	public void FillSlots(GameObject character){
		objectsPanel = GameObject.Find ("ObjectsPanel");
		string myIconName = character.GetComponent<ProgrammableObject> ().iconPrefab.name;

		foreach (Transform slot in objectsPanel.transform) {
			if (slot.transform.childCount == 0) {
				// Keeps the first empty slot found. emptySlot is only assigned while it is still
				// null, so it carries over to later calls.
				if(emptySlot == null){
				emptySlot = slot.gameObject;	
				}
			}
		}
		//instantiate the prefab at that slot's location
		GameObject myIcon = Instantiate (Resources.Load ("Prefabs/" + myIconName), emptySlot.transform.position, Quaternion.identity) as GameObject;
		//make slot it's parent
		myIcon.transform.SetParent (emptySlot.transform);
		//add this icon to player's list of icons
		character.GetComponent<ProgrammableObject>().myObjectIcons.Add(myIcon);
		myIcon.GetComponent<IconDraggable> ().setIconParent = emptySlot.transform;
		//fix scale int test mode
		myIcon.transform.localScale = new Vector3(1,1,1);
		myIcon.GetComponent<IconDraggable> ().myCharacterLink = character;
		myIcon.GetComponent<IconDraggable>().isFixedIcon = true;
		emptySlot.GetComponent<ObjectHolder> ().iconOver = true;
		emptySlot.GetComponent<ObjectHolder> ().iconName = myIconName;
		emptySlot.GetComponent<ObjectHolder> ().myCharacterLinkedToObject = this.gameObject.name;

	}
}
