/*
 * Keeps this object 10 units above another object each physics step, once BlockToFollow has
 * supplied that object and turned movement on.
 */
using UnityEngine;




public class BlockFollow : MonoBehaviour {

    GameObject myParent;

    public bool canMove;



    void Start () {



	}

    void FixedUpdate()
    {

        if (canMove) {

            Vector3 parentPos = myParent.transform.position;

            // x and z copy the parent; only y is offset.
            Vector3 newPos = new Vector3(parentPos.x, myParent.transform.position.y + 10.0f, myParent.transform.position.z);

            transform.position = newPos;

        }

    }



    public void BlockToFollow(GameObject myNewParent) {

        myParent = myNewParent;

        canMove = true;

    }

}
