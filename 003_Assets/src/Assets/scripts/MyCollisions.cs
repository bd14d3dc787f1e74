/*
 * Keeps a list of the names held in the `myCollidingObject` field of every other `MyCollisions`
 * object whose 2D trigger currently overlaps this one. Names are added on trigger enter and
 * removed on trigger exit. Since entries are names, two overlapping objects whose
 * `myCollidingObject` share a name give one entry, and the first of them to leave removes it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class MyCollisions : MonoBehaviour
{
    public GameObject myCollidingObject;
    bool isColliding;
    /// <summary>
    /// Never holds the same name twice, because enter checks `Contains` before adding.
    /// </summary>
    public List<String> collidingObjects = new List<String>();

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Colliders without a `MyCollisions` component are ignored on both enter and exit.
        if (other.gameObject.GetComponent<MyCollisions>())
        {
            if (collidingObjects.Count > 0)
            {
                if (!collidingObjects.Contains(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name))
                {
                    collidingObjects.Add(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name);
                }
            }
            else
            {
                collidingObjects.Add(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<MyCollisions>())
        {
            if (collidingObjects.Count > 0 && collidingObjects.Contains(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name))
            {
                collidingObjects.Remove(other.gameObject.GetComponent<MyCollisions>().myCollidingObject.name);
            }
        }
    }
}
