/*
 * When a collider whose parent is a player enters this trigger while that player's jumpHeight is
 * under 25, waits for the player to land and then activates tutorialToStart.
 */
using UnityEngine;
using System.Collections;

public class TeachJumpHeight : MonoBehaviour
{
    public GameObject tutorialToStart;
    GameObject sceneManager;
    GameObject playerY;

    // Use this for initialization
    void Start()
    {
        sceneManager = GameObject.Find("SceneManagment");


    }

    IEnumerator WaitForGrounded(GameObject player)
    {

        print("wait for " + player.name);
        while (!player.GetComponent<PlayerInput>().onGround)
        {
            yield return null;
        }
    }

    IEnumerator RunTrigger(GameObject player)
    {
        yield return StartCoroutine(WaitForGrounded(player));

        tutorialToStart.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {


        // The check reads the collider's parent, so a jumpHeight of 20 passes and 25 does not.
        // Each qualifying entry starts its own wait.
        if (other.transform.parent.tag == "Player" && other.transform.parent.GetComponent<PlayerInput>().jumpHeight < 25f)
        {


            StartCoroutine(RunTrigger(other.transform.parent.gameObject));
        }

    }



    void RemoveThis()
    {
        gameObject.SetActive(false);
    }

}
