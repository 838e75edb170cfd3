/*
 * Draws the crosshair centered at 80 percent opacity while play is allowed.
 */
using UnityEngine;

public class CrossTarget : MonoBehaviour {
	GameManager GameM;
	public Texture2D CrosshairImg;
	public static bool shouldShow;

	// Use this for initialization
	void Start () {
		GameM = FindObjectOfType<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI(){
		if(!GameM.shouldPlay){
			return;
		}
		GUI.color = new Color(1, 1, 1, 0.8f);
		// Half the texture size is subtracted, so a 64-wide image on a 1920 screen starts at x
		// 928.
		GUI.DrawTexture(new Rect(Screen.width*0.5f - (CrosshairImg.width*0.5f), Screen.height*0.5f - (CrosshairImg.height*0.5f), CrosshairImg.width, CrosshairImg.height),CrosshairImg);
	}
}
