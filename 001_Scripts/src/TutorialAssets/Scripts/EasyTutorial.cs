/*
 * Runs a step-by-step on-screen tutorial in which a MonoBehaviour walks through an array of
 * serializable steps, each with a message, optional sound, cover sprite, pointer target and
 * completion conditions. Each frame, Update either advances through NextStep when the current
 * step's MetConditions returns true, or calls ShowMessage and moves the pointer toward the step's
 * screen position. NextStep marks the finished step skipped, prepares the next one, and hides the
 * panel by playing its appear clip backwards. Update then deactivates the panel when that reversed
 * clip stops, so ShowMessage can reactivate it for the new step. After the last step the component
 * resets its counter and disables itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

/// <summary>
/// Where a step's message panel goes: next to the pointer, at a custom screen fraction, or at one
/// of nine screen anchors mapped to a pivot and a pixel position in AlignMessage.
/// </summary>
[System.Serializable]
public enum Alignment
{
	__FollowPointer_ = 0,
	__Custom_ = 1,
	MiddleCenter = 2,
	MiddleLeft = 3,
	MiddleRight = 4,
	TopCenter = 5,
	TopLeft = 6,
	TopRight = 7,
	BottomCenter = 8,
	BottomLeft = 9,
	BottomRight = 10
}

[System.Serializable]
public class TutorialStep
{
	public string caption;

	public string message;

	public AudioClip sound;

	public Sprite cover;

	public Alignment aligned = Alignment.__FollowPointer_;

	/// <summary>
	/// For __Custom_ this is read by ShowMessage as a screen fraction with y measured from the top;
	/// AlignMessage overwrites it with pixels for the anchored alignments.
	/// </summary>
	public Vector2 messagePosition = new Vector2(0, 0);

	public bool usePointer;

	public GameObject pointObject;

	public bool trackDynamically;

	/// <summary>
	/// Used only when neither usePointer nor __FollowPointer_ applies; it holds screen fractions
	/// with y from the top, e.g. (0.25, 0.1) on 800x600 gives pixel (200, 540).
	/// </summary>
	public Vector2 pointerPosition = new Vector2(0, 0);

	public bool pauseGame = false;

	public float delay = 0;

	public bool skippableDelay;

	public bool waitForClick = false;

	/// <summary>
	/// Fractions of the screen with y measured from the top; an all-zero rect means a click
	/// anywhere counts.
	/// </summary>
	public Rect clickArea = new Rect(0, 0, 0, 0);

	public bool waitForKey;

	public KeyCode key = KeyCode.None;

	public bool waitForInvoke = false;

	/// <summary>
	/// Absolute Time.time before which the step cannot complete; Prepare sets it and Skip zeroes
	/// it.
	/// </summary>
	private float delayTime;

	private bool invoked = false;

	private bool skip = false;

	/// <summary>
	/// Pivot given to the text panel; the default (0, 1) is the top-left corner.
	/// </summary>
	private Vector2 messageAlignment = new Vector2(0, 1);

	private Rect realClickArea;

	public virtual void SetMessageAlignment(Vector2 alignment)
	{
		messageAlignment = alignment;
	}

	public virtual Vector2 GetMessageAlignment()
	{
		return messageAlignment;
	}

	public virtual void AlignMessage()
	{
		if (aligned == Alignment.MiddleCenter)
		{
			messageAlignment = new Vector2(0.5f, 0.5f);
			// Screen.width / 2 is integer division, so odd sizes round down: a width of 801 gives
			// 400.
			messagePosition = new Vector2(Screen.width / 2, Screen.height / 2);
		}
		else if (aligned == Alignment.MiddleLeft)
		{
			messageAlignment = new Vector2(0, 0.5f);
			messagePosition = new Vector2(0, Screen.height / 2);
		}
		else if (aligned == Alignment.MiddleRight)
		{
			messageAlignment = new Vector2(1, 0.5f);
			messagePosition = new Vector2(Screen.width, Screen.height / 2);
		}
		else if (aligned == Alignment.TopCenter)
		{
			messageAlignment = new Vector2(0.5f, 1);
			messagePosition = new Vector2(Screen.width / 2, Screen.height);
		}
		else if (aligned == Alignment.TopLeft)
		{
			messageAlignment = new Vector2(0, 1);
			messagePosition = new Vector2(0, Screen.height);
		}
		else if (aligned == Alignment.TopRight)
		{
			messageAlignment = new Vector2(1, 1);
			messagePosition = new Vector2(Screen.width, Screen.height);
		}
		else if (aligned == Alignment.BottomCenter)
		{
			messageAlignment = new Vector2(0.5f, 0);
			messagePosition = new Vector2(Screen.width / 2, 0);
		}
		else if (aligned == Alignment.BottomLeft)
		{
			messageAlignment = new Vector2(0, 0);
			messagePosition = new Vector2(0, 0);
		}
		else if (aligned == Alignment.BottomRight)
		{
			messageAlignment = new Vector2(1, 0);
			messagePosition = new Vector2(Screen.width, 0);
		}
	}

	/// <summary>
	/// Called by NextStep when this step becomes current. It resets timeScale to 1 because a
	/// previous pauseGame step may have left it at 0, starts the delay clock, and returns the
	/// pointer target that becomes newPosition.
	/// </summary>
	public virtual Vector2 Prepare()
	{
		Time.timeScale = 1;
		delayTime = Time.time + delay;
		if (aligned != Alignment.__FollowPointer_)
		{
			AlignMessage();
		}
		return GetPointerPosition();
	}

	/// <summary>
	/// Every enabled condition must hold in the same frame; a skipped step completes at once.
	/// </summary>
	public virtual bool MetConditions()
	{
		if (skip)
		{
			return true;
		}
		bool res = true;
		if (waitForClick)
		{
			if (!Input.GetMouseButtonDown(0))
			{
				res = false;
			}
			else
			{
				// Converts the top-origin fractional area into the bottom-origin pixels of
				// Input.mousePosition: (0.1, 0.2, 0.3, 0.4) on 1000x500 gives x 100, y
				// (1-0.2-0.4)*500 = 200, width 300, height 200.
				realClickArea = new Rect(clickArea.x * Screen.width, (1 - clickArea.y - clickArea.height) * Screen.height, clickArea.width * Screen.width, clickArea.height * Screen.height);
				if (clickArea != new Rect(0, 0, 0, 0) && !realClickArea.Contains(Input.mousePosition))
				{
					res = false;
				}
			}
		}
		if (waitForKey)
		{
			if (!Input.anyKey)
			{
				res = false;
			}
			else if (key != KeyCode.None && !Input.GetKey(key))
			{
				res = false;
			}
		}
		if (waitForInvoke && !invoked)
		{
			res = false;
		}
		// The delay blocks completion unless the step pauses the game, or the delay is skippable,
		// all other conditions already hold and a key went down this frame.
		if (delayTime > Time.time && !pauseGame && (!skippableDelay || !res || !Input.anyKeyDown))
		{
			res = false;
		}
		return res;
	}

	/// <summary>
	/// Returns screen pixels. UI targets are converted with a null camera, other objects through
	/// Camera.main, and the result stays (0, 0) when there is no target.
	/// </summary>
	public virtual Vector2 GetPointerPosition()
	{
		Vector2 position = default(Vector2);
		if (usePointer || aligned == Alignment.__FollowPointer_)
		{
			if (pointObject)
			{
				if (pointObject.GetComponent<RectTransform>())
				{
					position = RectTransformUtility.WorldToScreenPoint(null, pointObject.transform.position);
				}
				else
				{
					Vector3 pos = Camera.main.WorldToViewportPoint(pointObject.transform.position);
					// Objects with a negative viewport x, y or z leave the position at (0, 0).
					if (pos.x >= 0 && pos.y >= 0 && pos.z >= 0)
					{
						position = Camera.main.WorldToScreenPoint(pointObject.transform.position);
					}
				}
			}
		}
		else
		{
			position.x = Screen.width * pointerPosition.x;
			position.y = Screen.height - (Screen.height * pointerPosition.y);
		}
		return position;
	}

	public virtual void Invoke()
	{
		invoked = true;
	}

	public virtual void Skip()
	{
		skip = true;
		// A skipped step also gets passed over by NextStep's search for the next step.
		delayTime = 0;
	}

	public virtual bool IsSkipped()
	{
		return skip;
	}

	public static Vector2 GetAlignment(Alignment alignment)
	{
		// Static form of the pivots chosen in AlignMessage; __FollowPointer_ and __Custom_ give
		// (0, 0).
		return alignment != Alignment.MiddleCenter ? alignment != Alignment.MiddleLeft ? alignment != Alignment.MiddleRight ? alignment != Alignment.TopCenter ? alignment != Alignment.TopLeft ? alignment != Alignment.TopRight ? alignment != Alignment.BottomCenter ? alignment != Alignment.BottomLeft ? alignment != Alignment.BottomRight ? default(Vector2) : new Vector2(1, 0) : new Vector2(0, 0) : new Vector2(0.5f, 0) : new Vector2(1, 1) : new Vector2(0, 1) : new Vector2(0.5f, 1) : new Vector2(1, 0.5f) : new Vector2(0, 0.5f) : new Vector2(0.5f, 0.5f);
	}

}

[System.Serializable]
public class EasyTutorial : MonoBehaviour
{
	public Image pointer;

	public Image textPanel;

	public Image cover;

	public Text text;

	public bool hidePanel = false;

	public float transitionTime = 0.5f;

	public AnimationClip appearAnimation;

	public float appearSpeed = 1;

	public float disappearSpeed = 2;

	public TutorialStep[] steps = new TutorialStep[0];

	private Vector2 oldPosition;

	private Vector2 newPosition;

	/// <summary>
	/// Seconds since the current pointer move began, divided by transitionTime to get the Lerp
	/// fraction.
	/// </summary>
	private float pointerAnimationOffset;

	/// <summary>
	/// -1 means not started, so the next Update calls NextStep to show the first step.
	/// </summary>
	private int currentStep = -1;

	/// <summary>
	/// Set by NextStep once it is called on the last step; Update then calls EndTutorial.
	/// </summary>
	private bool theEnd = false;

	public string message = "This is a JavaScript code being accessed trough C#.";

	/// <summary>
	/// Checks the required UI references and disables the component if one is missing, hides the
	/// panel, pointer and cover, and adds an AudioSource and an Animation with the appear clip
	/// where they are absent.
	/// </summary>
	public virtual System.Collections.IEnumerator Start()
	{
		// Coroutines keep running on a disabled component, so when EndTutorial restarts this and
		// then disables it, the rest still hides the UI after the frame.
		if (!enabled)
		{
			enabled = true;
		}
		yield return new WaitForEndOfFrame();
		if (textPanel)
		{
			textPanel.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("Tutorial should have TextPanel UI.Image object assigned!  TUTORIAL DISABLED");
			enabled = false;
			yield break;
		}
		if (pointer)
		{
			pointer.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("Tutorial should have Pointer UI.Image object assigned!  TUTORIAL DISABLED");
			enabled = false;
			yield break;
		}
		if (cover)
		{
			cover.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogWarning("There is no Cover UI.Image object assigned for tutorial! Covers will not be dispalyed!");
		}
		if (!text)
		{
			Debug.LogWarning("There is no text UI.Text object assigned for tutorial! Text in messages will not be dispalyed!");
		}
		if (hidePanel)
		{
			// Only the panel's own Image is turned off; its child objects, such as the text, stay
			// visible.
			textPanel.GetComponent<Image>().enabled = false;
		}
		if (steps.Length <= 0)
		{
			Debug.LogError("Please Setup at least one tutorial-step!  TUTORIAL DISABLED");
			enabled = false;
			yield break;
		}
		if (!GetComponent<AudioSource>())
		{
			gameObject.AddComponent<AudioSource>();
		}
		if (appearAnimation)
		{
			if (!textPanel.gameObject.GetComponent<Animation>())
			{
				textPanel.gameObject.AddComponent<Animation>().clip = appearAnimation;
			}
			else if (!textPanel.gameObject.GetComponent<Animation>().clip)
			{
				textPanel.gameObject.GetComponent<Animation>().clip = appearAnimation;
			}
		}
		currentStep = -1;
	}

	public virtual void Update()
	{
		if (currentStep < 0)
		{
			NextStep();
		}
		else if (steps[currentStep].MetConditions() && !theEnd)
		{
			NextStep();
		}
		else
		{
			ShowMessage();
			if (steps[currentStep].trackDynamically)
			{
				newPosition = steps[currentStep].GetPointerPosition();
				if (steps[currentStep].aligned == Alignment.__FollowPointer_)
				{
					// The panel is re-anchored to the moving target only while no appear or
					// disappear clip is playing.
					if (!textPanel.gameObject.GetComponent<Animation>() || (textPanel.gameObject.GetComponent<Animation>() && textPanel.gameObject.GetComponent<Animation>().clip && !textPanel.gameObject.GetComponent<Animation>().isPlaying))
					{
						// The offset is (-w/2, h/2) of the pointer, so the panel lands right of
						// and below the pointer's centre: a 64x64 pointer at (300, 400) puts it at
						// (332, 368).
						AlignMessageOnPointer(newPosition, new Vector2((-pointer.rectTransform.sizeDelta.x) / 2, pointer.rectTransform.sizeDelta.y / 2));
					}
				}
			}
			if (pointer && pointer.gameObject.activeSelf && pointer.transform.position != (Vector3)newPosition)
			{
				pointerAnimationOffset += Time.deltaTime;
				// Lerp clamps its fraction to 1, so after transitionTime seconds the pointer rests
				// on newPosition.
				pointer.transform.position = Vector2.Lerp(oldPosition, newPosition, pointerAnimationOffset / transitionTime);
			}
			if (textPanel && textPanel.gameObject.activeSelf && textPanel.gameObject.GetComponent<Animation>() && textPanel.gameObject.GetComponent<Animation>().clip && !textPanel.gameObject.GetComponent<Animation>().isPlaying)
			{
				// A negative speed means NextStep played the clip backwards to hide the panel.
				// Once it stops, the panel is deactivated and the forward speed restored for the
				// next appearance.
				if (textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed < 0)
				{
					textPanel.gameObject.SetActive(false);
					textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed = appearSpeed;
				}
				else if (steps[currentStep].pauseGame)
				{
					// The game is paused only after the appear clip has finished.
					Time.timeScale = 0;
				}
			}
			if (theEnd)
			{
				EndTutorial();
			}
		}
	}

	/// <summary>
	/// Acts only while the panel is hidden, so text, cover and sound are set once per step. A
	/// follow-pointer step with an active pointer waits until the pointer reaches newPosition.
	/// </summary>
	public virtual void ShowMessage()
	{
		if (textPanel && !textPanel.gameObject.activeSelf)
		{
			if (text)
			{
				text.text = steps[currentStep].message;
			}
			if (GetComponent<AudioSource>())
			{
				GetComponent<AudioSource>().Stop();
			}
			if (cover)
			{
				if (steps[currentStep].cover)
				{
					cover.gameObject.SetActive(true);
					cover.sprite = steps[currentStep].cover;
				}
				else
				{
					cover.gameObject.SetActive(false);
				}
			}
			if (steps[currentStep].aligned != Alignment.__FollowPointer_ || !pointer.gameObject.activeSelf)
			{
				textPanel.rectTransform.pivot = steps[currentStep].GetMessageAlignment();
				textPanel.transform.position = steps[currentStep].messagePosition;
				if (steps[currentStep].aligned == Alignment.__Custom_)
				{
					// Custom positions are screen fractions with y from the top: (0.5, 0.25) on
					// 800x600 gives (400, 450).
					Vector3 position = textPanel.transform.position;
					position.x = Screen.width * steps[currentStep].messagePosition.x;
					textPanel.transform.position = position;
					position = textPanel.transform.position;
					position.y = Screen.height - (Screen.height * steps[currentStep].messagePosition.y);
					textPanel.transform.position = position;
				}
				textPanel.gameObject.SetActive(true);
				if (GetComponent<AudioSource>() && steps[currentStep].sound)
				{
					GetComponent<AudioSource>().PlayOneShot(steps[currentStep].sound);
				}
			}
			else if (pointer.transform.position == (Vector3)newPosition)
			{
				AlignMessageOnPointer(newPosition, new Vector2((-pointer.rectTransform.sizeDelta.x) / 2, pointer.rectTransform.sizeDelta.y / 2));
				textPanel.gameObject.SetActive(true);
				if (GetComponent<AudioSource>() && steps[currentStep].sound)
				{
					GetComponent<AudioSource>().PlayOneShot(steps[currentStep].sound);
				}
			}
		}
	}

	/// <summary>
	/// The outgoing step is marked skipped, so returning to it later through GoToStep lands on the
	/// next unskipped step.
	/// </summary>
	public virtual void NextStep()
	{
		if (currentStep < steps.Length - 1)
		{
			if (currentStep >= 0)
			{
				SkipCurrentStep();
			}
			currentStep++;
			// The search stops at the last index, so the last step is always prepared even if it
			// was skipped.
			while (currentStep < steps.Length - 1 && steps[currentStep].IsSkipped())
			{
				currentStep++;
			}
			newPosition = steps[currentStep].Prepare();
			if (steps[currentStep].aligned == Alignment.__FollowPointer_ || steps[currentStep].usePointer)
			{
				pointer.gameObject.SetActive(true);
				oldPosition = pointer.transform.position;
				// Without a transition, or on a pausing step, the pointer jumps straight to its
				// target.
				if (transitionTime > 0 && !steps[currentStep].pauseGame)
				{
					pointerAnimationOffset = 0;
				}
				else
				{
					pointer.transform.position = newPosition;
				}
			}
			else if (!steps[currentStep].usePointer)
			{
				pointer.gameObject.SetActive(false);
				pointer.transform.position = new Vector2(Screen.width / 2, Screen.height / 2);
			}
		}
		else
		{
			theEnd = true;
		}
		// The outgoing step's panel is hidden, either animated or at once.
		if (textPanel && textPanel.gameObject.activeSelf)
		{
			if (textPanel.gameObject.GetComponent<Animation>() && textPanel.gameObject.GetComponent<Animation>().clip)
			{
				// The clip plays from its end with its speed negated and scaled: speed 1 with
				// disappearSpeed 2 becomes -2.
				textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed = -textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed * disappearSpeed;
				textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].time = textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].length;
				textPanel.gameObject.GetComponent<Animation>().Play(textPanel.gameObject.GetComponent<Animation>().clip.name);
			}
			else
			{
				textPanel.gameObject.SetActive(false);
				// currentStep already points at the new step here, so its pauseGame setting
				// applies at once.
				if (steps[currentStep].pauseGame)
				{
					Time.timeScale = 0;
				}
			}
		}
	}

	/// <summary>
	/// Restarts Start to hide the UI after the frame, resets the counters and disables the
	/// component.
	/// </summary>
	public virtual void EndTutorial()
	{
		StartCoroutine(Start());
		theEnd = false;
		currentStep = -1;
		enabled = false;
	}

	public virtual void SkipCurrentStep()
	{
		steps[currentStep].Skip();
	}

	/// <summary>
	/// Ids at or past steps.Length are ignored.
	/// </summary>
	public virtual void SkipStep(int stepId)
	{
		if (stepId < steps.Length)
		{
			steps[stepId].Skip();
		}
	}

	public virtual void InvokeCurrentStep()
	{
		steps[currentStep].Invoke();
	}

	public virtual void InvokeStep(int stepId)
	{
		if (stepId < steps.Length)
		{
			steps[stepId].Invoke();
		}
	}

	public virtual int GetCurrentStepId()
	{
		return currentStep;
	}

	/// <summary>
	/// Works through NextStep, so the current step is marked skipped and its panel hidden before
	/// stepId is prepared.
	/// </summary>
	public virtual void GoToStep(int stepId)
	{
		if (stepId < steps.Length)
		{
			currentStep = stepId - 1;
			NextStep();
		}
	}

	/// <summary>
	/// Places the panel at pointer - offset, then flips its pivot to keep it on screen. With an
	/// 800-pixel screen, a 300-wide panel and pointer x 600, 900 &gt; 800 sets pivot x to 1 so it
	/// extends left. When it would pass the bottom edge, pivot y becomes 0 and it moves up by
	/// offset.y.
	/// </summary>
	public virtual void AlignMessageOnPointer(Vector2 pointer, Vector2 offset)
	{
		textPanel.rectTransform.position = pointer - offset;
		if (pointer.x + textPanel.rectTransform.rect.width > Screen.width)
		{
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.x = 1;
			textPanel.rectTransform.pivot = pivot;
		}
		else
		{
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.x = 0;
			textPanel.rectTransform.pivot = pivot;
		}
		if (pointer.y - textPanel.rectTransform.rect.height < 0)
		{
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.y = 0;
			textPanel.rectTransform.pivot = pivot;
			Vector3 position = textPanel.rectTransform.position;
			position.y += offset.y;
			textPanel.rectTransform.position = position;
		}
		else
		{
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.y = 1;
			textPanel.rectTransform.pivot = pivot;
		}
	}

}
