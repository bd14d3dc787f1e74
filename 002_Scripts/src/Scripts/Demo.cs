/*
 * Links a cargo demo to a step-based tutorial. Update polls the tutorial step each frame to unlock
 * mouse look, the buttons and restart. It also raycasts clicks onto the red and green buttons,
 * which turn suction on or off. SuckingCargo drives the door, sound, alarm and every tracked cargo
 * body. GenerateCargo spawns cargo at the hatch and can move the tutorial forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Demo : MonoBehaviour
{
	public Behaviour mouseLook;

	public EasyTutorial tutorial;

	public GameObject redButton;

	public GameObject greenButton;

	public GameObject alarm;

	public GameObject cargoHolder;

	public GameObject door;

	public GameObject hatch;

	public GameObject cargoPrefab;

	public Text text;

	public Button buttonRestart;

	private int newCargoAmount;

	/// <summary>
	/// Filled by Start from cargoHolder's children and extended by GenerateCargo, so spawned cargo
	/// is also affected by suction.
	/// </summary>
	private List<ConstantForce> cargo = new List<ConstantForce>();

	public virtual void Start()
	{
		if (cargoHolder)
		{
			for (int i = 0; i < cargoHolder.transform.childCount; i++)
			{
				cargo.Add(cargoHolder.transform.GetChild(i).GetComponent<ConstantForce>());
			}
		}
		// Mouse look stays off until the tutorial reaches step 5.
		mouseLook.enabled = false;
	}

	public virtual void Update()
	{
		if (tutorial.GetCurrentStepId() == 5)
		{
			mouseLook.enabled = true;
			redButton.GetComponent<Collider>().enabled = true;
		}
		// Clicks count only past step 5, and a ray from the mouse position decides which button
		// collider was hit.
		if (tutorial.GetCurrentStepId() > 5 && Input.GetMouseButtonDown(0))
		{
			RaycastHit raycastHit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out raycastHit))
			{
				if (raycastHit.collider == redButton.GetComponent<Collider>())
				{
					// Disabling the red collider blocks repeat presses, while enabling the green
					// one allows stopping suction.
					redButton.GetComponent<Collider>().enabled = false;
					redButton.GetComponent<Animation>().enabled = true;
					greenButton.GetComponent<Collider>().enabled = true;
					tutorial.InvokeStep(6);
					SuckingCargo(true);
				}
				if (raycastHit.collider == greenButton.GetComponent<Collider>())
				{
					greenButton.GetComponent<Collider>().enabled = false;
					greenButton.GetComponent<Animation>().enabled = true;
					SuckingCargo(false);
					tutorial.SkipCurrentStep();
					tutorial.GoToStep(12);
				}
			}
		}
		if (tutorial.GetCurrentStepId() == 11)
		{
			greenButton.SetActive(true);
		}
		if (tutorial.GetCurrentStepId() > 13)
		{
			buttonRestart.gameObject.SetActive(true);
		}
	}

	public virtual void SuckingCargo(bool enable)
	{
		if (enable)
		{
			door.GetComponent<Animation>().enabled = enable;
		}
		else if (door.GetComponent<Animation>()[door.GetComponent<Animation>().clip.name].speed > 0)
		{
			// Runs only if the door clip plays forward: speed -1 starting at its length plays the
			// door back closed.
			door.GetComponent<Animation>()[door.GetComponent<Animation>().clip.name].speed = -1;
			door.GetComponent<Animation>()[door.GetComponent<Animation>().clip.name].time = door.GetComponent<Animation>()[door.GetComponent<Animation>().clip.name].length;
			door.GetComponent<Animation>().Play(door.GetComponent<Animation>().clip.name);
		}
		door.GetComponent<AudioSource>().enabled = enable;
		alarm.SetActive(enable);
		for (int i = 0; i < cargo.Count; i++)
		{
			cargo[i].enabled = enable;
			// Gravity is the inverse of the force, so sucked cargo is moved by the force alone and
			// falls again when suction stops.
			cargo[i].GetComponent<Rigidbody>().useGravity = !enable;
		}
	}

	public virtual void GenerateCargo()
	{
		GameObject newCargo = Instantiate(cargoPrefab, hatch.transform.position, cargoPrefab.transform.rotation);
		newCargo.transform.SetParent(cargoHolder.transform);
		cargo.Add(newCargo.GetComponent<ConstantForce>());
		newCargoAmount++;
		if (text)
			text.text = "Added cargo amount:  " + newCargoAmount.ToString();
		// For example, the fifth spawn while the step is below 6 jumps to step 5, which unlocks
		// mouse look.
		if (newCargoAmount >= 5 && tutorial.GetCurrentStepId() < 6)
		{
			tutorial.GoToStep(5);
		}
	}

	public virtual void Restart()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
