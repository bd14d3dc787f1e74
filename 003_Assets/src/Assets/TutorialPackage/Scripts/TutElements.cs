using UnityEngine;
using System.Collections.Generic;
using TUIOsharp;
using TUIOsharp.DataProcessors;

/// <summary>
/// Serializable so these fields can be edited in the Inspector wherever this type is used.
/// </summary>
[System.Serializable]
public class TutElements
{
	public GameObject block; //this is the block we will place
	public GameObject dropDown; //this is the drop down block if we have to use one
	public GameObject snapPos; //this is the position we will snap the block to
	public GameObject sign; //this is any sign we may have to change
	public GameObject iconPos;
	public GameObject myTab; //this is the tab on the code panel that we need to drag from

	public bool changeSignOption; //we won't always change the sign - it depends on the block
	public bool DropDownOption; //we won't always have a drop down block - it depends on the block

	public string DropDownValue; //the dropdown value that we need to set
	public string SignValue; //the string we need to find on the sign when finished

	public string responseMessage; //the message that pops up when we get the answer right
	public string blockType; //this is the type of block we are trying to place

	public Sprite popOut;

	public List<string> messageText = new List <string>(); //text we need to read out

	/// <summary>
	/// Matched by index with messageText, so both lists need the same length and order.
	/// </summary>
	public List<AudioClip> voiceMessage = new List<AudioClip>(); //the texts to speech clips, 1 for each message
}
