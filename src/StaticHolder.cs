using UnityEngine;

/// <summary>
/// Values shared across scenes. multiplier scales each score in InGameUI; 0 until something sets it.
/// </summary>
public class StaticHolder : MonoBehaviour {
	public static int multiplier;
}
