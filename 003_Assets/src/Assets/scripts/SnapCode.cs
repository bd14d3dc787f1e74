/*
 * Snaps code blocks together vertically. Every frame each block casts a short ray downward. An
 * Action-tagged block found there is moved directly below this one and made its child. If a
 * different block was already attached, that old chain is detached and pushed further down. When
 * this block sits under an ancestor tagged MainControl, that ancestor's CodeBlockDrag list gains
 * or loses every Action object involved, followed by a call to AddAllCodeBlocks or
 * RemoveCodeBlocks.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnapCode : MonoBehaviour
{
		public LayerMask mask;
		private RectTransform rt;
		/// <summary>
		/// The block currently snapped beneath this one, or null.
		/// </summary>
		public GameObject currentAttached;
		public GameObject MainControl;
		public GameObject myActionParent;
    // Use this for initialization
    void Start()
    {
    }

	/// <summary>
	/// Walks upward from the object's parent and returns the nearest ancestor with the tag; the
	/// object itself is never checked. For example, a block under a row under a root tagged
	/// MainControl returns that root, and null is returned when no ancestor matches.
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
			// Only a debug line; the hit test below uses a fixed world-down direction.
			Debug.DrawRay(lDown, fwd, Color.green);


	        // Reaches 0.25 units straight down from this block's position and tests only the
	        // layers in mask.
	        RaycastHit2D hit = Physics2D.Raycast(lDown, Vector2.down, 0.25f, mask);

			if(hit.collider!=null)
			{
				// While this block is tagged Dragging it captures nothing.
				if(hit.collider.tag=="Action" && this.gameObject.tag!="Dragging")
				{
											
					if (currentAttached == null)//no attached code block exists
					{
						// The hit block is placed one of its own heights below this block. For
						// example, this block at y 2.0 and a block 0.5 high give y 1.5.
						float height = hit.collider.gameObject.GetComponent<Renderer>().bounds.size.y;

						Vector3 newPos = new Vector3(this.gameObject.transform.position.x,
						                             this.gameObject.transform.position.y -height,
						                              this.gameObject.transform.position.z);//calculates height from bottom of block

						hit.collider.gameObject.transform.position = newPos;
						hit.collider.gameObject.transform.SetParent(this.gameObject.transform);	
						currentAttached = hit.collider.gameObject;
						// Only blocks inside a MainControl hierarchy report to CodeBlockDrag;
						// elsewhere the snap still happens, but no list is updated.
						GameObject s = FindParentWithTag(this.gameObject, "MainControl");

						if(s!=null)
						{
							Transform[] allChildren = currentAttached.GetComponentsInChildren<Transform>();
							// GetComponentsInChildren includes the attached block itself, so that
							// block and every Action object under it are added.
							foreach (Transform child in allChildren) {
								if(child.gameObject.tag =="Action")
								{
									s.GetComponent<CodeBlockDrag>().myActionChildren.Add(child.gameObject);
								}
							}
							s.GetComponent<CodeBlockDrag>().AddAllCodeBlocks();
						}
						
						
						Debug.Log("attach new code block now 1");
						
						
					}
					else if(currentAttached != hit.collider.gameObject)//a piece that is not the attached one is attached
					{
						// A different block now lies below this one: the old chain's Action
						// objects are unregistered first, and then the old chain is detached.
						Transform[] allChildren = currentAttached.transform.GetComponentsInChildren<Transform>();

						GameObject s = FindParentWithTag(this.gameObject, "MainControl");
						
						if(s!=null)
						{
							foreach (Transform child in allChildren) {
								if(child.gameObject.tag =="Action")
								{
									s.GetComponent<CodeBlockDrag>().myActionChildren.Remove(child.gameObject);
								}
							}
							s.GetComponent<CodeBlockDrag>().RemoveCodeBlocks();
						}
						
						currentAttached.transform.SetParent(null);


						float height = hit.collider.gameObject.GetComponent<Renderer>().bounds.size.y;
						Transform[] allC = hit.collider.gameObject.transform.GetComponentsInChildren<Transform>();
						Debug.Log("blocks in new attach " + allC.Length);
						// The old chain drops by the height times the number of transforms in the
						// new block's hierarchy. For example, height 0.5 and a new block with one
						// child (count 2) move it down 1.0.
						Vector3 newPos = new Vector3(currentAttached.transform.position.x,
						                             currentAttached.transform.position.y -height*allC.Length,
						                             currentAttached.transform.position.z);
						currentAttached.transform.position = newPos;
						
						Vector3 newPos2 = new Vector3(this.gameObject.transform.position.x,
						                             this.gameObject.transform.position.y -height,
						                             this.gameObject.transform.position.z);//calculates height from bottom of block
						hit.collider.gameObject.transform.position = newPos2;	
						hit.collider.gameObject.transform.SetParent(this.gameObject.transform);	
						currentAttached = hit.collider.gameObject;
						GameObject sa = FindParentWithTag(this.gameObject, "MainControl");
						if(sa!=null)
						{
							Transform[] allChildren2 = currentAttached.GetComponentsInChildren<Transform>();
							foreach (Transform child2 in allChildren2) {
								if(child2.gameObject.tag =="Action")
								{
									sa.GetComponent<CodeBlockDrag>().myActionChildren.Add(child2.gameObject);
								}
							}
							sa.GetComponent<CodeBlockDrag>().AddAllCodeBlocks();
						}
						Debug.Log("attach new code block now 2");
						
					}
						
				}
			}
			else
			{
				// Only the reference is cleared; the block stays parented and its entries stay in
				// the list.
				currentAttached = null;
			}
					
	

    }




}
