/*
 * Acts as one slot that can hold a draggable object icon, and records which icon it holds and
 * which character it is linked to. An icon is dropped in on mouse release while an "ObjectIcon"
 * trigger overlaps the empty slot. The slot then reparents the dragged icon and stores its prefab
 * name and linked character name. `LateStart` rebuilds the icon from those stored names, for
 * example after a level is loaded. `RemoveIcon` and `OnDestroy` undo the link. When the slot's
 * parent name contains "IfTouching", the linked character's name is also written into the parent's
 * `CodeBlockDrag.ifTouch`.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ObjectHolder : MonoBehaviour
{
    /// <summary>
    /// True while an "ObjectIcon" trigger overlaps this slot. It is set on enter, cleared on exit,
    /// and cleared on a successful drop.
    /// </summary>
    public bool iconOver;
    /// <summary>
    /// Holds the prefab name without "(Clone)". An empty value marks the slot as free for a drop.
    /// </summary>
    public String iconName;
	GameObject myCurrentIcon = null;
	public String myCharacterLinkedToObject;

	GameObject sceneManager;

	/// <summary>
	/// Returns the slot's first child, or null when the slot has no children.
	/// </summary>
	public GameObject icon
	{
		get
		{
			if(gameObject.transform.childCount > 0)
			{
				return gameObject.transform.GetChild(0).gameObject;
			}
			return null;
		}
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag=="ObjectIcon")
        {
            iconOver = true;
            myCurrentIcon = other.gameObject;
        }
    }

	/// <summary>
	/// Clears the stored names only. The icon GameObject itself is not moved or destroyed here.
	/// </summary>
	public void RemoveIcon()
    {
        iconOver = false;
        iconName = string.Empty;
		myCharacterLinkedToObject = string.Empty;
		if(transform.parent.name.Contains("IfTouching"))
		{
			transform.parent.gameObject.GetComponent<CodeBlockDrag>().ifTouch = string.Empty;
		}
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag=="ObjectIcon")
        {
            iconOver = false;
        }
    }

	public void LateStart()
	{
		sceneManager = GameObject.Find("SceneManagment");
		// Slots under an "IfTouching" parent only recreate the icon. They do not link it to a
		// character.
		if(transform.parent.name.Contains("IfTouching"))
		{
			print("ICON LATE if touch");
			myCurrentIcon = Instantiate(Resources.Load("Prefabs/"+iconName), transform.position, Quaternion.identity) as GameObject;
            myCurrentIcon.transform.SetParent(transform);
			myCurrentIcon.transform.localScale = new Vector3(1,1,1);
		}
		else if(sceneManager.GetComponent<SceneManagement>().isUserMadeLevel)
		{
			//linking icon to objects
			if(iconName!=string.Empty)
			{				
				print("ICON LATE START USER");
				myCurrentIcon = Instantiate(Resources.Load("Prefabs/"+iconName), transform.position, Quaternion.identity) as GameObject;
				myCurrentIcon.transform.SetParent(transform);
				myCurrentIcon.transform.localScale = new Vector3(1,1,1);
				
				// The icon is linked by finding the character by name, adding the icon to its
				// `myObjectIcons`, and showing the sprite at its `currentSpriteIndex`.
				GameObject objectIconIsFor = GameObject.Find(myCharacterLinkedToObject);
				print("character link is " + myCharacterLinkedToObject);
				myCurrentIcon.GetComponent<IconDraggable>().myCharacterLink = objectIconIsFor;				
				myCurrentIcon.GetComponent<IconDraggable>().setIconParent = transform;
				myCurrentIcon.GetComponent<IconDraggable>().justInstantiated = false;
				objectIconIsFor.GetComponent<ProgrammableObject>().myObjectIcons.Add(myCurrentIcon);
				myCurrentIcon.GetComponent<Image>().sprite = objectIconIsFor.GetComponent<ProgrammableObject>().myCurrentSpriteForIcon[objectIconIsFor.GetComponent<ProgrammableObject>().currentSpriteIndex];
			}
		}
		else if(!gameObject.name.Equals("Slot (0)") && !gameObject.name.Equals("Slot (1)"))
		{
			//linking icon to objects
			if(iconName!=string.Empty)
			{				
				print("ICON LATE START");
				myCurrentIcon = Instantiate(Resources.Load("Prefabs/"+iconName), transform.position, Quaternion.identity) as GameObject;
				myCurrentIcon.transform.SetParent(transform);
				myCurrentIcon.transform.localScale = new Vector3(1,1,1);
				
				GameObject objectIconIsFor = GameObject.Find(myCharacterLinkedToObject);
				myCurrentIcon.GetComponent<IconDraggable>().myCharacterLink = objectIconIsFor;				
				myCurrentIcon.GetComponent<IconDraggable>().setIconParent = transform;
				myCurrentIcon.GetComponent<IconDraggable>().justInstantiated = false;
				objectIconIsFor.GetComponent<ProgrammableObject>().myObjectIcons.Add(myCurrentIcon);
				myCurrentIcon.GetComponent<Image>().sprite = objectIconIsFor.GetComponent<ProgrammableObject>().myCurrentSpriteForIcon[objectIconIsFor.GetComponent<ProgrammableObject>().currentSpriteIndex];
			}
		}
	}

    public void ResetColor()
	{
		// White at alpha 100 of 255, so roughly 40% opacity.
		GetComponent<Image>().color = new Color32(255, 255, 255, 100);	
	}

    void Start()
    {

    }

    void Update()
    {
        if(Input.GetMouseButtonUp(0))	
        {
            // A drop is accepted only when an icon is hovering and the slot is empty.
            if(iconOver && iconName==String.Empty)
            {
                print("In mouse up part");
                iconOver = false;
                if(IconDraggable.iconDragged)
                {
                    IconDraggable.iconDragged.transform.SetParent(transform);
                    IconDraggable.iconDragged.GetComponent<IconDraggable>().setIconParent = transform;
					IconDraggable.iconDragged.transform.localScale = new Vector3(1,1,1);
                    myCurrentIcon = IconDraggable.iconDragged.gameObject;
                    // Stores the prefab name by stripping the "(Clone)" suffix Unity adds to
                    // instances. `LateStart` later reloads it from "Prefabs/".
                    iconName = IconDraggable.iconDragged.name.Replace("(Clone)", string.Empty);
					myCharacterLinkedToObject = IconDraggable.iconDragged.GetComponent<IconDraggable>().myCharacterLink.name;
					if(transform.parent.name.Contains("IfTouching"))
					{
						transform.parent.gameObject.GetComponent<CodeBlockDrag>().ifTouch = IconDraggable.iconDragged.GetComponent<IconDraggable>().myCharacterLink.name;
					}
                }
            }
        }
    }

    void OnDestroy()
    {
        // Detaches the held icon from its linked object when the slot is destroyed.
        if(myCurrentIcon)
            myCurrentIcon.GetComponent<IconDraggable>().RemoveFromLinkedObject();
    }
}
