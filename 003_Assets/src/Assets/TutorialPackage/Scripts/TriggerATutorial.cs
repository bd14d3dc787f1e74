using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TUIOsharp;
using TUIOsharp.DataProcessors;

public partial class TriggerATutorial : MonoBehaviour {

	public GameObject tutorialToStart;
	public GameObject reserveRemove; //this is so I can decrease the available reserve on a prefab click button - for use with teaching machines

	GameObject sceneManager;
	bool triggered;

	// Use this for initialization
	void Start () {
	}

	IEnumerator WaitForGrounded(GameObject player)
	{	
		print ("wait for "+player.name);
		while (player.GetComponent<PlayerInput>().onGround == false)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Starts the tutorial only once the player is grounded. If reserveRemove is set, it also takes
	/// one from that PrefabClick's reserve.
	/// </summary>
	IEnumerator RunTrigger(GameObject player) {
		yield return StartCoroutine(WaitForGrounded(player));
		tutorialToStart.SetActive(true);
		if (reserveRemove)
		{
			reserveRemove.GetComponent<PrefabClick>().reserve--;
		}
		Invoke ("RemoveThis", 0.75f); //so if we trigger again we don't start the tutorial again
	}

	void OnTriggerEnter2D (Collider2D other) {
		// Only colliders whose parent is tagged "Player" count. triggered stops repeat entries
		// while the delayed deactivation is pending.
		if (!triggered && other.transform.parent && other.transform.parent.tag == "Player")
		{
			triggered = true;
			StartCoroutine(RunTrigger(other.transform.parent.gameObject));
		}
	}

	void RemoveThis() {
		gameObject.SetActive(false);
	}

}
