/*
 * Packs the icons in `slotList` toward the front, so no empty slot comes before a filled one. Each
 * moved icon's `ObjectHolder` state is carried from the old slot to the new one.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ObjectPanelScript : MonoBehaviour
{
	public List<GameObject> slotList = new List<GameObject>();

    void Start()
    {

    }

    void Update()
    {
        
    }

	/// <summary>
	/// All moves happen before the single yield, so the full compaction is done in the frame the
	/// coroutine starts. For example, [A, empty, empty, B] becomes [A, B, empty, empty]. At i=1 the
	/// scan reaches j=3 and moves B. At i=2 slot 3 is already empty, because `SetParent` takes
	/// effect at once.
	/// </summary>
	public IEnumerator UpdateIconsList()
	{	
		for(int i=0; i < slotList.Count; i++)
		{
			if(slotList[i].transform.childCount == 0)
				{
					int j = i + 1;
					while(j < slotList.Count - 1 && slotList[j].transform.childCount == 0) j++;
					if(j<slotList.Count)
					{	
						if(slotList[j].transform.childCount > 0)
						{
							GameObject tempSlot = slotList[j];
							Transform icon = tempSlot.transform.GetChild(0);
							icon.SetParent(slotList[i].transform);
							slotList[i].GetComponent<ObjectHolder>().iconOver = true;
							// The new slot's name is taken from the linked character's
							// `iconPrefab`, not from the icon instance.
							slotList[i].GetComponent<ObjectHolder>().iconName = icon.GetComponent<IconDraggable>().myCharacterLink.GetComponent<ProgrammableObject>().iconPrefab.name;
							slotList[i].GetComponent<ObjectHolder>().myCharacterLinkedToObject = icon.GetComponent<IconDraggable>().myCharacterLink.name;
							slotList[j].GetComponent<ObjectHolder>().iconOver = false;
							slotList[j].GetComponent<ObjectHolder>().iconName = string.Empty;
							slotList[j].GetComponent<ObjectHolder>().myCharacterLinkedToObject = string.Empty;
						}
					}
				}
		}
		yield return null;
	}
}
