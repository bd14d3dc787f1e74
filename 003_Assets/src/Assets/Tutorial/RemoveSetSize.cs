/*
 * On trigger entry, freezes the player and strips the ChangeSize(Clone) block from its controller.
 * It then resets the player's x and y scale to 1 and plays clip1. Activate restores movement after
 * the clip plus one second, and RemoveThis destroys this object 0.75 seconds after that.
 */
using UnityEngine;

public class RemoveSetSize : MonoBehaviour
{


    public GameObject player;
    GameObject controlParent;



    public AudioClip clip1;

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter2D()
    {
        player.GetComponent<PlayerInput>().runSpeed = 0;
        player.GetComponent<PlayerInput>().currentSpeed = 0;
        player.GetComponent<PlayerInput>().jumpHeight = 0;
        player.GetComponent<PlayerInput>().iCanMove = false;
        player.GetComponent<CharacterController>().enabled = false;
        //remove the change size block
        GameObject p = GameObject.Find("ChangeSize(Clone)");
        controlParent = p.GetComponent<DragAndSnap>().myController;
        // Destroy takes effect at the end of the frame, so p can still be removed from the
        // controller's action list and RemoveCodeBlocks runs on the updated list.
        Destroy(p);
        controlParent.GetComponent<CodeBlockDrag>().myActionChildren.Remove(p);
        controlParent.GetComponent<CodeBlockDrag>().RemoveCodeBlocks();
        player.transform.localScale = new Vector3(1, 1, player.transform.localScale.z);

        GetComponent<AudioSource>().clip = clip1;
        GetComponent<AudioSource>().Play();
        float audioLength = GetComponent<AudioSource>().clip.length;

        Invoke("Activate", audioLength + 1);
    }

    void Activate()
    {
        Invoke("RemoveThis", 0.75f);
        player.GetComponent<PlayerInput>().iCanMove = true;
        player.GetComponent<CharacterController>().enabled = true;
    }

    void RemoveThis()
    {
        Destroy(this.gameObject);
    }
}
