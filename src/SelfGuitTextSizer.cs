/*
 * Sets the GUIText's font size to Screen.width/24, so 1920 pixels gives 80.
 */
using UnityEngine;

public class SelfGuitTextSizer : MonoBehaviour {
		GUIText thisText;
		void Awake(){
				thisText=GetComponent<GUIText>();
		}
		void Start(){
				thisText.fontSize=Screen.width/24;
		}
		void Update () {
	
		}
}
