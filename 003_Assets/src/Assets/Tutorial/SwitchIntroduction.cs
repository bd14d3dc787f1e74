/*
 * Plays audioClips in order, showing the matching textClip entry in a child Text for each one. A
 * one-second gap follows every clip, and then this object is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SwitchIntroduction : MonoBehaviour
{

    GameObject sceneManager;
    private int audioCount;

    public List<AudioClip> audioClips = new List<AudioClip>();
    public List<string> textClip = new List<string>();


    void Start()
    {
        StartCoroutine(SwitchIntroductionGo());
    }



    IEnumerator SwitchIntroductionGo()
    {

        for (int i = 0; i < audioClips.Count; i++)
        {
            // audioCount advances with i, so textClip needs at least as many entries as
            // audioClips.
            GetComponentInChildren<Text>().text = textClip[audioCount];
            GetComponent<AudioSource>().clip = audioClips[audioCount];
            GetComponent<AudioSource>().Play();
            float audioLength = GetComponent<AudioSource>().clip.length;
            yield return new WaitForSeconds(audioLength + 1);
            audioCount++;
        }

        gameObject.SetActive(false);
    }
}
