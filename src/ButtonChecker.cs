/*
 * Turns left clicks into messages: a 2D raycast at the click finds a collider, and its
 * ButtonMethod's message goes to that component's messageObj.
 */
using UnityEngine;

public class ButtonChecker : MonoBehaviour {
	private Camera cam;
	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			RayToDetectButton();
		}
	}
	void RayToDetectButton(){
		Ray ray = cam.ScreenPointToRay (Input.mousePosition);
		// A zero direction makes the raycast test only the point under the cursor.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, Vector2.zero);
		
		if (hit.collider == null) return;
		Debug.Log(hit.collider.name);
		if(hit.collider.GetComponent<ButtonMethod>()){
			hit.collider.GetComponent<ButtonMethod>().messageObj.SendMessage(
				hit.collider.GetComponent<ButtonMethod    >().message,
				SendMessageOptions.DontRequireReceiver);

		}
	}
}
