/*
 * Does the same delayed code panel setup, but starts by itself in Start and finds its programmable
 * object by name. After a 3 second wait the panel moves into TempPanelHolder and may be reloaded
 * from save data. It is registered only if a matching object exists.
 */
using UnityEngine;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;

public class CodePanelSetUp : MonoBehaviour {

	private GameObject sceneManager;
	private GameObject gameManager;

	public GameObject myOffsetCodePos;
	public GameObject myInstMe;
	public GameObject tempPanelHolder;
	public GameObject dropMarker;
	public string panelType;

	// Use this for initialization
	void Start ()
	{
		tempPanelHolder = GameObject.Find("TempPanelHolder");
		myOffsetCodePos = GameObject.Find(panelType+"CodePos");

		StartCoroutine(SetUpCodePanelsNow());
		
	}

	IEnumerator SetUpCodePanelsNow()
	{
		yield return new WaitForSeconds(3);

		transform.position = myOffsetCodePos.transform.position;

		gameObject.tag = "NotObjectCodePanel";

		sceneManager = GameObject.Find("SceneManagment");
		gameManager = GameObject.Find("GameManager");
		gameObject.transform.SetParent(tempPanelHolder.transform);
		GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		
		GetComponentInChildren<CodeBlockLoad>().mySaveFile = name;

		// Blocks tagged Action, MainControl or TempOff are removed before saved data loads. The
		// panel itself is spared because its tag was changed above.
		if (myInstMe.GetComponent<CodeBlockLoad>().hasPreloadedBlocks && gameManager.GetComponent<GameManager>().shouldLoadLevel == true)
		{
				Transform[] tempTransformList = transform.GetComponentsInChildren<Transform>();
				for (int i = 0; i < tempTransformList.Length; i++)
				{

					if (tempTransformList[i].tag == "Action" || tempTransformList[i].tag == "MainControl" || tempTransformList[i].tag == "TempOff")
					{
						Destroy(tempTransformList[i].gameObject);
					}
				}
		}

		if (gameManager.GetComponent<GameManager>().shouldLoadLevel == true)
			yield return StartCoroutine(myInstMe.GetComponent<CodeBlockLoad>().LoadAllData());


		// Every "CodePanel" in the name is removed, so "RobotCodePanel" looks for "Robot"; if
		// nothing matches, the panel is not registered.
		string myObject = gameObject.name.Replace("CodePanel", string.Empty);
		GameObject myLinkedObject = GameObject.Find(myObject);
		if (myLinkedObject)
		{
			myLinkedObject.GetComponent<ProgrammableObject>().myCodeArea = gameObject;
			sceneManager.GetComponent<SceneManagement>().allCodePanels.Add(gameObject);
		}
	}

	public void DisableZoom()
	{
		GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = false;
	}

	public void EnableZoom()
	{
		GameObject.Find("MainCamera").GetComponent<ProCamera2D>().GetComponent<ProCamera2DPanAndZoom>().AllowZoom = true;
	}

}
