using UnityEngine;

// One step of a program: the coroutine of CodeBlockDrag/CodeBlockRepeat to run (action) and its values.
[System.Serializable]
public class ActionBlock
{
	public string action;
	public float value;
	public string aString;
	public GameObject thisBlock;
}
