using UnityEngine;

// The local player's station: the segments and triggers of the station tutorial find it through Player.
public class PlayerBehaviour : MonoBehaviour {

	public static GameObject Player;

	public TutorialPanel tutorial;

	void Awake ()
	{
		Player = gameObject;
	}
}
