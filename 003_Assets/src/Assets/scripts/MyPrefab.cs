/*
 * Per-object values that SaveAll copies into each saved level record.
 */
using UnityEngine;

public class MyPrefab : MonoBehaviour
{
    public string myPrefabName;
    public int specialValue;
    public string hackValue;
    public Vector3 secondObjectPosition;
    public Vector3 thirdObjectPosition;
}
