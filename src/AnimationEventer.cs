/*
 * Relays animation events: AnimOut and AnimIn forward same-named messages to messageObj, ignoring
 * a missing receiver, while the other methods switch Animator components on.
 */
using UnityEngine;

public class AnimationEventer : MonoBehaviour {
	public GameObject messageObj;
	public GameObject AnimatorToActive;

	// Use this for initialization
	void Start () {
	
	}
	public void AnimOut(){
		messageObj.SendMessage ("AnimOut",SendMessageOptions.DontRequireReceiver);
	}
	public void AnimIn(){
		messageObj.SendMessage ("AnimIn",SendMessageOptions.DontRequireReceiver);
	}
	public void EnableAnim(){
		AnimatorToActive.GetComponent<Animator> ().enabled = true; 
	}
	public void DisableAnim(){
		// Turns off this object's own Animator, unlike EnableAnim.
		GetComponent<Animator> ().enabled = false; 
	}
	public void EnableAnimator(){
		messageObj.GetComponent<Animator> ().enabled = true; 
	}
	// Update is called once per frame
	void Update () {
	
	}
}
