/*
 * Slides this object 8 units along its local left over 4 seconds each time TriggerAction runs,
 * switching between the open and closed positions. On the first trigger, it also disables the
 * player's input, zeroes its run speed and jump height, and points the ProCamera2D camera at this
 * object with smoothing. When that first slide ends, the camera returns to the active player,
 * input is re-enabled, and smoothing drops to zero two seconds later.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class TriggerActionScript : MonoBehaviour {
		
	private float lerpTime = 4.0f;
	private float moveDistance = 8.0f;
	private float currentLerpTime;

	private Vector3 startPos;
	private Vector3 openPos;
	private Vector3 closedPos;
	private Vector3 endPos;

	public bool firstTime = true;

	GameObject hitObject;

	public GameObject manager;

	bool originalHorizMove;
	bool originalVertMove;

	public bool open;
	public bool running;

	// Use this for initialization
	protected void Start ()
	{
		startPos = transform.position;
		closedPos = transform.position;

		// The open position is 8 units opposite the object's right axis from where it started.
		openPos = transform.position - transform.right * moveDistance;
	}

	void SmoothReset()
	{
		// Smoothing set to 0 here is applied two seconds after the camera is handed back to the
		// player.
		GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().HorizontalFollowSmoothness = 0;
		GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().VerticalFollowSmoothness = 0;

	}

	public void TriggerAction(GameObject collided)
	{
		hitObject = collided;
		// The first call sets open to true, so the object slides to the open position. Later calls
		// alternate between the two positions.
		open = !open;
		if (firstTime) {

			GameObject activeCharacter = manager.GetComponent<SceneManagement> ().activePlayer;


			originalHorizMove = hitObject.GetComponent<PlayerInput> ().canMoveHorizontally;
			originalVertMove = hitObject.GetComponent<PlayerInput> ().canMoveVertically;

			hitObject.GetComponent<PlayerInput> ().enabled = false;

			hitObject.GetComponent<PlayerInput> ().runSpeed = 0f;

			hitObject.GetComponent<PlayerInput> ().jumpHeight = 0f;

			// Get the ProCamera2D component
			GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().HorizontalFollowSmoothness = 0.15f;
			GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().VerticalFollowSmoothness = 0.15f;




			GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().AddCameraTarget (transform);
			// The camera follows this object instead of the player while it slides.
			GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().RemoveCameraTarget (activeCharacter.transform);
		}

		if (!open) {
			// Each slide starts from the current position and restarts the timer, so a trigger
			// mid-slide reverses smoothly from where the object is.
			startPos = transform.position;
			endPos = closedPos;
			currentLerpTime = 0;
			running = true;
		} else {
			startPos = transform.position;
			endPos = openPos;
			currentLerpTime = 0;
			running = true;
		}
	}

	// Update is called once per frame
	protected void Update ()
	{
		if (running) {
			currentLerpTime += Time.deltaTime;
			// Clamping keeps the fraction at most 1, so the slide ends exactly on endPos.
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				running = false;
				if (firstTime) {

					GameObject activeCharacter = manager.GetComponent<SceneManagement> ().activePlayer;

					GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().AddCameraTarget (activeCharacter.transform);
					GameObject.Find ("MainCamera").GetComponent<ProCamera2D> ().RemoveCameraTarget (transform);

					Invoke ("SmoothReset", 2f);
					firstTime = false;

					hitObject.GetComponent<PlayerInput> ().enabled = true;

				}


			}
			// Linear progress: after 2 of 4 seconds the object is halfway between startPos and
			// endPos.
			float perc = currentLerpTime / lerpTime;
			transform.position = Vector3.Lerp (startPos, endPos, perc);

		}
	}
}
