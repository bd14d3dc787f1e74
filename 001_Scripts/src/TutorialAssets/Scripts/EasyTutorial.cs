using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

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

	public Vector2 messagePosition = new Vector2(0, 0);

	public bool usePointer;

	public GameObject pointObject;

	public bool trackDynamically;

	public Vector2 pointerPosition = new Vector2(0, 0);

	public bool pauseGame = false;

	public float delay = 0;

	public bool skippableDelay;

	public bool waitForClick = false;

	public Rect clickArea = new Rect(0, 0, 0, 0);

	public bool waitForKey;

	public KeyCode key = KeyCode.None;

	public bool waitForInvoke = false;

	private float delayTime;

	private bool invoked = false;

	private bool skip = false;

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
		Alignment align = aligned;
		if (align == Alignment.MiddleCenter)
		{
			messageAlignment = new Vector2(0.5f, 0.5f);
			messagePosition = new Vector2(Screen.width / 2, Screen.height / 2);
		}
		else if (align == Alignment.MiddleLeft)
		{
			messageAlignment = new Vector2(0, 0.5f);
			messagePosition = new Vector2(0, Screen.height / 2);
		}
		else if (align == Alignment.MiddleRight)
		{
			messageAlignment = new Vector2(1, 0.5f);
			messagePosition = new Vector2(Screen.width, Screen.height / 2);
		}
		else if (align == Alignment.TopCenter)
		{
			messageAlignment = new Vector2(0.5f, 1);
			messagePosition = new Vector2(Screen.width / 2, Screen.height);
		}
		else if (align == Alignment.TopLeft)
		{
			messageAlignment = new Vector2(0, 1);
			messagePosition = new Vector2(0, Screen.height);
		}
		else if (align == Alignment.TopRight)
		{
			messageAlignment = new Vector2(1, 1);
			messagePosition = new Vector2(Screen.width, Screen.height);
		}
		else if (align == Alignment.BottomCenter)
		{
			messageAlignment = new Vector2(0.5f, 0);
			messagePosition = new Vector2(Screen.width / 2, 0);
		}
		else if (align == Alignment.BottomLeft)
		{
			messageAlignment = new Vector2(0, 0);
			messagePosition = new Vector2(0, 0);
		}
		else if (align == Alignment.BottomRight)
		{
			messageAlignment = new Vector2(1, 0);
			messagePosition = new Vector2(Screen.width, 0);
		}
	}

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

	public virtual bool MetConditions()
	{
		bool res;
		if (skip)
		{
			return true;
		}
		res = true;
		if (waitForClick)
		{
			if (!Input.GetMouseButtonDown(0))
			{
				res = false;
			}
			else
			{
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
		if (!(delayTime <= Time.time) && !pauseGame && (!skippableDelay || (skippableDelay && !res || skippableDelay && !Input.anyKeyDown)))
		{
			res = false;
		}
		return res;
	}

	public virtual Vector2 GetPointerPosition()
	{
		Vector2 pointerPosition = default(Vector2);
		if (usePointer || aligned == Alignment.__FollowPointer_)
		{
			if ((bool)pointObject)
			{
				if ((bool)pointObject.GetComponent(typeof(RectTransform)))
				{
					pointerPosition = RectTransformUtility.WorldToScreenPoint(null, pointObject.transform.position);
				}
				else
				{
					Vector3 pos = Camera.main.WorldToViewportPoint(pointObject.transform.position);
					if (!(pos.x < 0) && !(pos.y < 0) && !(pos.z < 0))
					{
						pointerPosition = (Vector2)Camera.main.WorldToScreenPoint(pointObject.transform.position);
					}
				}
			}
		}
		else
		{
			pointerPosition.x = Screen.width * this.pointerPosition.x;
			pointerPosition.y = Screen.height - (Screen.height * this.pointerPosition.y);
		}
		return pointerPosition;
	}

	public virtual void Invoke()
	{
		invoked = true;
	}

	public virtual void Skip()
	{
		skip = true;
		delayTime = 0;
	}

	public virtual bool IsSkipped()
	{
		return skip;
	}

	public static Vector2 GetAlignment(Alignment alignment)
	{
		Alignment align = alignment;
		Vector2 res = default(Vector2);
		return align != Alignment.MiddleCenter ? align != Alignment.MiddleLeft ? align != Alignment.MiddleRight ? align != Alignment.TopCenter ? align != Alignment.TopLeft ? align != Alignment.TopRight ? align != Alignment.BottomCenter ? align != Alignment.BottomLeft ? align != Alignment.BottomRight ? res : new Vector2(1, 0) : new Vector2(0, 0) : new Vector2(0.5f, 0) : new Vector2(1, 1) : new Vector2(0, 1) : new Vector2(0.5f, 1) : new Vector2(1, 0.5f) : new Vector2(0, 0.5f) : new Vector2(0.5f, 0.5f);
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

	private float pointerAnimationOffset;

	private int currentStep = -1;

	private bool theEnd = false;

	public string message = "This is a JavaScript code being accessed trough C#.";

	public virtual System.Collections.IEnumerator Start()
	{
		if (!enabled)
		{
			enabled = true;
		}
		yield return new WaitForEndOfFrame();
		if ((bool)textPanel)
		{
			textPanel.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("Tutorial should have TextPanel UI.Image object assigned!  TUTORIAL DISABLED");
			enabled = false;
			yield break;
		}
		if ((bool)pointer)
		{
			pointer.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("Tutorial should have Pointer UI.Image object assigned!  TUTORIAL DISABLED");
			enabled = false;
			yield break;
		}
		if ((bool)cover)
		{
			cover.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogWarning("There is no Cover UI.Image object assigned for tutorial! Covers will not be dispalyed!");
		}
		if (!(bool)text)
		{
			Debug.LogWarning("There is no text UI.Text object assigned for tutorial! Text in messages will not be dispalyed!");
		}
		if (hidePanel)
		{
			((Image)textPanel.GetComponent(typeof(Image))).enabled = false;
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
		if ((bool)appearAnimation)
		{
			if (!textPanel.gameObject.GetComponent<Animation>())
			{
				(textPanel.gameObject.AddComponent<Animation>() as Animation).clip = appearAnimation;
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
					if (!textPanel.gameObject.GetComponent<Animation>() || (textPanel.gameObject.GetComponent<Animation>() && textPanel.gameObject.GetComponent<Animation>().clip && !textPanel.gameObject.GetComponent<Animation>().isPlaying))
					{
						AlignMessageOnPointer(newPosition, new Vector2((-pointer.rectTransform.sizeDelta.x) / 2, pointer.rectTransform.sizeDelta.y / 2));
					}
				}
			}
			if ((bool)pointer && pointer.gameObject.activeSelf && pointer.transform.position != (Vector3)newPosition)
			{
				pointerAnimationOffset += Time.deltaTime;
				pointer.transform.position = Vector2.Lerp(oldPosition, newPosition, pointerAnimationOffset / transitionTime);
			}
			if ((bool)textPanel && textPanel.gameObject.activeSelf && (bool)textPanel.gameObject.GetComponent<Animation>() && (bool)textPanel.gameObject.GetComponent<Animation>().clip && !textPanel.gameObject.GetComponent<Animation>().isPlaying)
			{
				if (!(textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed >= 0))
				{
					textPanel.gameObject.SetActive(false);
					textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed = appearSpeed;
				}
				else if (steps[currentStep].pauseGame)
				{
					Time.timeScale = 0;
				}
			}
			if (theEnd)
			{
				EndTutorial();
			}
		}
	}

	public virtual void ShowMessage()
	{
		if ((bool)textPanel && !textPanel.gameObject.activeSelf)
		{
			if ((bool)text)
			{
				text.text = steps[currentStep].message;
			}
			if ((bool)GetComponent<AudioSource>())
			{
				GetComponent<AudioSource>().Stop();
			}
			if ((bool)cover)
			{
				if ((bool)steps[currentStep].cover)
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
					float Xworld = Screen.width * steps[currentStep].messagePosition.x;
					Vector3 position = textPanel.transform.position;
					position.x = Xworld;
					textPanel.transform.position = position;
					float Yworld = Screen.height - (Screen.height * steps[currentStep].messagePosition.y);
					position = textPanel.transform.position;
					position.y = Yworld;
					textPanel.transform.position = position;
				}
				textPanel.gameObject.SetActive(true);
				if ((bool)GetComponent<AudioSource>() && (bool)steps[currentStep].sound)
				{
					GetComponent<AudioSource>().PlayOneShot(steps[currentStep].sound);
				}
			}
			else if (pointer.transform.position == (Vector3)newPosition)
			{
				AlignMessageOnPointer(newPosition, new Vector2((-pointer.rectTransform.sizeDelta.x) / 2, pointer.rectTransform.sizeDelta.y / 2));
				textPanel.gameObject.SetActive(true);
				if ((bool)GetComponent<AudioSource>() && (bool)steps[currentStep].sound)
				{
					GetComponent<AudioSource>().PlayOneShot(steps[currentStep].sound);
				}
			}
		}
	}

	public virtual void NextStep()
	{
		if (currentStep < steps.Length - 1)
		{
			if (currentStep >= 0)
			{
				SkipCurrentStep();
			}
			currentStep++;
			while (currentStep < steps.Length - 1 && steps[currentStep].IsSkipped())
			{
				currentStep++;
			}
			newPosition = steps[currentStep].Prepare();
			if (steps[currentStep].aligned == Alignment.__FollowPointer_ || steps[currentStep].usePointer)
			{
				pointer.gameObject.SetActive(true);
				oldPosition = (Vector2)pointer.transform.position;
				if (!(transitionTime <= 0) && !steps[currentStep].pauseGame)
				{
					pointerAnimationOffset = 0;
				}
				else
				{
					pointer.transform.position = (Vector3)newPosition;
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
		if ((bool)textPanel && textPanel.gameObject.activeSelf)
		{
			if ((bool)textPanel.gameObject.GetComponent<Animation>() && (bool)textPanel.gameObject.GetComponent<Animation>().clip)
			{
				textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed = -textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].speed * disappearSpeed;
				textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].time = textPanel.gameObject.GetComponent<Animation>()[textPanel.gameObject.GetComponent<Animation>().clip.name].length;
				textPanel.gameObject.GetComponent<Animation>().Play(textPanel.gameObject.GetComponent<Animation>().clip.name);
			}
			else
			{
				textPanel.gameObject.SetActive(false);
				if (steps[currentStep].pauseGame)
				{
					Time.timeScale = 0;
				}
			}
		}
	}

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

	public virtual void GoToStep(int stepId)
	{
		if (stepId < steps.Length)
		{
			currentStep = stepId - 1;
			NextStep();
		}
	}

	public virtual void AlignMessageOnPointer(Vector2 pointer, Vector2 offset)
	{
		((Transform)textPanel.rectTransform).position = pointer - offset;
		if (!(pointer.x + textPanel.rectTransform.rect.width <= Screen.width))
		{
			int pX = 1;
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.x = pX;
			textPanel.rectTransform.pivot = pivot;
		}
		else
		{
			int pX = 0;
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.x = pX;
			textPanel.rectTransform.pivot = pivot;
		}
		if (!(pointer.y - textPanel.rectTransform.rect.height >= 0))
		{
			int pY = 0;
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.y = pY;
			textPanel.rectTransform.pivot = pivot;
			float newY = ((Transform)textPanel.rectTransform).position.y + offset.y;
			Vector3 position = ((Transform)textPanel.rectTransform).position;
			position.y = newY;
			((Transform)textPanel.rectTransform).position = position;
		}
		else
		{
			int pY = 1;
			Vector2 pivot = textPanel.rectTransform.pivot;
			pivot.y = pY;
			textPanel.rectTransform.pivot = pivot;
		}
	}

	public virtual void Main()
	{
	}

}
