using UnityEngine;

public class PlatformHit : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        //If platform's sensor detects a hit, then set the speed to 0!
        print("hitty platform");
        // Any entering collider stops the PlayerInput on this object or a parent.
        GetComponentInParent<PlayerInput>().runSpeed = 0.0f;
    }
}
