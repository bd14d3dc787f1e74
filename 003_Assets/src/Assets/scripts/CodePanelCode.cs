/*
 * Lays out the tabbed panels of the block palette and switches between them. Three seconds after
 * the panel is enabled, LateStart looks up any missing panel references by name. It then leaves
 * this panel shown under blockHolder or parks it off screen under the scene manager. ShowMe
 * deselects whichever tabs are active, moves the current activePanel away and makes this panel the
 * shown, active one.
 */
using UnityEngine;

public class CodePanelCode : MonoBehaviour {
	public GameObject sceneManager;
	public GameObject blockHolder;
	public Transform panelMainPosition;
	public Transform offPosition;

	public GameObject controlTab;
	public GameObject motionTab;
	public GameObject looksTab;
	public GameObject sensingTab;
	public GameObject objectsTab;
	public GameObject buildTab;
	public GameObject TutorialPane;
	
	public bool isActive;
	private bool hasNew;

	public GameObject myTab;

	/// <summary>
	/// Runs through Invoke from OnEnable, so the named objects are looked up 3 seconds later.
	/// buildTab is looked up only in user-made levels.
	/// </summary>
	void LateStart()
	{
		if (!sceneManager)
			sceneManager = GameObject.Find("SceneManagment");
		if (!blockHolder)
			blockHolder = GameObject.Find("BlockHolder");
		if (!controlTab)
			controlTab = GameObject.Find("ControlPanel");
		if (!motionTab)
			motionTab = GameObject.Find("MotionPanel");
		if (!looksTab)
			looksTab = GameObject.Find("LooksPanel");
		if (!sensingTab)
			sensingTab = GameObject.Find("SensingPanel");
		if (!objectsTab)
			objectsTab = GameObject.Find("ObjectsPanel");
		if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel && !buildTab)
			buildTab = GameObject.Find("BuildPanel");
				

		transform.position = panelMainPosition.position;

		// In a normal level ControlPanel stays shown and moves buildTab away if one is set. In a
		// user-made level BuildPanel stays shown and moves controlTab away. Other panels go under
		// the scene manager at offPosition.
		if (!this.gameObject.name.Equals("BuildPanel") && (!this.gameObject.name.Equals("ControlPanel") || sceneManager.GetComponent<SceneManagement>().isUserMadeLevel))
		{
			this.gameObject.transform.SetParent(sceneManager.transform);
			this.transform.position = offPosition.position;
		}
		else if (!sceneManager.GetComponent<SceneManagement>().isUserMadeLevel && this.gameObject.name.Equals("ControlPanel"))
		{
			if(buildTab)
			{
				buildTab.transform.SetParent(sceneManager.transform);
				buildTab.transform.position = offPosition.position;
			}
			sceneManager.GetComponent<SceneManagement>().activePanel = this.gameObject;
			this.transform.SetParent(blockHolder.transform);

		}
		else if (sceneManager.GetComponent<SceneManagement>().isUserMadeLevel && this.gameObject.name.Equals("BuildPanel"))
		{
			controlTab.transform.SetParent(sceneManager.transform);
			controlTab.transform.position = offPosition.position;
			sceneManager.GetComponent<SceneManagement>().activePanel = this.gameObject;
			this.transform.SetParent(blockHolder.transform);	
		}



	}

	/// <summary>
	/// Each enable schedules another LateStart.
	/// </summary>
	void OnEnable()
	{
		Invoke("LateStart", 3);
			

	}


	public void TabActive()
	{

	}

	public void ShowMe()
	{
		string tempTabHolderName = sceneManager.GetComponent<SceneManagement>().activePanel.name;

		// Each tab that is active loses isActive and gets the TabDeselect trigger. buildTab is
		// checked for existence first because it is looked up only in user-made levels.
		if (controlTab.GetComponent<CodePanelCode>().isActive)
		{
			
			controlTab.GetComponent<CodePanelCode>().isActive = false;
			controlTab.GetComponent<CodePanelCode>().myTab.GetComponent<Animator>().SetTrigger("TabDeselect");
		}

		if (motionTab.GetComponent<CodePanelCode>().isActive)
		{

			motionTab.GetComponent<CodePanelCode>().isActive = false;
			motionTab.GetComponent<CodePanelCode>().myTab.GetComponent<Animator>().SetTrigger("TabDeselect");
		}

		if (sensingTab.GetComponent<CodePanelCode>().isActive)
		{

			sensingTab.GetComponent<CodePanelCode>().isActive = false;
			sensingTab.GetComponent<CodePanelCode>().myTab.GetComponent<Animator>().SetTrigger("TabDeselect");
		}

		if (looksTab.GetComponent<CodePanelCode>().isActive)
		{

			looksTab.GetComponent<CodePanelCode>().isActive = false;
			looksTab.GetComponent<CodePanelCode>().myTab.GetComponent<Animator>().SetTrigger("TabDeselect");
		}

		if (objectsTab.GetComponent<CodePanelCode>().isActive)
		{

			objectsTab.GetComponent<CodePanelCode>().isActive = false;
			objectsTab.GetComponent<CodePanelCode>().myTab.GetComponent<Animator>().SetTrigger("TabDeselect");
		}

		if (buildTab && buildTab.GetComponent<CodePanelCode>().isActive)
		{
			
			buildTab.GetComponent<CodePanelCode>().isActive = false;
			buildTab.GetComponent<CodePanelCode>().myTab.GetComponent<Animator>().SetTrigger("TabDeselect");
		}

		isActive = true;
		// The old activePanel has to be moved away before it is replaced below. If this panel was
		// already active, it moves off and then straight back.
		sceneManager.GetComponent<SceneManagement>().activePanel.transform.position = offPosition.position;
		this.gameObject.transform.SetParent(blockHolder.transform);
		this.gameObject.transform.position = panelMainPosition.position;
		sceneManager.GetComponent<SceneManagement>().activePanel = this.gameObject;

		myTab.GetComponent<Animator>().SetTrigger("TabClicked");
		
	}
}
