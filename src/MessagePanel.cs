using UnityEngine;

/// <summary>
/// A message pop-up (share or rate); while one is open, InGameUI holds the next mission back.
/// </summary>
public class MessagePanel : MonoBehaviour {
	public void ExitPanel(){
		Destroy(gameObject);
	}
}
