/*
 * Scales a GUIText's font to the screen, e.g. width 1080 with fontSize 30 gives 36.
 */
using UnityEngine;

public class GuiTexSizer : MonoBehaviour {
	GUIText _Text;
	public int fontSize;
	// Use this for initialization
	void Start () {
		_Text = GetComponent<GUIText>();
		_Text.fontSize = Screen.width/fontSize;
	}
	public void SetText(string msg){
		_Text.text = msg;
	}
}
