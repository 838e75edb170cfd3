using UnityEngine;

/// <summary>
/// Makes the pop-ups of the level screen from the prefabs that Resources holds under their names.
/// </summary>
public class PopUpLoader : MonoBehaviour {
	public enum thePopUps {soundEff, sound123, soundBg, postOnFace, ratetheApp}

	public void LoadPopUp(thePopUps popUp){
		Instantiate(Resources.Load(popUp.ToString()));
	}
}
