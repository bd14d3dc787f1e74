/*
 * Runs the loading screen: one second after start it brings the bar to the front and shows it, a
 * second later it fills the bar in FixedUpdate, and when full it loads GameManager.sceneToStart
 * additively and fades the bar out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class LoadingProgressBar : MonoBehaviour {

	public Transform loadingBar;
	public float speed;
	private float currentAmount;
	private bool  canLoad;
	public Image LoadScreen;
	public Image MainImage;
	public Image loadingBar1;
	public Image loadingBar2;
	public Text loadingText;
	public Transform loadOnPos;
	public Transform loadOffPos;
	private GameObject gManager;
	AsyncOperation ao;
	
	void Start () {
		gManager = GameObject.Find("GameManager");
		
		Invoke("SetUp",1);
	
	}

	void SetUp(){
		transform.SetAsLastSibling();
		loadingBar1.CrossFadeAlpha(1,0.1f,false);
		loadingBar2.CrossFadeAlpha(1,0.1f,false);
		gameObject.SetActive(true);
		Invoke("StartLoading",1f);
	}

	void StartLoading(){

		canLoad = true;
		
	}
	
	void AllowScene(){
		
	}
	IEnumerator SetInactive(){
		
		string levelToLoad = gManager.GetComponent<GameManager>().sceneToStart;
		
		
		ao = SceneManager.LoadSceneAsync(levelToLoad, LoadSceneMode.Additive);
		ao.allowSceneActivation = false;
	
		ao.allowSceneActivation = true;

		yield return new WaitForSeconds(2f);
		loadingBar1.CrossFadeAlpha(0,2.5f,false);
		loadingBar2.CrossFadeAlpha(0,2.5f,false);
		Debug.Log("DONE DONE");
		yield return new WaitForSeconds(6f);
		
		yield return null;
		
		
	}
	
	void FixedUpdate () {
		if(canLoad){
		
		if (currentAmount < 10){
			currentAmount +=speed * Time.fixedDeltaTime;
			print (currentAmount);
		}else{
			canLoad = false;
			StartCoroutine(SetInactive());
		}
		
			
		}

		// currentAmount runs from 0 to 10, so with speed 2 and a fixed step of 0.02 s each step
		// adds 0.04 and the bar fills in 250 steps; a value of 5.2 shows as 0.52.
		loadingBar.GetComponent<Image>().fillAmount = Convert.ToSingle(Math.Round ((currentAmount/10) ,3));
	}
}
