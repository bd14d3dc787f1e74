/*
 * Root version of the snapping block. It uses the same downward ray and snap-under logic as
 * SnapCode, but it is its own MainControl and updates its own CodeBlockDrag directly. When a new
 * block replaces the attached one, the old chain is unregistered, detached and moved below the new
 * block's last Action object, with its colliders off during the move and switched back on
 * afterwards. The new block's Action objects are then registered. When the ray finds nothing, both
 * the attachment reference and the whole action list are cleared.
 */
using UnityEngine;
using System.Collections.Generic;
public class SnapCodeMain : MonoBehaviour
{
		public LayerMask mask;
		private RectTransform rt;
		public GameObject currentAttached;
		public GameObject MainControl;
    // Use this for initialization
    void Start()
    {
		// MainControl is set at start to this object itself.
		MainControl = this.gameObject;
    }

	/// <summary>
	/// The same ancestor search as in SnapCode; this class never calls it.
	/// </summary>
	public static GameObject FindParentWithTag(GameObject childObject, string tag)
	{
		Transform t = childObject.transform;
		
		while (t.parent != null)
		{
			if (t.parent.tag == tag)
			{
				return t.parent.gameObject;
			}
			t = t.parent.transform; 
		}
		return null; // Could not find a parent with given tag.
	}
    // Update is called once per frame
    void Update()
    {

			Vector3 lDown = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			Vector3 fwd = transform.TransformDirection(Vector2.down )* 0.25f;
			Debug.DrawRay(lDown, fwd, Color.green);
			RaycastHit2D hit = Physics2D.Raycast(lDown, Vector2.down, 0.25f, mask);

			if(hit.collider!=null)
			{
							if(hit.collider.tag=="Action" && this.gameObject.tag!="Dragging")
							{
												
								if (currentAttached == null)//no attached code block exists
								{
										// The hit block snaps one of its own heights below this
										// root block.
										float height = hit.collider.gameObject.GetComponent<Renderer>().bounds.size.y;

										Vector3 newPos = new Vector3(this.gameObject.transform.position.x,
						                                             this.gameObject.transform.position.y -height,
						                                              this.gameObject.transform.position.z);//calculates height from bottom of block
						
										hit.collider.gameObject.transform.position = newPos;
										hit.collider.gameObject.transform.SetParent(this.gameObject.transform);	
										currentAttached = hit.collider.gameObject;
										// Registers the attached block and every Action-tagged
										// object under it, then calls AddAllCodeBlocks.
										Transform[] allChildren = currentAttached.GetComponentsInChildren<Transform>();
										foreach (Transform child in allChildren) {
											if(child.gameObject.tag =="Action")
											{
												
												Debug.Log("added child");
												GetComponent<CodeBlockDrag>().myActionChildren.Add(child.gameObject);
											}
										}
										GetComponent<CodeBlockDrag>().AddAllCodeBlocks();
										
										
										Debug.Log("MAIN attach new code block now 1");
										
										
								}
								else if(currentAttached != hit.collider.gameObject)//a piece that is not the attached one is attached
								{
									Transform[] allChildren = currentAttached.transform.GetComponentsInChildren<Transform>();
									foreach (Transform child in allChildren) {
										if(child.gameObject.tag =="Action")
										{
											GetComponent<CodeBlockDrag>().myActionChildren.Remove(child.gameObject);
											// The old chain's Action colliders are switched off
											// here and switched back on once the chain has been
											// moved.
											child.gameObject.GetComponent<BoxCollider2D>().enabled=false;
										}
									}

									// RemoveCodeBlocks runs after the old chain's objects have
									// left the list.
									GetComponent<CodeBlockDrag>().RemoveCodeBlocks();

									currentAttached.transform.SetParent(null);					
									
									float height = hit.collider.gameObject.GetComponent<Renderer>().bounds.size.y;
									Transform[] allC = hit.collider.gameObject.transform.GetComponentsInChildren<Transform>();
									Debug.Log("blocks in new attach " + allC.Length);


									List<GameObject> allac = new List<GameObject>();
									foreach (Transform child in allC) {
										if(child.gameObject.tag =="Action")
										{
											allac.Add(child.gameObject);
										}
									}
									// allac is never empty, because the hit block is tagged Action
									// and GetComponentsInChildren includes it; last is therefore
									// at least 0.
									int last = allac.Count-1;
									// The last Action object in depth-first order, read before the
									// new block is moved under this one.
									Vector3 pp = allac[last].transform.position;
									Debug.Log("final block pos " + pp.y);

									// The old chain goes one block height below that position. For
									// example, a last block at y -1.0 with height 0.5 puts the
									// chain at y -1.5.
									Vector3 newPos = new Vector3(pp.x,
									                             pp.y -height,
									                              currentAttached.transform.position.z);

									currentAttached.transform.position = newPos;
									
									Vector3 newPos2 = new Vector3(this.gameObject.transform.position.x,
									                              this.gameObject.transform.position.y -height,
									                              this.gameObject.transform.position.z);//calculates height from bottom of block
									hit.collider.gameObject.transform.position = newPos2;	
									hit.collider.gameObject.transform.SetParent(this.gameObject.transform);	
									currentAttached = hit.collider.gameObject;
										
										
										Debug.Log("MAIN attach new code block now 2");

										// Removes the old chain's objects again, which are already
										// absent so nothing changes, and re-enables their
										// colliders; the old chain stays detached and
										// unregistered.
										foreach (Transform child in allChildren) {
											if(child.gameObject.tag =="Action")
											{
												GetComponent<CodeBlockDrag>().myActionChildren.Remove(child.gameObject);
												child.gameObject.GetComponent<BoxCollider2D>().enabled=true;
											}
										}
										
										// Registers the new block's hierarchy, then calls
										// AddAllCodeBlocks.
										Transform[] allChildren2 = currentAttached.GetComponentsInChildren<Transform>();
										foreach (Transform child2 in allChildren2) {
											if(child2.gameObject.tag =="Action")
											{
												Debug.Log("added child");
												GetComponent<CodeBlockDrag>().myActionChildren.Add(child2.gameObject);
											}
										}
										GetComponent<CodeBlockDrag>().AddAllCodeBlocks();
									
								}
							
							}
			}
			else
			{
				currentAttached = null;
				// The whole action list is emptied here without a call to RemoveCodeBlocks.
				this.GetComponent<CodeBlockDrag>().myActionChildren.Clear();
			}
					
	
			
    }
}
