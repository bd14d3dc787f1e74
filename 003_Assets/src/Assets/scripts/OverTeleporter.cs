/*
 * Keeps this object over the teleporter on screen by moving it, every frame, to the teleporter's
 * screen-space position while keeping its own original z.
 */
using UnityEngine;

public class OverTeleporter : MonoBehaviour
{
    public Transform teleporter;

    private float oldZ;

    void Start()
    {
        oldZ = transform.position.z;
        transform.position = Camera.main.WorldToScreenPoint(teleporter.position);
        // `WorldToScreenPoint` puts the distance from the camera in z, so z is restored to the
        // value saved at start.
        transform.position = new Vector3(transform.position.x, transform.position.y, oldZ);
    }

    void Update()
    {
        transform.position = Camera.main.WorldToScreenPoint(teleporter.position);
        transform.position = new Vector3(transform.position.x, transform.position.y, oldZ);
    }
}
