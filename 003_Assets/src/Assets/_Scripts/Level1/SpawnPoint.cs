/*
 * Spins a spawn marker about the world up axis. It turns rotationDegreesAmount degrees and then
 * stops, unless CheckIfRunning has marked it as the active player's current respawn; in that case
 * the count resets and it keeps spinning.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {

	public bool selected;

	private float totalRotation;
	public bool running = true;
	public float degreesPerSecond = 45f;
	public float rotationDegreesAmount=360;

	// Use this for initialization
	void Start () {
	
	}

	public void CheckIfRunning()
	{

		GameObject sceneManager = GameObject.Find("SceneManagment");
	
		GameObject player = sceneManager.GetComponent<SceneManagement>().activePlayer;

		if(player)
		{

			int currentRespawn = player.GetComponent<ProgrammableObject>().currentRespawn;

			// Compares this object with the first child of the player's current entry in respawns;
			// with no active player, selected is left as it was.
			if(sceneManager.GetComponent<SceneManagement>().respawns[currentRespawn].transform.GetChild(0).gameObject == this.gameObject)
			{

				selected = true;
			
			}
			else
			{
			
				selected = false;
			
			}

		}

	}

	void FixedUpdate()
	{
	
		if(running)
		{
			
			// Example: 45 degrees per second and a 360 degree amount give one full turn in 8
			// seconds.
			if(Mathf.Abs(totalRotation)<Mathf.Abs(rotationDegreesAmount))
			{
				float angle = transform.rotation.eulerAngles.y;
				transform.rotation = Quaternion.AngleAxis(angle+Time.deltaTime*degreesPerSecond, Vector3.up);
				totalRotation+= Time.deltaTime*degreesPerSecond;
			}
			else
			{

				if(selected)
				{
					totalRotation = 0;
				}

			}
			
		}
		
	}

}
