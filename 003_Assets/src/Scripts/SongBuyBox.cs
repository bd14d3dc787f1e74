/*
 * Shop entry for one song. Start shows the name and derives the file name, then checks it against
 * GameManager's song list. An owned song is marked and its button disabled; otherwise its cost
 * boxes are lit. Highlight makes this entry BuyButton's selection, and BuyButton calls
 * JustPurchased after a sale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Net.Cache;
using System.Net.Security;


public class SongBuyBox : MonoBehaviour {

	public string songName;
	public int violumCost;
	GameObject gManager;
	public GameObject nameField;
	public GameObject purchased;
	GameObject buyBtn;
	public string songFileName;
	bool clipPlaying;
	bool pressed;

	public AudioSource clipPlayer;

	public AudioClip myClip;

	public List<GameObject> violumBoxes = new List<GameObject>();

	// Use this for initialization
	void Start () {
		gManager = GameObject.Find("GameManager");
		buyBtn = GameObject.Find("BuyButton");
		nameField.GetComponent<Text>().text = songName;
		// "Night Song" becomes "Night-Song", the string BuyButton stores and CheckIfPurchased
		// looks up.
		songFileName = songName.Replace(" ", "-");


		CheckIfPurchased();
	}

	public void PlayClip(){
		StartCoroutine(ShortClip());
	}

	IEnumerator ShortClip(){
		// Pressing again while this clip plays does nothing, so the preview doesn't restart.
		if(clipPlayer.isPlaying == true && clipPlayer.clip == myClip){
		yield return null;
		}else{

		if(clipPlayer.isPlaying == true){
			clipPlayer.Stop();
		}

		clipPlayer.clip = myClip;
		clipPlayer.time = 12; //set it to the xalamindria part
		clipPlayer.Play(); yield return new WaitForSeconds(6f);

		// The preview runs from 12 s to about 18 s; it stops only if another box hasn't taken the
		// shared player.
		if(clipPlayer.isPlaying == true && clipPlayer.clip == myClip){
		clipPlayer.Stop();
		}
	}
	}

	public void JustPurchased(){
		purchased.SetActive(true);

		for(int i = 0; i < violumCost; i++){
			violumBoxes[i].SetActive(false);
		}

		GetComponent<Button>().interactable = false;
	}
	
	public void CheckIfPurchased(){

			if(gManager.GetComponent<GameManager>().songsList.Contains(songFileName)){
			purchased.SetActive(true);
			GetComponent<Button>().interactable = false;
			}else{
				SetCost ();
			}
	}

	public void SetCost(){
		for(int i = 0; i < violumCost; i++){
			violumBoxes[i].SetActive(true);
		}
	}

	public void Highlight(){

		//restore full alpha on old selection
		if(buyBtn.GetComponent<BuyButton>().selected){
			// The old selection returns to full alpha, so only one entry looks faded.
			Color old = buyBtn.GetComponent<BuyButton>().selected.GetComponent<Image>().color;
			old.a = 1.0f;
			buyBtn.GetComponent<BuyButton>().selected.GetComponent<Image>().color = old;
		}

		//highlight the new one
		Color highlight = gameObject.GetComponent<Image>().color;
		highlight.a = .70f;
		gameObject.GetComponent<Image>().color = highlight;
		//get the buy button ready
		buyBtn.GetComponent<BuyButton>().selected = gameObject;  
	}
}
