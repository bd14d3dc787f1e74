using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Grows or shrinks a chain of platform pieces under one parent and keeps the parent's BoxCollider
/// and the trash BoxCollider2D sized to the whole chain.
/// </summary>
public class AddPlatform : MonoBehaviour,  IPointerClickHandler {




	Vector3 nextPlatformPosition;
	public GameObject lastPlatform ;
	public string thePlatform = "PlatformPiece";
	public GameObject forTrash;			//to keep trash in sync with new collider2d size

	GameObject firstPlatform;

	List<GameObject> allPlatforms = new List<GameObject> ();

	private float mainColliderSize;

	void Start () {
		firstPlatform = lastPlatform;

		// Each piece widens the parent collider by 80% of its width at Start; for example, a width
		// of 2.5 gives a step of 2.
		mainColliderSize = transform.parent.GetComponent<BoxCollider>().size.x * 0.8f;//force this in parent after user has placed it
		allPlatforms.Add(firstPlatform);

		MonoBehaviour.print("main coll is "+ mainColliderSize);
	}

	public void Init(){
		mainColliderSize = transform.parent.GetComponent<BoxCollider>().size.x * 0.8f;
	}

	void Update () {
	
	}

	public void OnPointerClick(PointerEventData eventData )
	{
		StartCoroutine(AddNextPlatform());
	}

	public void RemovePlatform () {
		// The first piece is the anchor and is never removed, so a chain of one piece is left as
		// it is.
		if(allPlatforms.Count > 1){ //make sure we don't take away the anchor  -- or make an anchor outside
			allPlatforms.Remove(lastPlatform); 
			Destroy(lastPlatform);

			int thisCount = allPlatforms.Count ;		//100 percent should have a platform

			// The new tail is the piece the next add attaches to.
			lastPlatform = allPlatforms[thisCount-1];


			GameObject thisParent = transform.parent.gameObject; 		//same layer as all the platform pieces, so use this to remove the main colider Vector3
			Vector3 privset = thisParent.GetComponent<BoxCollider>().center;
			Vector3 privsetSize =  thisParent.GetComponent<BoxCollider>().size;
			privsetSize.x =  thisParent.GetComponent<BoxCollider>().size.x - mainColliderSize;
			// This undoes the +1.12 shift in AddNextPlatform, so an add followed by a remove puts
			// the center back where it was.
			privset.x = thisParent.GetComponent<BoxCollider>().center.x - 1.12f;
			thisParent.GetComponent<BoxCollider>().center = privset;
			thisParent.GetComponent<BoxCollider>().size = privsetSize;
			
			Vector2 trashCenterPos = new Vector2 (privset.x, privset.y);
			Vector2 trashSizePos = new Vector2 (privsetSize.x, privsetSize.y);

			forTrash.GetComponent<BoxCollider2D>().size = trashSizePos;
			forTrash.GetComponent<BoxCollider2D>().offset = trashCenterPos;//fixed update is causing collider offwidth from new set size - sinking;
			
			// After every add or remove, specialValue equals the current piece count.
			thisParent.GetComponent<MyPrefab>().specialValue = allPlatforms.Count; //value needed for copy process

		}

	}

	public IEnumerator AddNextPlatform(){
		
		Vector3 lastPos = lastPlatform.transform.position;
		
		// The next piece sits 1.6 half-widths to the right of the last one, so the pieces overlap;
		// an extents.x of 1 puts it 1.6 further right.
		float xPos = lastPos.x + lastPlatform.GetComponent<SpriteRenderer>().bounds.extents.x*1.6f;  //platform become main anchor

		nextPlatformPosition = lastPlatform.transform.position;
		nextPlatformPosition.x = xPos;

		//sortinglayer
		int newLayer = lastPlatform.GetComponent<SpriteRenderer>().sortingOrder +1;
		GameObject newPlatform = Instantiate(Resources.Load("Prefabs/"+thePlatform),nextPlatformPosition, Quaternion.identity) as GameObject;
		newPlatform.transform.SetParent(transform.parent);
		newPlatform.transform.localScale =  new Vector3 (0.75f,0.75f,1);
		// Each new piece draws one sorting step above the piece before it.
		newPlatform.GetComponent<SpriteRenderer>().sortingOrder = newLayer;


		GameObject myParent = transform.parent.gameObject; 		//same layer as all the platform pieces, so use this to set the main colider Vector3
		Vector3 privset = myParent.GetComponent<BoxCollider>().center;
		Vector3 privsetSize = myParent.GetComponent<BoxCollider>().size;
		privsetSize.x = myParent.GetComponent<BoxCollider>().size.x + mainColliderSize;
		privset.x = myParent.GetComponent<BoxCollider>().center.x + 1.12f;			//1.12f is the actual x postion to have the center of main collider fit with attached platforms
		MonoBehaviour.print("colliderSize is "+privsetSize.x);
		myParent.GetComponent<BoxCollider>().center = privset;
		myParent.GetComponent<BoxCollider>().size = privsetSize;

		Vector2 trashCenterPos = new Vector2 (privset.x, privset.y);
		Vector2 trashSizePos = new Vector2 (privsetSize.x, privsetSize.y);
		forTrash.GetComponent<BoxCollider2D>().size = trashSizePos;
		forTrash.GetComponent<BoxCollider2D>().offset = trashCenterPos;//fixed update is causing collider offwidth from new set size - sinking;



		// The tail moves to the new piece only after the colliders are resized, and both adds and
		// removes use it.
		lastPlatform = newPlatform;
		allPlatforms.Add(lastPlatform);

		myParent.GetComponent<MyPrefab>().specialValue = allPlatforms.Count; //value needed for copy process


		// All the work is done before this yield, and the coroutine ends one frame later.
		yield return null;


	}



}
