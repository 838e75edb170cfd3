using UnityEngine;

public class MenuClipBg : MonoBehaviour {
		
    void Awake()
    {
        // Keeps the menu music playing across scene loads; Loading checks for an existing instance
        // before creating another.
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
