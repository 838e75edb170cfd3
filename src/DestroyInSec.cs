using UnityEngine;

public class DestroyInSec : MonoBehaviour {
	public float destroyTime = 1.4f;
	void Awake() {
		// The timer starts on creation; changing destroyTime later has no effect.
		Destroy (gameObject, destroyTime);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
