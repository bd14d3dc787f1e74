using UnityEngine;
using System.Collections.Generic;

// The program of a controller or repeat block: the actions of the blocks joined under it, in order.
public class CodeBlockCodeHolder : MonoBehaviour
{
	public List<ActionBlock> actions = new List<ActionBlock>();
}
