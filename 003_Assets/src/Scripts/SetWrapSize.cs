using UnityEngine;
using UnityEngine.UI;

public class SetWrapSize : MonoBehaviour {

	CanvasScaler canvasScaler;
	GameObject codeArea;

	// Use this for initialization
	void Start () {
		codeArea = GameObject.Find("CodeArea");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public static GameObject FindParentWithTag(GameObject childObject, string tag)
	{
		Transform t = childObject.transform;
		while (t.parent != null) {
			if (t.parent.tag == tag) {
				return t.parent.gameObject;
			}
			t = t.parent.transform;
		}
		
		return null; // Could not find a parent with given tag.
	}

	/// <summary>
	/// Returns the scale the canvas needs to apply to prefabs to achieve the identical
	/// size the controls have, when rendered on the canvas.
	/// </summary>
	Vector2 ScreenScale {
		get
		{
			if (canvasScaler == null) canvasScaler = codeArea.GetComponent<CanvasScaler>();
			
			if (canvasScaler)
			{
				return new Vector2(canvasScaler.referenceResolution.x / Screen.width,
				                   canvasScaler.referenceResolution.y / Screen.height);
			}
			
			// No canvas scaler component
			return Vector2.one;
		}
	}

	public void SetWrapper(){

		GameObject lastChild = gameObject.GetComponent<DragAndSnap>().bottomAttached;
		GameObject wrapFooter = null;
		GameObject sideBar = null; //the child side bar

		//attach children footer
		if(lastChild != null){
			GameObject lastController = lastChild;
						
			while(lastChild != null){
							
				lastController = lastChild;
				
				if(lastController.tag == "MainControl"){
				//bottom object is mainControl
				foreach (Transform child in lastController.transform)
				{
						if(child.gameObject.name == "footer"){
							lastController = child.gameObject;
							lastChild = child.gameObject;
							//lastChild is now footer
							print("found footer A");
						}
				}
				}//end mainControl check
				
				lastChild = lastChild.GetComponent<DragAndSnap>().bottomAttached; //add the next object to the last object
			}


		GameObject workOnThis = lastController;

		if(workOnThis == null){
			workOnThis = gameObject;
		}
				
		//get this footer and side bar
		foreach (Transform child in transform)
		{
			if(child.gameObject.name == "footer"){
				wrapFooter = child.gameObject;
			}

			if(child.gameObject.name == "SideBar"){
				
				sideBar = child.gameObject;
								
			}
		}


		Vector2 size = workOnThis.GetComponent<RectTransform>().sizeDelta;

		var lastControllerHeight = size.y;

		var bottomChildHeight = lastControllerHeight / ScreenScale.y;

		print("bottom chold heiht is "+bottomChildHeight);

		Vector3 myPos = workOnThis.GetComponent<RectTransform>().position;
		
		wrapFooter.transform.position = new Vector3(wrapFooter.transform.position.x,
		                                         myPos.y - bottomChildHeight,
		                                            wrapFooter.transform.position.z);

		
		GameObject wrapParent = wrapFooter.transform.parent.gameObject;
		
		var centerOfView = wrapFooter.transform.position.y - wrapParent.transform.position.y;
		
		var centerFloat = Mathf.Abs(centerOfView)/2;
		
		//set the sidebar position so that is is always extends to the bottom of the set
		sideBar.transform.position = new Vector3(sideBar.transform.position.x,
		                                              wrapFooter.transform.position.y + centerFloat,
		                                              sideBar.transform.position.z);
		
		//set the height of the side bar to match the difference of the two below it
		float distFromParent = centerFloat;
		
		RectTransform rectSideBar = sideBar.GetComponent<RectTransform>();
		rectSideBar.sizeDelta = new Vector2(rectSideBar.sizeDelta.x, distFromParent*2*ScreenScale.y);


		}else{ //if bottomAttached
			foreach (Transform child in transform)
			{
				if(child.gameObject.name == "footer"){
					wrapFooter = child.gameObject;
				}
				
				if(child.gameObject.name == "SideBar"){
					sideBar = child.gameObject;
				}
			}

			Vector2 size = GetComponent<RectTransform>().sizeDelta;
			var wrapHeight = size.y;

			Vector3 myPos = transform.position;
			wrapFooter.transform.position = new Vector3(wrapFooter.transform.position.x,
			                                         myPos.y - wrapHeight / ScreenScale.y,
			                                            wrapFooter.transform.position.z);
			
			
			GameObject wrapParent = wrapFooter.transform.parent.gameObject;
			
			var centerOfView = wrapFooter.transform.position.y - wrapParent.transform.position.y;
			
			var centerFloat = Mathf.Abs(centerOfView)/2;
			
			//set the sidebar position so that is is always extends to the bottom of the set
			sideBar.transform.position = new Vector3(sideBar.transform.position.x,
			                                              wrapFooter.transform.position.y + centerFloat,
			                                              sideBar.transform.position.z);
			
			//set the height of the side bar to match the difference of the two below it
			float distFromParent = centerFloat;

			
			RectTransform rectSideBar = sideBar.GetComponent<RectTransform>();
			rectSideBar.sizeDelta = new Vector2(rectSideBar.sizeDelta.x, distFromParent*2*ScreenScale.y);
			
		}


		//find and update a parent wrapper if there is one

		GameObject parentWrap = FindParentWithTag(gameObject, "MainControl");

		if(parentWrap != null){

			if(parentWrap.GetComponent<DragAndSnap>().hasFooter){
			parentWrap.GetComponent<SetWrapSize>().SetWrapper();		
			}
		}


	}

	public void SetWrapperOld(){
	


		GameObject footer = null;

		//dig through the control's children for the footer
		int count = 1; //add one because we dont count ourself
		Transform[] actions = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform child in actions){
			if(child.gameObject.tag == "Action"){
				count++;
			}
		}

				
		print("control child count add 1 is "+count);

		
		
		foreach (Transform child in transform)
		{
			
			if(child.gameObject.name == "footer"){
				footer = child.gameObject; //gets target of object for next loop
				
								
			
			}
		}//end transform loop
		
		var childHeight = GetComponent<RectTransform>().sizeDelta.y;
		
		var bPoint = new Vector3(gameObject.transform.position.x, 
		                         (gameObject.transform.position.y - (childHeight * count)), 
		                         gameObject.transform.position.z);
		
		footer.transform.position = bPoint;

	}





}
