/*
 * Handles a code icon that can be tapped, long-pressed or dragged between slots in a UI code area.
 * A tap with no drag calls CharacterSwitch on the linked object if it is active, or plays a "has
 * left" sound if it is not. Holding past durationThreshold spawns a copy from iconPrefab in this
 * icon's slot, enlarges this icon and moves it to the code area, and releasing then drops the
 * copy. Half a second after any drop, CheckIfShouldDestroy looks at the new parent and either
 * destroys the icon or registers it with the active object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class IconDraggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler {
	/// <summary>
	/// Static, so it holds the last icon that started a drag across all instances.
	/// </summary>
	public static GameObject  iconDragged;
	public Transform setIconParent;

	public GameObject myCharacterLink;

	private GameObject myCurrentObject;

	private Vector3 	startPosition;
	private Transform 	startParent;
	private Transform 	blockHolderParent;

	public GameObject iconPrefab;
	private GameObject sceneMgr;
	private GameObject mainCodeArea;

	public bool justInstantiated;
	public bool isFixedIcon;
	public bool dragged;

	private bool canDrop;

	public Sprite image1;
	public Sprite image2;

	private bool isPointerDown ;   
	private bool longPressTriggered;
	public float durationThreshold = 1f;

	private float timePressStarted;
	private bool mouseStillOver;

	void Start () {
		blockHolderParent = GameObject.Find("BlockHolder").transform;
		sceneMgr = GameObject.Find ("SceneManagment");
		mainCodeArea = GameObject.Find("CodeArea");
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// Press tracking is skipped while justInstantiated is set. A long press sets it, and
		// OnEndDrag or InstDropMe clears it.
		if(!justInstantiated){
			dragged = false;
			timePressStarted = Time.time ;
			isPointerDown = true;
			longPressTriggered = false;
			mouseStillOver = true;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// A release counts as a tap only when no long press fired and the icon was not dragged.
		if(!longPressTriggered && mouseStillOver && !dragged){
			if(myCharacterLink.activeSelf == true){
				myCharacterLink.GetComponent<ProgrammableObject>().CharacterSwitch();
			}
			else if(myCharacterLink.activeSelf == false){
				GameObject myAudioHub = GameObject.Find("AudioHub");
				if(myCharacterLink.name == "Switch")
					myAudioHub.GetComponent<AudioSource>().clip = myAudioHub.GetComponent<AudioHubHolder>().switchHasLeft;
				if(myCharacterLink.name == "Loop")
					myAudioHub.GetComponent<AudioSource>().clip = myAudioHub.GetComponent<AudioHubHolder>().loopHasLeft;
				
				myAudioHub.GetComponent<AudioSource>().Play();
				
			}
		}

		// After a long press, releasing drops the spawned copy at scale 1. If this icon was not
		// dragged, it is dropped as well, so both go through the delayed destroy check.
		if(myCurrentObject != null ){
			myCurrentObject.GetComponent<IconDraggable>().InstDropMe();
			myCurrentObject.transform.localScale =  new Vector3 (1,1,1);
			myCurrentObject = null;
			if(!dragged){
				InstDropMe();
			}
		}
		
		isPointerDown = false;
	}

	void Update() {
		if (isPointerDown && !longPressTriggered && !dragged) {
			// Example: with durationThreshold 1, a press at Time.time 5.0 triggers on the first
			// frame after 6.0.
			if (Time.time - timePressStarted > durationThreshold) {
				longPressTriggered = true;
				//free instantation
				MonoBehaviour.print("long press");
				justInstantiated = true;
				// Places the copy 20 pixels right of and 20 pixels below the pointer.
				Vector3 instPos = new Vector3(Input.mousePosition.x + 20,Input.mousePosition.y-20,Input.mousePosition.z) ;

				myCurrentObject = Instantiate(iconPrefab,instPos, Quaternion.identity) as GameObject;


				//if its a fixed instantiated icon (revolver) instantiate non fixed icon and move these down
				if(isFixedIcon ){
					isFixedIcon = false;
					myCurrentObject.GetComponent<IconDraggable>().isFixedIcon = true;
				}



				transform.localScale =  new Vector3 (1.2f,1.2f,1);

				myCurrentObject.transform.SetParent(setIconParent);
				myCurrentObject.GetComponent<IconDraggable>().setIconParent = setIconParent;

				transform.SetParent(mainCodeArea.transform);

				myCurrentObject.transform.localScale =  new Vector3 (1,1,1);

				myCurrentObject.GetComponent<IconDraggable>().myCharacterLink = myCharacterLink;

				myCurrentObject.GetComponent<IconDraggable>().InstDragMe();

			}
		}
	}
	


	public void OnBeginDrag(PointerEventData eventData)
	{
		// Fixed icons ignore drag events.
		if(!isFixedIcon){
			
			if(transform.parent.GetComponent<Image>() ){
				//if the icon was in a slot before, fade out
				transform.parent.GetComponent<Image>().color =  new Color32	(255,255,255,100);
			}
			
			iconDragged = this.gameObject;

			MonoBehaviour.print("Icon dragged is "+iconDragged);
			startPosition = transform.position ;

			// Turning off raycast blocking lets drop targets under the icon receive pointer events
			// while it follows the pointer.
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			canDrop = true;

			// When dragging out of an object slot, the grid layout is disabled while the slot
			// releases the icon and the icon is reparented, then enabled again.
			if(transform.parent.tag == "ObjectIconSlot" && !justInstantiated){	//case where dragging left from object script
				GridLayoutGroup LayoutToBeDisabled = GetComponentInParent<GridLayoutGroup>();
				LayoutToBeDisabled.enabled = false;
				transform.parent.GetComponent<ObjectHolder>().RemoveIcon();
				transform.SetParent(mainCodeArea.transform);	
				LayoutToBeDisabled.enabled = true;
			}


		}
	}
	public void RemoveFromLinkedObject(){
		if (myCharacterLink){
			myCharacterLink.GetComponent<ProgrammableObject>().myObjectIcons.Remove(this.gameObject);
		}
	}

	/// <summary>
	/// In CodeArea, or under a non-slot parent whose own parent is not tagged "MainControl", the
	/// icon cleans up the scene, unlinks itself and is destroyed. In an "ObjectIconSlot" linked to
	/// the active object, it adds itself to that object's icon list once and tints the slot green.
	/// </summary>
	void CheckIfShouldDestroy(){
		if(!isFixedIcon ){
			
			MonoBehaviour.print("check destroy" + transform.parent.tag );
			if(transform.parent.name == "CodeArea" ){
				sceneMgr.GetComponent<SceneManagement>().CleanUp();
				RemoveFromLinkedObject();
				Destroy(gameObject);
			}
			else if (transform.parent.transform.parent && transform.parent.transform.parent.tag != "MainControl")  {
				if (transform.parent.tag != "ObjectIconSlot"){
					MonoBehaviour.print(transform.parent.transform.parent.tag);
					sceneMgr.GetComponent<SceneManagement>().CleanUp();
					RemoveFromLinkedObject();
					Destroy(gameObject);

				}
				else{
					if(myCharacterLink == sceneMgr.GetComponent<SceneManagement>().activeObject){
						if(!myCharacterLink.GetComponent<ProgrammableObject>().myObjectIcons.Contains(gameObject)){
				        	myCharacterLink.GetComponent<ProgrammableObject>().myObjectIcons.Add(gameObject);
						}
						//fade in color green to indicate ready to take in
						transform.parent.GetComponent<Image>().color =  new Color32(50,255,0,240);
					}				
				}
			}
			else{
				MonoBehaviour.print("check not destroy");
				if(transform.parent.transform.parent.tag != "MainControl"){
					if(myCharacterLink == sceneMgr.GetComponent<SceneManagement>().activeObject){
						if(!myCharacterLink.GetComponent<ProgrammableObject>().myObjectIcons.Contains(gameObject)){
				        	myCharacterLink.GetComponent<ProgrammableObject>().myObjectIcons.Add(gameObject);
						}
						//fade in color green to indicate ready to take in
						transform.parent.GetComponent<Image>().color =  new Color32(50,255,0,240);
					}				
				}

			}
		}
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		if(!isFixedIcon ){
			// Setting dragged makes OnPointerUp treat the release as a drop rather than a tap.
			dragged = true;
			transform.position = Input.mousePosition;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// canDrop is set only in OnBeginDrag, so an end-drag without a matching begin on a
		// non-fixed icon does nothing.
		if(!isFixedIcon  && canDrop){
			canDrop = false;
			MonoBehaviour.print("end draggy");
			MonoBehaviour.print(transform.position);
			GetComponent<CanvasGroup>().blocksRaycasts = true;

			justInstantiated = false;

			// The 0.5 second delay lets the check see the icon's parent after the drop has been
			// handled.
			Invoke("CheckIfShouldDestroy",0.5f);
		}
	}

	//for icon dragging from an object script after instantiation
	public void InstDragMe(){
		MonoBehaviour.print("instdragme");
		iconDragged = this.gameObject;
		startPosition = transform.position ;
		
	}

	//drop an icon after instantiating
	public void InstDropMe(){	
		MonoBehaviour.print("drop me");
		// Runs the same steps as OnEndDrag without its guard; it is used for the copy released
		// after a long press.
		canDrop = false;
		MonoBehaviour.print(transform.position);
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		
		justInstantiated = false;
		
		Invoke("CheckIfShouldDestroy",0.5f);
	}

}
