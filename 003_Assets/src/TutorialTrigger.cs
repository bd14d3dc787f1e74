/*
 * Drives the side effects for each step of an EasyTutorial on the same object. TriggerAnimation
 * reads the current step id and, depending on it, checks which SceneManagement panels are open,
 * advances the tutorial, spawns block images that trail the object named Pointer, swaps their
 * sprites, or relabels the Next button. Spawned images collect in blockHolder, and later steps
 * read them by position, so the steps must run in order for those indices to exist. Delay reruns
 * TriggerAnimation after a pause, which lets a step that advances itself chain into the next one.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using TUIOsharp.DataProcessors;

using TUIOsharp;

using UnityEngine.SceneManagement;





public class TutorialTrigger : MonoBehaviour {

    public GameObject sceneManager;

    public GameObject nextBtn;

    /// <summary>
    /// Index 0 holds the KeyPress image and index 1 the ChangeX image. Step 11 destroys the images
    /// but keeps their entries; step 15 clears the list before adding again.
    /// </summary>
    public List<GameObject> blockHolder = new List<GameObject>();





    void Start () {

       

    }

    void Update () {



    }



    /// <summary>
    /// After the wait, runs TriggerAnimation again for whatever step is current at that moment.
    /// </summary>
    IEnumerator Delay (float wait) {

        yield return new WaitForSeconds(wait);

        TriggerMe();



        yield return null;

    }

    /// <summary>
    /// Restores only iCanMove on the object SceneManagement reports as active when the wait ends;
    /// any zeroed speeds stay zero.
    /// </summary>
    IEnumerator Reanimate (float wait) {

        yield return new WaitForSeconds(wait);

        GameObject annieObject = sceneManager.GetComponent<SceneManagement>().activeObject;

        annieObject.GetComponent<PlayerInput>().iCanMove = true;



        yield return null;

    }



    void TriggerMe () {

        TriggerAnimation();

    }



	/// <summary>
	/// Each call acts only on the current step id; step ids with no case, or with an empty case, do
	/// nothing.
	/// </summary>
	public void TriggerAnimation () {



        int stepId = gameObject.GetComponent<EasyTutorial>().GetCurrentStepId();
        print("this step " + stepId);
        switch (stepId) {
            //step 0
            case 0:

                // Step 0 acts only when the Loop code panel is open. If the Control panel is also
                // open, it skips to step 2 and reruns after 2 s; otherwise it moves to step 1 and
                // waits for the next call.
                if (sceneManager.GetComponent<SceneManagement>().activeCodePanel.name == "LoopCodePanel") {

                    if (sceneManager.GetComponent<SceneManagement>().activePanel.name == "ControlPanel") {

                        gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 2);

                        StartCoroutine(Delay(2.0f));

                    } else {

                        gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 1);

                    }

                }

                break;
            //step 1
            case 1:
                // Step 1 moves to 2 once the Control panel is open, then reruns so that step 2
                // fires after 2 s.
                if (sceneManager.GetComponent<SceneManagement>().activePanel.name == "ControlPanel") {

                    gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 1);

                    StartCoroutine(Delay(2.0f));


                }
                break;
            //step 2

            case 2:



                // The image spawns 20 units above the EasyTutorial pointer; for example, a pointer
                // at y=100 gives y=120.
                Vector3 pointerPos = gameObject.GetComponent<EasyTutorial>().pointer.transform.position;

                pointerPos = new Vector3(pointerPos.x, pointerPos.y + 20.0f, pointerPos.z);

                GameObject movingPointer = Instantiate(Resources.Load("Prefabs/Pointer2"), pointerPos, Quaternion.identity) as GameObject;

                movingPointer.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/KeyPress");

                movingPointer.GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                // Next is re-enabled so the player can advance through the drag demonstration.
                nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Next";

                nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;



                // MoveTutPointer makes the spawned image trail the object named Pointer.
                movingPointer.GetComponent<MoveTutPointer>().myParent = GameObject.Find("Pointer");

                movingPointer.GetComponent<MoveTutPointer>().canMove = true;

                // Becomes blockHolder[0], which steps 4 and 5 read.
                blockHolder.Add(movingPointer);



                break;





            case 3: 



                break;



            case 4:



                // Stops trailing so the image stays put while its sprite changes to the dropdown
                // form.
                blockHolder[0].GetComponent<MoveTutPointer>().canMove = false;

                print("in case 4");

                blockHolder[0].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/KeyPressDropDown");

                blockHolder[0].GetComponent<UnityEngine.UI.Image>().SetNativeSize();



                print("did step change step " + stepId);

                break;



            case 5:



                // Next is disabled and labelled Waiting while the image shows its right-key form.
                nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Waiting";

                nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;

                blockHolder[0].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/KeyPressRight");

                blockHolder[0].GetComponent<UnityEngine.UI.Image>().SetNativeSize();



                break;

            case 6:

                // Step 6 waits for the Motion panel, then moves to 7 and reruns after 2 s.
                if (sceneManager.GetComponent<SceneManagement>().activePanel.name == "MotionPanel") {

                    gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 1);

                    StartCoroutine(Delay(2.0f));

                }

                break;

            case 7:



                Vector3 newPointerPos = gameObject.GetComponent<EasyTutorial>().pointer.transform.position;

                newPointerPos = new Vector3(newPointerPos.x, newPointerPos.y + 20.0f, newPointerPos.z);

                GameObject newMovingPointer = Instantiate(Resources.Load("Prefabs/Pointer2"), newPointerPos, Quaternion.identity) as GameObject;

                newMovingPointer.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/ChangeX");

                newMovingPointer.GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                newMovingPointer.GetComponent<MoveTutPointer>().myParent = GameObject.Find("Pointer");

                newMovingPointer.GetComponent<MoveTutPointer>().canMove = true;

                // Becomes blockHolder[1], which steps 9 and 10 read; the step 2 image must already
                // be at index 0.
                blockHolder.Add(newMovingPointer);

                nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Next";

                nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;





                break;



            case 8:





                break;

            case 9:



                print("in case 9");

                blockHolder[1].GetComponent<MoveTutPointer>().canMove = false;

                blockHolder[1].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/ChangeXDropDown");

                blockHolder[1].GetComponent<UnityEngine.UI.Image>().SetNativeSize();



                print("did step change step " + stepId);

                break;



            case 10:



                nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Waiting";

                nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;

                blockHolder[1].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/ChangeX10");

                blockHolder[1].GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                break;

            case 11:





                // Destroys the spawned images, but their entries stay in the list until step 15
                // clears it.
                foreach (GameObject i in blockHolder) {

                    Destroy(i);

                }



                break;

            case 12: 





                break;

            case 13:

                {



                    // Advances to 14 without rerunning, so step 14 waits for the next call.
                    // Meanwhile the active object is frozen by zeroing its speeds and jump and
                    // clearing iCanMove.
                    gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 1);

                    GameObject annieObject = sceneManager.GetComponent<SceneManagement>().activeObject;

                    print("i freeze here");

                    annieObject.GetComponent<PlayerInput>().runSpeed = 0.0f;

                    annieObject.GetComponent<PlayerInput>().currentSpeed = 0.0f;

                    annieObject.GetComponent<PlayerInput>().jumpHeight = 0.0f;

                    annieObject.GetComponent<PlayerInput>().iCanMove = false;







                }



                break;

            case 14:



                // Step 14 moves to 15 and reruns after 2 s.
                gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 1);

                StartCoroutine(Delay(2.0f));





                break;

            case 15:

                {



                    Vector3 pointerPos2 = gameObject.GetComponent<EasyTutorial>().pointer.transform.position;

                    pointerPos2 = new Vector3(pointerPos2.x, pointerPos2.y + 20.0f, pointerPos2.z);

                    GameObject movingPointer2 = Instantiate(Resources.Load("Prefabs/Pointer2"), pointerPos2, Quaternion.identity) as GameObject;

                    movingPointer2.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/KeyPress");

                    movingPointer2.GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                    nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Next";

                    nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;



                    movingPointer2.GetComponent<MoveTutPointer>().myParent = GameObject.Find("Pointer");

                    // The list is cleared next, so this image becomes the new index 0 that steps
                    // 16 to 19 use.
                    movingPointer2.GetComponent<MoveTutPointer>().canMove = true;



                    //clear the block holder

                    blockHolder.Clear();

                    //add to block holder list

                    blockHolder.Add(movingPointer2);

                    // Step 15 moves to 16 and reruns after 2 s, so the image trails Pointer only
                    // during that delay.
                    gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 1);

                    StartCoroutine(Delay(2.0f));

                    break;

                }



            case 16:



                // Stops the step-15 image from trailing; its sprite changes only at step 17.
                blockHolder[0].GetComponent<MoveTutPointer>().canMove = false;

                print("in case 16");



                break;



            case 17:



                blockHolder[0].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/KeyPressDropDown");

                blockHolder[0].GetComponent<UnityEngine.UI.Image>().SetNativeSize();



                print("did step change step " + stepId);

                break;

            case 18:



                // Next is re-enabled so the player can move on to the right-key step.
                nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Next";

                nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;



                break;

            case 19:



                // Same right-key state as step 5, but for the image spawned at step 15.
                blockHolder[0].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/KeyPressRight");

                blockHolder[0].GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Waiting";

                nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;

                break;

            case 20:



                // Step 20 moves to 21 and reruns after 2 s.
                gameObject.GetComponent<EasyTutorial>().GoToStep(stepId + 1);

                StartCoroutine(Delay(2.0f));

                break;



            case 21:

                {

                    print("i am in 20");

                    Vector3 pointerPos2 = gameObject.GetComponent<EasyTutorial>().pointer.transform.position;

                    pointerPos2 = new Vector3(pointerPos2.x, pointerPos2.y + 20.0f, pointerPos2.z);

                    GameObject movingPointer2 = Instantiate(Resources.Load("Prefabs/Pointer2"), pointerPos2, Quaternion.identity) as GameObject;

                    movingPointer2.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/ChangeX");

                    movingPointer2.GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                    movingPointer2.GetComponent<MoveTutPointer>().myParent = GameObject.Find("Pointer");

                    movingPointer2.GetComponent<MoveTutPointer>().canMove = true;

                    // Added after the step-15 image, so it becomes index 1 for steps 23 and 24.
                    blockHolder.Add(movingPointer2);

                    nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Next";

                    nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = true;

                    break;

                }

            case 22:





                break;

            case 23:

                print("in case 23");

                // Stops the step-21 image and shows its dropdown form.
                blockHolder[1].GetComponent<MoveTutPointer>().canMove = false;

                blockHolder[1].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/ChangeXDropDown");

                blockHolder[1].GetComponent<UnityEngine.UI.Image>().SetNativeSize();



                print("did step change step " + stepId);

                break;



            case 24:



                nextBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "Waiting";

                nextBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;

                // Next is disabled while the image shows its final ChangeX10 form.
                blockHolder[1].GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("UIElements/CodeBlocks/ChangeX10");

                blockHolder[1].GetComponent<UnityEngine.UI.Image>().SetNativeSize();





                break;

            case 25:





                break;

            case 26:

                {



                    GameObject annieObject = sceneManager.GetComponent<SceneManagement>().activeObject;

                    // Only iCanMove is cleared here; speeds and jump keep their current values.
                    annieObject.GetComponent<PlayerInput>().iCanMove = false;



                    break;

                }

        }

	}



}
