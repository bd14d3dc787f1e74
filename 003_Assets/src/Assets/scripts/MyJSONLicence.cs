/*
 * Holds the order_id field of the licence reply, which LoginBox.Validate reads with JsonUtility.
 */
using UnityEngine;

[System.Serializable]
public class MyJSONLicence
{
	public string order_id;
}
