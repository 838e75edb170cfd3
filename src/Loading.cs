/*
 * Makes sure a MenuClipBg object, which persists across scenes, exists, either reusing one from an
 * earlier scene or creating it from the MenuBg resource. It then animates the LOADING label and
 * loads InGame after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class Loading : MonoBehaviour {

	public Text loadingText;
	string loading="........";
	// Use this for initialization
	void Start () {
		StartCoroutine(LoadLoadingText());
		StartCoroutine(LoadLevel());
	}
	void Awake(){
		CheckSound();
	}
	void CheckSound()
	{
		if(FindObjectOfType <MenuClipBg>())
        {
            GameObject e =(FindObjectOfType<MenuClipBg>()).gameObject;
			e.transform.position=Camera.main.transform.position;  
		}else{
			GameObject e = Instantiate(Resources.Load("MenuBg")) as GameObject;
			e.transform.position=Camera.main.transform.position;  
		}
	}
	IEnumerator LoadLevel(){
		yield return new WaitForSeconds(2);
		Application.LoadLevel("InGame");
	}
	IEnumerator LoadLoadingText(){
		// Shows 0 to 7 dots at 0.05 s each, then restarts itself, looping until the scene changes.
		for (int i = 0; i < loading.Length; i++) {
			loadingText.text="LOADING" + loading.Substring(0, i);
			yield return new WaitForSeconds(0.05f);
		}
		StartCoroutine(LoadLoadingText());
	}
	// Update is called once per frame
	void Update () {
	}
}
