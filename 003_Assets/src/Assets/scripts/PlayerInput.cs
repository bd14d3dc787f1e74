/*
 * Moves a character or platform with a `CharacterController` each `LateUpdate`, then picks an
 * animation by `animationType`. The flags `canMoveHorizontally`, `canMoveVertically` and `canJump`
 * gate movement, as do `runSpeed` and `jumpHeight`. Standing on ground, or having a `myCarrier`
 * set by `ObjectGrabber`, resets jumps and holds the body down. In the air, gravity accumulates.
 * Horizontal speed eases toward its target at `acceleration` units per second. Ground state is
 * mirrored into `ProgrammableObject.touchingGround`.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(CharacterController))]
public class PlayerInput : MonoBehaviour
{
    public bool iCanMove = true;
    public float gravity = 20f;
    public float runSpeed = 12f;
    public float acceleration = 30f;
    public float jumpHeight = 12f;
    public int jumpsAllowed = 2;
    public float moveDelay = 0.5f;

    public Transform Body;

    public AudioClip walkStep;
    public AudioClip runStep;

    public string animationType;
    public GameObject sceneMgr;
    public bool noSlow;

    public bool isJumper = false;

    private bool straightUp = false;

    public bool onGround, hasAnimation;

    [SpineAnimation]
    private SkeletonAnimation skeletonAnimation;

    private float extraSpeed;
    public float currentSpeed;

    private CharacterController _characterController;
    private Vector3 amountToMove;

    private int totalJumps;
    public bool canJump;

    /// <summary>
    /// Set by `ObjectGrabber` to the moving object the body rides. While non-null, the body counts
    /// as grounded.
    /// </summary>
    public GameObject myCarrier;

    public bool bodyFixed = false;

    /// <summary>
    /// Keeps its last value while `canMoveHorizontally` is false, so speed keeps easing toward the
    /// old target.
    /// </summary>
    private float targetSpeed;

    public bool canMoveHorizontally;
    public bool canMoveVertically;

    public bool isMovingRight = false;

    void Start()
    {
        sceneMgr = GameObject.Find("SceneManagment");
        extraSpeed = 0.0f;
        _characterController = GetComponent<CharacterController>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    void LateUpdate()
    {
        // When `iCanMove` is false, movement is skipped, but the animations below still run.
        if (iCanMove)
		{
	        if ((_characterController.collisionFlags & CollisionFlags.CollidedBelow) != 0 || myCarrier != null)
	        {
	            // A small downward push keeps the controller touching the ground, so
	            // `CollidedBelow` stays set on the next move.
	            amountToMove.y = -1;
	            totalJumps = 0;
	            extraSpeed = 0f;
	            onGround = true;
	            GetComponent<ProgrammableObject>().touchingGround = true;
	        }
	        else
	        {
	            // Gravity adds downward speed each frame it is airborne. For example, 20 × 0.02 s
	            // = 0.4 per frame.
	            amountToMove.y -= gravity * Time.smoothDeltaTime;
	            onGround = false;
	            GetComponent<ProgrammableObject>().touchingGround = false;
	        }
	
	        // Each jump consumes `canJump` and counts against `jumpsAllowed`. With the default of
	        // 2, a second jump works in the air. The controller is re-enabled, because
	        // `ObjectGrabber` may have turned it off.
	        if (isJumper && canJump)
	        {
				if(totalJumps < jumpsAllowed)
	            {
					canJump = false;
					_characterController.enabled = true;
					totalJumps++;
					amountToMove.y = jumpHeight;
	            }
	        }
	
	        // Non-jumpers that can move vertically, such as platforms, move at `jumpHeight` as a
	        // constant vertical speed each frame.
	        if(canMoveVertically && !isJumper)
	        {
	            amountToMove.y = jumpHeight;
	        }
	
	        if(canMoveHorizontally)
	        {
	            targetSpeed = runSpeed + extraSpeed;
	        }
	
	        currentSpeed = IncrementTowards(currentSpeed, targetSpeed, acceleration);
	
	        transform.rotation = Quaternion.identity;
	        // Pulls the body back toward z = 0 by 5% of its offset per unit of time.
	        if (transform.position.z != 0.0f)
	        {
	            amountToMove.z = -transform.position.z * 0.05f;
	        }
	
	        amountToMove.x = currentSpeed;
	
	        // Faces the body along its movement by flipping the sign of its x scale.
	        if (!bodyFixed && amountToMove.x != 0.0f)
	        {
	            transform.localScale = new Vector2(Mathf.Sign(amountToMove.x) * Mathf.Abs(transform.localScale.x), transform.localScale.y);
	        }

	        // Disabled while `ObjectGrabber` has swapped the controller for a `BoxCollider`.
	        if(_characterController.enabled)
	        	_characterController.Move(amountToMove * Time.smoothDeltaTime);
		}

		if (hasAnimation)
		{
			switch (animationType)
			{
			case "person":
				this.PersonAnimation();
				break;
			case "platform":
				this.PlatformAnimation();
				break;
			case "mini-bot":
				this.MiniBotAnimation();
					break;
			}
		}
	}

    //Increments towards a target
    private float IncrementTowards(float n, float target, float a)
    {
        if (n == target)
        {
            return n;
        }

        // Steps toward the target by `a` × delta time and snaps to the target on overshoot. For
        // example, n = 11.8, target = 12, step 0.6 gives 12.4. The sign of the difference flips,
        // so 12 is returned.
        var dir = Mathf.Sign(target - n);
        n += a * Time.smoothDeltaTime * dir;
        return (dir == Mathf.Sign(target - n)) ? n : target;
    }

    /// <summary>
    /// Sets the walk, run and jump animations and footstep sounds. Speeds up to 5 walk and faster
    /// ones run. The highlight is hidden while moving.
    /// </summary>
    private void PersonAnimation()
    {
        if (currentSpeed != 0)
        {
			GetComponent<ProgrammableObject>().myHighlight.SetActive(false);
            if (!GetComponent<AudioSource>().isPlaying)
                GetComponent<AudioSource>().Play();
            if (!onGround)
            {
				GetComponent<AudioSource>().clip = null;
				skeletonAnimation.AnimationName = "runing-jump";
            }
            else
            {
                if (Mathf.Abs(currentSpeed) > 0 && Mathf.Abs(currentSpeed) <= 5 && skeletonAnimation.AnimationName != "walk")
                {
                    skeletonAnimation.AnimationName = "walk";
                    GetComponent<AudioSource>().clip = walkStep;
                }
                if (Mathf.Abs(currentSpeed) > 5 && skeletonAnimation.AnimationName != "runing")
                {
                    skeletonAnimation.AnimationName = "runing";
                    GetComponent<AudioSource>().clip = runStep;
                }
            }
        }
        else
        {
            if (onGround)
            {
                // `straightUp` is set in the air while standing still, so landing plays a single
                // step sound.
                if(straightUp)
                {
                    straightUp = false;
                    GetComponent<AudioSource>().PlayOneShot(walkStep, 1.0f);
                }
                StartCoroutine(checkForSlowDown());
            }
            else
            {
                GetComponent<AudioSource>().clip = null;
                straightUp = true;
                skeletonAnimation.AnimationName = "straight-jump";
            }
        }
    }

    /// <summary>
    /// Runs at once up to its only yield. When stopped, it sets idle and shows the highlight if
    /// this object's code area is the active panel.
    /// </summary>
    IEnumerator checkForSlowDown()
    {
        if (currentSpeed == 0)
        {
            {
                noSlow = false;
                skeletonAnimation.AnimationName = "idle";
                if (sceneMgr.GetComponent<SceneManagement>().activeCodePanel == GetComponent<ProgrammableObject>().myCodeArea)
                {
                    GetComponent<ProgrammableObject>().myHighlight.SetActive(true);
                }
            }
        }

        yield return null;
    }
    
    //Delayed switches from a moving state to the platform's idle animation
    void PlatformAnimPauseVert()
    {
        // Runs 0.5 s after being scheduled and checks again, so a brief stop does not switch to
        // idle.
        if (jumpHeight == 0)
        {
            skeletonAnimation.AnimationName = "idle-up-down";
        }
    }
    
    void PlatformAnimPauseHoriz()
    {
        if (currentSpeed == 0)
        {
            skeletonAnimation.AnimationName = "idle-left-right";
        }
    }

    /// <summary>
    /// Sets the platform animation only while powered. Direction comes from the sign of
    /// `jumpHeight` or `currentSpeed`.
    /// </summary>
    private void PlatformAnimation()
    {
        if (GetComponent<PowerScript>().powerState)
        {
            if(canMoveVertically)
            {
                if (jumpHeight > 0 && skeletonAnimation.AnimationName != "moving-up")
                {
                    skeletonAnimation.AnimationName = "moving-up";
                }
                else if (jumpHeight < 0 && skeletonAnimation.AnimationName != "moving-down")
                {
                    skeletonAnimation.AnimationName = "moving-down";
                }
                else if (jumpHeight == 0 && skeletonAnimation.AnimationName != "idle-up-down")
                {
                    Invoke("PlatformAnimPauseVert", 0.5f);
                }
            }
			if(canMoveHorizontally)
            {
                if (currentSpeed > 0 && skeletonAnimation.AnimationName != "moving-right")
                {
                    skeletonAnimation.AnimationName = "moving-right";
                }
                else if (currentSpeed < 0 && skeletonAnimation.AnimationName != "moving-left")
                {
                    skeletonAnimation.AnimationName = "moving-left";
                }
                else if (currentSpeed == 0 && skeletonAnimation.AnimationName != "idle-left-right")
                {
                    Invoke("PlatformAnimPauseHoriz", 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Drives the Animator's `isMoving` flag from whether horizontal speed is non-zero.
    /// </summary>
    private void MiniBotAnimation()
    {
        if (currentSpeed != 0)
        {
            GetComponent<Animator>().SetBool("isMoving", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("isMoving", false);
        }
    }
}
