using UnityEngine;


/// <summary>
/// Plain property holder for one block's state, including a Vector3 position.
/// </summary>
public class SaveBlockClass {
	//script for things that need all block states saved. Slot remnant
	public string blockName{get;set;}
	public string blockType{get;set;}
	public string dropdownValue{get;set;}
	public Vector3 blockPosition{get;set;}
	public string value1{get;set;}
	public string value2{get;set;}
	}
