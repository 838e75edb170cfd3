/*
 * Shows two help panels in turn, four seconds each, then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class HelpPage : MonoBehaviour {

	public GameObject helpPanel1,helpPanel2;
	// Use this for initialization
	void Start () {
	
	}
	public void ShowHelpP(){
		StartCoroutine (ShowHelp());
	}
	IEnumerator ShowHelp(){
		// A zero wait defers the first panel to the next frame.
		yield return new WaitForSeconds(0f);
		helpPanel1.SetActive(true);
		yield return new WaitForSeconds(4f);
		helpPanel1.SetActive(false);
		helpPanel2.SetActive(true);
		yield return new WaitForSeconds(4f);
		Destroy(gameObject);
		
	}
	// Update is called once per frame
	void Update () {
	
	}
}
