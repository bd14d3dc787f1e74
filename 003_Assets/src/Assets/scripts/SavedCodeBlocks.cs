/*
 * Holds a serialised list of saved block entries on a component.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavedCodeBlocks : MonoBehaviour {

	public List<SaveBlockClass> savedBlocksSet=new List<SaveBlockClass>();
	
}
