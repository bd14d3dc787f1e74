/*
 * Plays a voiced walkthrough. StartInstructions disables its button, fires "beginInstructions" and
 * starts two coroutines that run in parallel: one switches Loop to "runing" after loopRunDelay,
 * the other plays four clips in turn. After the last clip and a pause, the button is enabled again
 * and "endInstructions" fires.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class InstructionsRun : MonoBehaviour {

	public Animator anim;
	public GameObject Loop;
	public AudioClip[] instructions;
	public float loopRunDelay;
	AudioSource audio;
	
	void Start () {
		audio = GetComponent<AudioSource>();
	}

	public void StartInstructions(){
		GetComponent<Button>().interactable = false;
		anim.SetTrigger("beginInstructions");
		StartCoroutine(TimedAnims());
  		StartCoroutine(TimedVoice());
	}

	/// <summary>
	/// Each wait is the clip's length plus a 2 to 3 second gap, so instructions needs at least four
	/// clips.
	/// </summary>
	IEnumerator TimedVoice(){
		audio.clip = instructions[0];
		audio.Play();
		yield return new WaitForSeconds(instructions[0].length+2);
		audio.clip = instructions[1];
		audio.Play();
		yield return new WaitForSeconds(instructions[1].length+2.5f);
		audio.clip = instructions[2];
		audio.Play();
		yield return new WaitForSeconds(instructions[2].length+2);
		audio.clip = instructions[3];
		audio.Play();
		Loop.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle";
		yield return new WaitForSeconds(instructions[3].length+3);
		GetComponent<Button>().interactable = true;
		anim.SetTrigger("endInstructions");
	}


	IEnumerator TimedAnims(){
		// Only assigns the first clip; TimedVoice does the playing.
		audio.clip = instructions[0];
		yield return new WaitForSeconds(loopRunDelay);
		Loop.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "runing";

	}
}
