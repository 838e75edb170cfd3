/*
 * Pairs a target object with the message name ButtonChecker sends it.
 */
using UnityEngine;

public class ButtonMethod : MonoBehaviour {
	public GameObject messageObj;
	public string message;
}
