/*
 * Creates a code panel for the object this script sits on when the scene starts. Start looks up
 * the scene manager and code area by name, and LoadFromPrefab places a panel from the prefab under
 * the code area and gives it to the object's ProgrammableObject. In user-made levels the panel
 * also gets the object's prefab name and sprite before its setup runs.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GenerateCodePanel : MonoBehaviour
{
	public GameObject myCodePanelPrefab;
	public GameObject myCodePanel;
	public GameObject codePanelParent;
	public GameObject sceneMgr;
	public Sprite codePanelImage;

	void Start()
	{
		sceneMgr = GameObject.Find ("SceneManagment");
		codePanelParent = GameObject.Find ("CodeArea");
		LoadFromPrefab ();
	}

	//Used to load an instance of a code panel from the prefab code panel.
	void LoadFromPrefab()
	{
		myCodePanel = Instantiate (myCodePanelPrefab, transform.position, Quaternion.identity) as GameObject;
		// Passing false keeps the prefab's local layout under the code area instead of its world
		// position.
		myCodePanel.transform.SetParent (codePanelParent.transform, false);
		myCodePanel.name = gameObject.name + "CodePanel";
		GetComponent<ProgrammableObject> ().myCodeArea = myCodePanel;
		if (sceneMgr.GetComponent<SceneManagement>().isUserMadeLevel) {
			string tempName = GetComponent<MyPrefab> ().myPrefabName;
			myCodePanel.GetComponent<CodePanelPrefabSetUp> ().panelType = tempName;
			//pull in the new image
			myCodePanel.GetComponent<CodePanelPrefabSetUp>().codePanelImage.GetComponent<Image>().sprite = codePanelImage;
			myCodePanel.GetComponent<CodePanelPrefabSetUp> ().BeginSetUp(gameObject);
		}
	}
}
