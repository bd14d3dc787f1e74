using UnityEngine;

public class RemovePowerReserve : MonoBehaviour
{
    public GameObject powerIcon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D()
    {
        // Any trigger entry empties the power icon's reserve.
        powerIcon.GetComponent<PrefabClick>().reserve = 0;
    }
}
