/*
 * Buys the song held in selected once a button calls TryBuy. Start must run first, because it
 * finds the GameManager object. If the purse covers the selected box's cost, the song's file name
 * joins the owned list, the cost is taken off, the counter and box refresh, and purse and list are
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO.Compression;
using System.Net.Cache;
using System.Net.Security;

public class BuyButton : MonoBehaviour {

	GameObject gManager;
	public GameObject selected;
	public GameObject violumCounter;

	// Use this for initialization
	void Start () {
		gManager = GameObject.Find("GameManager");
	}

	public void TryBuy(){
		// Equal amounts pass: a purse of 5 buys a song costing 5 and leaves 0.
		if(gManager.GetComponent<GameManager>().violumPurse >= selected.GetComponent<SongBuyBox>().violumCost){
			gManager.GetComponent<GameManager>().songsList.Add(selected.GetComponent<SongBuyBox>().songFileName);
			gManager.GetComponent<GameManager>().violumPurse = 
				gManager.GetComponent<GameManager>().violumPurse - selected.GetComponent<SongBuyBox>().violumCost;
			violumCounter.GetComponent<ViolumCounter>().UpdateCount();
			selected.GetComponent<SongBuyBox>().JustPurchased();

			StartCoroutine(gManager.GetComponent<GameManager>().SaveViolumPurse());
			StartCoroutine(gManager.GetComponent<GameManager>().SaveSongList());
		}
	}
}
