/*
 * Keeps the camera on a target through a focus box. The target can move inside the box without
 * moving the camera; the box is pushed by however far the collider pokes out, and that push drives
 * a horizontal look-ahead while height is eased with SmoothDamp, with the camera at z -10.
 * StartLerping hands the camera to a new target by recording its framing for the old and new
 * targets, pausing LateUpdate while FixedUpdate blends between them, then rebuilding the box.
 */
using UnityEngine;

public class SmoothCamera : MonoBehaviour {

	private bool _isLerping;
	private Vector3 _startPosition;
	private Vector3 _endPosition;

	private float _timeStartedLerping;
	public float timeTakenDuringLerp = 1f;
 
	public GameObject target;

	public float verticalOffset;
	public float lookAheadDstX;
	public float lookSmoothTimeX;
	public float verticalSmoothTime;
	public Vector2 focusAreaSize;

	FocusArea focusArea;

	float currentLookAheadX;
	float targetLookAheadX;
	float lookAheadDirX;
	float smoothLookVelocityX;
	float smoothVelocityY;

	/// <summary>
	/// Set once the look-ahead has been cut short, so the reduced goal is computed only on the
	/// first frame the target stops or turns.
	/// </summary>
	bool lookAheadStopped;

	// Use this for initialization
	void Start () {

		focusAreaSize.x = target.GetComponent<BoxCollider2D>().size.x + 4; //+ 4 leaves extra width around the player's hitbox

		print ("target width " + target.GetComponent<BoxCollider2D>().size.x);

		focusArea = new FocusArea (target.GetComponent<BoxCollider2D>().bounds, focusAreaSize);

	}

	public void NewFocus()
	{

		print ("new focus is " + target.name);

		focusAreaSize.x = target.GetComponent<BoxCollider2D>().size.x + 4; //+ 4 leaves extra width around the player's hitbox

		focusArea = new FocusArea (target.GetComponent<BoxCollider2D>().bounds, focusAreaSize);

	}

	public Vector3 GrabTargetPosition()
	{
	
		// Returns the position LateUpdate would use, but it also moves the focus box and the
		// damping state, so each call acts like a follow frame.
		focusArea.Update (target.GetComponent<BoxCollider2D>().bounds);

		Vector2 focusPosition = focusArea.centre + Vector2.up * verticalOffset;

		if (focusArea.velocity.x != 0) {
			lookAheadDirX = Mathf.Sign (focusArea.velocity.x);
			// Mathf.Sign returns 1 for zero, so the velocity is also checked against zero; without
			// that, a standing target would count as moving right.
			if (Mathf.Sign (target.GetComponent<Rigidbody2D>().velocity.x) == Mathf.Sign (focusArea.velocity.x) && target.GetComponent<Rigidbody2D>().velocity.x != 0) {
				lookAheadStopped = false;
				targetLookAheadX = lookAheadDirX * lookAheadDstX;
			} else {
				if (!lookAheadStopped) {
					lookAheadStopped = true;
					// Moves the goal a quarter of the way from the current look-ahead to the full
					// one, then holds it; with lookAheadDstX 4, current 1 and direction 1 the goal
					// is 1.75.
					targetLookAheadX = currentLookAheadX + (lookAheadDirX * lookAheadDstX - currentLookAheadX)/4f;
				}
			}
		}
			
		currentLookAheadX = Mathf.SmoothDamp (currentLookAheadX, targetLookAheadX, ref smoothLookVelocityX, lookSmoothTimeX);

		focusPosition.y = Mathf.SmoothDamp (transform.position.y, focusPosition.y, ref smoothVelocityY, verticalSmoothTime);
		focusPosition += Vector2.right * currentLookAheadX;

		Vector3 home = (Vector3)focusPosition + Vector3.forward * -10;

		return home; 


	}

