/*
 * Turns a trigger into a hazard. When a child collider of a Player-tagged object enters outside
 * editor mode, a coroutine freezes that player and this object's parent, plays the hit clip,
 * shakes the camera, respawns the player and restores movement. The hitDone flag blocks further
 * hits until half a second after the respawn.
 */
using UnityEngine;
using System.Collections;

public class BotHitter : MonoBehaviour {

	private bool hitDone;

	public AudioClip hit;

	private GameObject sceneManager;

	// Use this for initialization
	void Start () {

		sceneManager = GameObject.Find("SceneManagment");

	}

	IEnumerator WaitDie(GameObject player)
	{

		player.GetComponent<PlayerInput>().runSpeed = 0;
		player.GetComponent<PlayerInput>().currentSpeed = 0;
		player.GetComponent<PlayerInput>().jumpHeight = 0;

		// Both this object's parent and the player lose movement, so neither can act until the
		// respawn.
		transform.parent.gameObject.GetComponent<PlayerInput>().iCanMove = false;
		player.GetComponent<PlayerInput>().iCanMove = false;

		GetComponent<AudioSource>().clip = hit;

		GetComponent<AudioSource>().Play();

		float audioLength = GetComponent<AudioSource>().clip.length;
		yield return new WaitForSeconds(audioLength);

		GameObject.Find("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>().Shake ();

		player.GetComponent<ProgrammableObject>().RespawnMe();

		player.GetComponent<PlayerInput>().iCanMove = true;
		transform.parent.gameObject.GetComponent<PlayerInput>().iCanMove = true;

		yield return new WaitForSeconds(0.5f);

		hitDone = false;

	}


	void OnTriggerEnter2D(Collider2D other)
	{

		// Only the collider's parent is checked for the tag, so a collider with no parent is
		// ignored.
		if(other.transform.parent)
		{

			if (other.transform.parent.gameObject.tag == "Player" && hitDone == false && !sceneManager.GetComponent<SceneManagement>().editorModeActive) 
			{

				hitDone = true;

				StartCoroutine(WaitDie(other.transform.parent.gameObject));

			}

		}

	}


}
