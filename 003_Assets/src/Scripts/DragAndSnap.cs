/*
 * Snaps a block under the block above it on a drag-and-drop coding canvas, and keeps the linked
 * chain and the owning control block's child list up to date. Each frame, while the scene manager
 * allows connections, Update casts a ray upward over most of the block's height. On the first
 * suitable hit on the same panel, it moves this block to the hit block's SnapPos child, parents it
 * there and links topAttached and bottomAttached in both directions. If the hit block already had
 * a block below it, that block is moved to the end of this block's chain, so the whole chain is
 * inserted between them. The owning control block is then found, through a footer or through the
 * block above. Its list of action children is rebuilt by walking bottomAttached links, and it is
 * told to add them; a sound and, during some tutorials, a response string follow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
public class DragAndSnap : MonoBehaviour
{
	/// <summary>
	/// Layers the upward ray in Update tests against; blocks outside it are never joined.
	/// </summary>
	public LayerMask mask;
	/// <summary>
	/// Block this one hangs from; while it is set, Update ignores further ray hits, so a block
	/// joins at most one parent at a time.
	/// </summary>
	public GameObject topAttached;
	/// <summary>
	/// Next block down the chain; Update writes both this link and the matching topAttached on the
	/// other block, keeping the chain linked both ways.
	/// </summary>
	public GameObject bottomAttached;
	/// <summary>
	/// Control block whose child list this block belongs to; Update sets it on a join, from the
	/// footer's outer control or from the block above.
	/// </summary>
	public GameObject myController;
	public GameObject myIcon;
    public GameObject sceneManager;
	private CanvasScaler canvasScaler;
	/// <summary>
	/// Set after a control block's child list has been rebuilt; once true, Update skips the raycast
	/// for this block entirely.
	/// </summary>
	public bool joinHappened;
	/// <summary>
	/// False until the first completed join, which only sets it, so only later joins play the click
	/// sound.
	/// </summary>
	public bool canClick;
	public string myTab;
	private float rayLength;
	private Camera camera;
	private GameObject codeArea;
	public string originalTag;
	public string blockType;
	public bool hasFooter;
	/// <summary>
	/// When true, this block never starts a join itself, though other blocks can still snap under
	/// it.
	/// </summary>
	public bool noJoin;
	public GameObject myInstBlock;



	void Awake(){

		codeArea = GameObject.Find("CodeArea");

		// Ray length in world terms is the block height divided by the canvas scale, then cut to
		// 80%: a height of 100 with a reference height of 1080 on a 540-pixel screen gives 100 / 2
		// * 0.8 = 40.
		rayLength = GetComponent<RectTransform>().sizeDelta.y / ScreenScale.y;
		rayLength *= 0.8f;

		// Keeps the tag the block had at load, since the tag is used as its live state (Action,
		// MainControl, Dragging, TempOff, ControlWrap).
		originalTag = gameObject.tag;

		sceneManager = GameObject.Find("SceneManagment");

		//get parent to have icon
		if(gameObject.name != "footer"){
			// Spawned copies carry "(Clone)" in their names, so it is stripped to find the
			// matching palette object named with an "Icon" suffix; footers have no icon.
			string iconName = gameObject.name.Replace ("(Clone)", string.Empty);
			myIcon = GameObject.Find(iconName + "Icon");
		}

	}
	
	/// <summary>
	/// Walks up from the parent, not the object itself, and returns the first ancestor with the
	/// tag, or null after reaching the root without a match.
	/// </summary>
	public static GameObject FindParentWithTag(GameObject childObject, string tag)  {
		Transform t = childObject.transform;
		while (t.parent != null) {
			if (t.parent.tag == tag) {
				return t.parent.gameObject;
			}
			t = t.parent.transform;
		}
		return null; // Could not find a parent with given tag.
	}

    void OnMouseDown()
    {
    }

    void OnMouseUp()
    {
    }

	/// <summary>
	/// Ratio of the canvas reference resolution to the actual screen size per axis, used to turn UI
	/// sizes into screen-space lengths; it falls back to (1, 1) when CodeArea has no CanvasScaler.
	/// </summary>
	private Vector2 ScreenScale {
		get {

			if (canvasScaler == null) {
				canvasScaler = codeArea.GetComponent<CanvasScaler> ();
			}


			if (canvasScaler) {

				return new Vector2 (canvasScaler.referenceResolution.x / Screen.width, canvasScaler.referenceResolution.y / Screen.height);
			}

			return Vector2.one;
		}
	}


void Update()
	{
        // All joining is gated by the scene manager; the debug ray below shows the same ray the
        // join uses.
        if (sceneManager.GetComponent<SceneManagement>().canConnectBlocks)
        {

		    Vector3 myPos = new Vector3 (transform.position.x, transform.position.y, transform.position.z);

		    Debug.DrawRay(myPos, transform.TransformDirection(Vector2.up) * rayLength, Color.green);


            // Wrap parts, temporarily disabled blocks, blocks marked noJoin and blocks that
            // already completed a join never look for a parent.
            if (gameObject.tag != "ControlWrap" && gameObject.tag != "TempOff" && noJoin == false && joinHappened == false)
            {
			    RaycastHit2D[] hits = Physics2D.RaycastAll (myPos, Vector2.up, rayLength, mask);



			    foreach (RaycastHit2D hit in hits) {
				    // Once a hit has set topAttached in this loop, the remaining hits are ignored,
				    // so only the first qualifying block in ray order is joined.
				    if (hit.collider != null && topAttached==null) {

					    GameObject hitObject = hit.collider.gameObject;



					    // A footer belongs to its control block, so the panel check uses the
					    // footer's parent, while the join itself still attaches to the footer.
					    if (hitObject.name == "footer") {
						    hitObject = hitObject.transform.parent.gameObject;
					    }

					    // Both blocks must report the same non-null panel, which stops blocks from
					    // snapping across different code panels.
					    if (GetComponent<BlockDraggable>() && GetComponent<BlockDraggable>().overThisPanel && GetComponent<BlockDraggable>().overThisPanel == hitObject.GetComponent<BlockDraggable>().overThisPanel) {

						    if(hit.collider.tag == "Action" || hit.collider.tag == "MainControl" || hit.collider.tag == "ControlWrap"){

							    if(gameObject.tag!="Dragging"){

								    //bottom code attach
								    GameObject icc;
								    GameObject iccb;

								    // The hit block already has something below it, so that block
								    // (icc) must be re-hung from the bottom of this block's own
								    // chain.
								    if(hit.collider.gameObject.GetComponent<DragAndSnap>().bottomAttached!=null){
									    icc = hit.collider.gameObject.GetComponent<DragAndSnap>().bottomAttached;
									    iccb = bottomAttached;

									    //need to set iccb to the footer of this object
									    if(gameObject.tag=="MainControl"){
										    foreach(Transform t in transform){
											    if(t.gameObject.name=="footer"){
												    iccb = t.gameObject;
											    }
										    }
									    }

									    GameObject prev = iccb;
									    GameObject myIccb = iccb;
									    // Follows bottomAttached to the last block, jumping over
									    // each control block's inner blocks to its footer; prev
									    // ends as the last non-null node.
									    while(iccb!=null){
										    prev = iccb;
										    myIccb = iccb.GetComponent<DragAndSnap>().bottomAttached;
										    iccb = myIccb;

										    if(iccb!=null && iccb.tag=="MainControl"){
											    foreach(Transform t in iccb.transform){
												    if(t.gameObject.name=="footer"){
													    iccb = t.gameObject;
												    }
											    }
										    }
									    }

									    // An empty chain below this block means icc hangs directly
									    // from this block.
									    if(prev==null){
										    prev=gameObject;
									    }

									    print("Bottom Child is " + prev);


									    //=======iccb needs to get a good GameObject the trick is that the plain bottomAttached of a block is not always the way to go - sometimes theb ottomattached is a footer...
									    foreach(Transform t in prev.transform){
										    if(t.gameObject.name=="SnapPos"){
											    icc.transform.position = t.position;
										    }
									    }
									    // Wrap parts are moved and linked but kept out of the
									    // transform hierarchy.
									    if(icc.tag!="ControlWrap"){
										    icc.transform.SetParent(prev.transform);
									    }
									    prev.GetComponent<DragAndSnap>().bottomAttached = icc;
									    icc.GetComponent<DragAndSnap>().topAttached = prev;
								    }






								    // Position comes from the hit block's SnapPos child; if there
								    // is none, the block keeps its position but is still parented
								    // and linked.
								    foreach(Transform t in hit.collider.gameObject.transform){
									    if(t.gameObject.name=="SnapPos"){
										    gameObject.transform.position = t.position;
									    }
								    }
								    gameObject.transform.SetParent(hit.collider.gameObject.transform);
								    topAttached = hit.collider.gameObject;
								    hit.collider.gameObject.GetComponent<DragAndSnap>().bottomAttached = gameObject;

								    //are we trying to add a footer?
								    if(hit.collider.gameObject.name == "footer"){

									    // After reparenting to a footer, the first MainControl
									    // ancestor is the footer's own control block, and the next
									    // one up is the control that owns that whole section.
									    GameObject parent1 = DragAndSnap.FindParentWithTag(gameObject, "MainControl"); //this should be repeat block
									    GameObject parent2 = DragAndSnap.FindParentWithTag(parent1, "MainControl");

									    if(parent2!=null){
										    myController = parent2;
										    if(myController!=null){
											    if(myController.GetComponent<SetWrapSize>()!=null){
												    myController.GetComponent<SetWrapSize>().SetWrapper();
											    }

											    // Repeat blocks keep their children in
											    // CodeBlockRepeat, and other control blocks in
											    // CodeBlockDrag; both lists are cleared and rebuilt
											    // from the top of the chain.
											    if(parent2.GetComponent<DragAndSnap>().blockType == "repeat"){
												    parent2.GetComponent<CodeBlockRepeat>().myActionChildren.Clear();
												    GameObject upper = parent2.GetComponent<DragAndSnap>().bottomAttached;

												    // Collects every Action and MainControl block down
												    // the chain; a nested control block with a footer is
												    // added once, and then the walk continues after its
												    // footer, so its inner blocks are not added to the
												    // outer list.
												    while(upper != null){
													    if(upper.tag == "Action" || upper.tag == "MainControl"){
														    print ("adding to repeat block");
														    parent2.GetComponent<CodeBlockRepeat>().myActionChildren.Add(upper);
													    }

													    //crappy: if in a footer... then this is the div.. go around it
													    if(upper.tag == "MainControl" && upper.GetComponent<DragAndSnap>().hasFooter==true){
														    foreach(Transform t in upper.transform){
															    if(t.gameObject.name=="footer"){
																    upper = t.gameObject.GetComponent<DragAndSnap>().bottomAttached;
															    }
														    }
													    }else{
														    upper = upper.GetComponent<DragAndSnap>().bottomAttached;
													    }
												    }
												    // Marks this block as done so Update stops
												    // raycasting for it, then lets the control block
												    // take in the rebuilt list.
												    joinHappened = true;
												    print("Join HAPPENED");
												    parent2.GetComponent<CodeBlockRepeat>().AddAllCodeBlocks();
											    }else{

												    //need to track down the other footers.. but not inner footer ones...

												    parent2.GetComponent<CodeBlockDrag>().myActionChildren.Clear();
												    GameObject upper = parent2.GetComponent<DragAndSnap>().bottomAttached;

												    while(upper != null){
													    if(upper.tag == "Action" || upper.tag == "MainControl"){
														    parent2.GetComponent<CodeBlockDrag>().myActionChildren.Add(upper);
                                                    }

													    //crappy: if in a footer... then this is the div.. go around it
													    if(upper.tag == "MainControl"){
														    if(upper.GetComponent<DragAndSnap>().hasFooter==true){
															    foreach(Transform t in upper.transform){
																    if(t.gameObject.name=="footer"){
																	    upper = t.gameObject.GetComponent<DragAndSnap>().bottomAttached;
																    }
															    }
														    }else{
															    upper = upper.GetComponent<DragAndSnap>().bottomAttached;
														    }

													    }else{
														    upper = upper.GetComponent<DragAndSnap>().bottomAttached;
													    }
												    }

												    joinHappened = true;
												    parent2.GetComponent<CodeBlockDrag>().AddAllCodeBlocks();
											    }
										    }
									    }
								    }else{
									    // Not a footer: the controller is inherited from the block
									    // above, unless that block is itself a control block, in
									    // which case it is the controller.
									    GameObject topPanel = topAttached.GetComponent<DragAndSnap>().myController;
									    myController = topPanel;

									    if(topAttached.tag == "MainControl") {
										    myController = topAttached;
										    topPanel = topAttached;
									    }

									    //set any of my children to my parents controller, but not if the control exists within a differnet control
									    Transform[] Children = gameObject.GetComponentsInChildren<Transform>();
									    foreach (Transform child in Children)
									    {
										    if(child.gameObject.tag == "Action" || child.gameObject.tag == "MainControl"){

											    if(myController != null){
												    GameObject childOuter = DragAndSnap.FindParentWithTag(child.gameObject, "MainControl");
												    GameObject myOuter = DragAndSnap.FindParentWithTag(gameObject, "MainControl");

												    if(childOuter == myOuter){
													    child.gameObject.GetComponent<DragAndSnap>().myController = myController;
												    }

											    }

										    }
									    }




									    //if this is sobing else than a repeat loop - just run the single if logic
									    if(topPanel!=null){
										    if(topPanel.GetComponent<SetWrapSize>()!=null){
											    topPanel.GetComponent<SetWrapSize>().SetWrapper();
										    }
										    // Same child-list rebuild as the footer case, applied
										    // to the controller found from the block above.
										    if(topPanel.GetComponent<DragAndSnap>().blockType == "repeat"){
											    topPanel.GetComponent<CodeBlockRepeat>().myActionChildren.Clear();
											    GameObject upper = topPanel.GetComponent<DragAndSnap>().bottomAttached;

											    while(upper != null){
												    if(upper.tag == "Action" || upper.tag == "MainControl"){
													    topPanel.GetComponent<CodeBlockRepeat>().myActionChildren.Add(upper);
												    }

												    //crappy
												    if(upper.tag == "MainControl" && upper.GetComponent<DragAndSnap>().hasFooter==true){
													    foreach(Transform t in upper.transform){
														    if(t.gameObject.name=="footer"){
															    upper = t.gameObject.GetComponent<DragAndSnap>().bottomAttached;
														    }
													    }
												    }else{
													    upper = upper.GetComponent<DragAndSnap>().bottomAttached;
												    }
											    }
											    joinHappened = true;
											    topPanel.GetComponent<CodeBlockRepeat>().AddAllCodeBlocks();
										    }else{
											    topPanel.GetComponent<CodeBlockDrag>().myActionChildren.Clear();
											    GameObject upper = topPanel.GetComponent<DragAndSnap>().bottomAttached;

											    while(upper != null){
												    if(upper.tag == "Action" || upper.tag == "MainControl"){
													    topPanel.GetComponent<CodeBlockDrag>().myActionChildren.Add(upper);
												    }

												    //crappy
												    if(upper.tag == "MainControl"){
													    if(upper.GetComponent<DragAndSnap>().hasFooter==true){
														    foreach(Transform t in upper.transform){
															    if(t.gameObject.name=="footer"){
																    upper = t.gameObject.GetComponent<DragAndSnap>().bottomAttached;


															    }
														    }
													    }else{
														    upper = upper.GetComponent<DragAndSnap>().bottomAttached;
													    }

												    }else if(upper.GetComponent<DragAndSnap>().bottomAttached != null){
													    upper = upper.GetComponent<DragAndSnap>().bottomAttached;




												    }else{





													    upper = null;
												    }
											    }

											    joinHappened = true;
											    topPanel.GetComponent<CodeBlockDrag>().AddAllCodeBlocks();
										    }
									    }
								    }

								    // The first join only arms the sound, and each later join
								    // plays this block's AudioSource.
								    if(canClick){
									    GetComponent<AudioSource>().Play();
								    }else{
									    canClick = true;
								    }


								    // no block to the left of me
								    if (sceneManager.GetComponent<SceneManagement>().tutorialRunning == true && !sceneManager.GetComponent<SceneManagement>().curentTutorial.name.Contains("IfTutorial")) {
									    if(sceneManager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().topAttached == null) {
										    if(topAttached == null) {
											    print ("join check");

											    string tempName = string.Empty;

											    // The response combines the block type with its
											    // dropdown caption; for example, a changeX block
											    // with sign "-" and caption "3" sends "ChangeX-3",
											    // while other block types send nothing.
											    switch(blockType){
											    case "keyPress":
												    tempName = GetComponentInChildren<Dropdown>().captionText.text;
                                                        sceneManager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().ResponseReceiver("Key" + tempName);
												    print ("Key"+tempName);
												    break;

											    case "changeX":
												    tempName = GetComponentInChildren<ChangeXBlock>().sign;
												    tempName += GetComponentInChildren<Dropdown>().captionText.text;
                                                        sceneManager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().ResponseReceiver("ChangeX" + tempName);
												    print ("ChangeX"+tempName);
												    break;

											    }
										    }

									    } else if(sceneManager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().topAttached != null && topAttached != null) {
										    if(sceneManager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().topAttached.name == topAttached.name) {
											    string tempName = string.Empty;

											    switch(blockType){
											    case "keyPress":
												    tempName = GetComponentInChildren<Dropdown>().captionText.text;
                                                        sceneManager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().ResponseReceiver("Key" + tempName);
												    print ("Key"+tempName);
												    break;

											    case "changeX":
												    tempName = GetComponentInChildren<ChangeXBlock>().sign;
												    tempName += GetComponentInChildren<Dropdown>().captionText.text;
                                                        sceneManager.GetComponent<SceneManagement>().curentTutorial.GetComponent<TutorialSegment>().ResponseReceiver("ChangeX" + tempName);
												    print ("ChangeX"+tempName);
												    break;

											    }
										    }
									    }

								    }




							    }

						    }
					    }
				    }
			    }
            }
        }
    }
}