	void LateUpdate() {

		// Following pauses while the StartLerping blend runs, so FixedUpdate alone places the
		// camera.
		if(!_isLerping)
		{

		focusArea.Update (target.GetComponent<BoxCollider2D>().bounds);

		Vector2 focusPosition = focusArea.centre + Vector2.up * verticalOffset;

			if (focusArea.velocity.x != 0) {
				lookAheadDirX = Mathf.Sign (focusArea.velocity.x);
				if (Mathf.Sign (target.GetComponent<Rigidbody2D>().velocity.x) == Mathf.Sign (focusArea.velocity.x) && target.GetComponent<Rigidbody2D>().velocity.x != 0) {
					lookAheadStopped = false;
					targetLookAheadX = lookAheadDirX * lookAheadDstX;
				} else {
					if (!lookAheadStopped) {
						lookAheadStopped = true;
						targetLookAheadX = currentLookAheadX + (lookAheadDirX * lookAheadDstX - currentLookAheadX)/4f;
					}
				}
			}
			

		currentLookAheadX = Mathf.SmoothDamp (currentLookAheadX, targetLookAheadX, ref smoothLookVelocityX, lookSmoothTimeX);

		focusPosition.y = Mathf.SmoothDamp (transform.position.y, focusPosition.y, ref smoothVelocityY, verticalSmoothTime);
		focusPosition += Vector2.right * currentLookAheadX;

		transform.position = (Vector3)focusPosition + Vector3.forward * -10;
		}

	}

	void OnDrawGizmos() {

		Gizmos.color = new Color (1, 0, 0, .5f);

		Gizmos.DrawCube (focusArea.centre, focusAreaSize);

	}

	public void StartLerping(GameObject currentActive, GameObject newActive)
	{
		_isLerping = true;
		_timeStartedLerping = Time.time;
		
		Vector3 currentActiveRoom = new Vector3(currentActive.transform.position.x, currentActive.transform.position.y, -10);
		Vector3 newActiveRoom = new Vector3(newActive.transform.position.x,newActive.transform.position.y, -10);

		// Taken before target changes, so it frames the old target; NewFocus then rebuilds the box
		// around the new target so the jump is not read as movement.
		_startPosition = GrabTargetPosition();

		target = newActive;

		NewFocus();

		_endPosition = GrabTargetPosition();
		
	}
	
	void FixedUpdate()
	{
		
		if (_isLerping)
		{
			
			float timeSinceStarted = Time.time - _timeStartedLerping;
			// Vector3.Lerp clamps t to 1, so a late tick lands exactly on the end; with
			// timeTakenDuringLerp 1, 0.5 s in is halfway.
			float percentageComplete = timeSinceStarted / timeTakenDuringLerp;
			
			transform.position = Vector3.Lerp(_startPosition, _endPosition, percentageComplete);
			
			if (percentageComplete >= 1.0f)
			{
				_isLerping = false;

				NewFocus();

			}
			
		}
		
	}
	
	//This is the same as in the panning blocks, its what allows the playe to move about within the focus area before the camera starts moving
	struct FocusArea {
		public Vector2 centre;
		public Vector2 velocity;
		float left,right;
		float top,bottom;
		
		/// <summary>
		/// Centres the box horizontally on the target and rests its bottom on the target's bottom
		/// edge, extending size.y upward.
		/// </summary>
		public FocusArea(Bounds targetBounds, Vector2 size) {
			left = targetBounds.center.x - size.x /2;
			right = targetBounds.center.x + size.x /2;
			bottom = targetBounds.min.y;
			top = targetBounds.min.y + size.y;
			
			velocity = Vector2.zero;
			centre = new Vector2((left + right) / 2, (top + bottom) /2);
		}


		
		public void Update(Bounds targetBounds) {
			float shiftX = 0;
			// Example: with right at 5 and the collider's right edge at 5.3, shiftX is 0.3, the
			// box slides 0.3 right and velocity.x becomes 0.3; inside the box nothing moves.
			if (targetBounds.min.x < left) {
				shiftX = targetBounds.min.x - left;
			} else if (targetBounds.max.x > right) {
				shiftX = targetBounds.max.x - right;
			}
			left += shiftX;
			right += shiftX;
			
			float shiftY = 0;
			if (targetBounds.min.y < bottom) {
				shiftY = targetBounds.min.y - bottom;
			} else if (targetBounds.max.y > top) {
				shiftY = targetBounds.max.y - top;
			}
			top += shiftY;
			bottom += shiftY;
			centre = new Vector2((left + right) /2, (top +bottom) /2);
			velocity = new Vector2(shiftX, shiftY);
		}
	}
	
}
