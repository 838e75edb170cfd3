// Plain stand-ins for the ad, analytics, game-services, notification and sign-in wrappers that the
// game's scripts look up (their SDKs can't run here). Each called member prints its class and name;
// JFacebook answers that nobody is connected.
using UnityEngine;

public class JGoogleDll : MonoBehaviour
{
	public void StartInterstitialAd() { Debug.Log("JGoogleDll.StartInterstitialAd"); }
	public void LoadInterstitialAd() { Debug.Log("JGoogleDll.LoadInterstitialAd"); }
	public void ShowInterstitialAd() { Debug.Log("JGoogleDll.ShowInterstitialAd"); }
	public void CreateBannerUpperCneter() { Debug.Log("JGoogleDll.CreateBannerUpperCneter"); }
	public void B1Hide() { Debug.Log("JGoogleDll.B1Hide"); }
	public void B1Show() { Debug.Log("JGoogleDll.B1Show"); }
}

public class ChartboostExample : MonoBehaviour
{
	public void CacheChartBoost() { Debug.Log("ChartboostExample.CacheChartBoost"); }
	public void ShowChartBoost() { Debug.Log("ChartboostExample.ShowChartBoost"); }
}

public class JGplusCaller : MonoBehaviour
{
	public void CreateGPlusButton(int x, int y) { Debug.Log("JGplusCaller.CreateGPlusButton " + x + "," + y); }
	public void ShoweButtons() { Debug.Log("JGplusCaller.ShoweButtons"); }
	public void HideButtons() { Debug.Log("JGplusCaller.HideButtons"); }
}

public class JNotificationNative : MonoBehaviour
{
	public void SetLocalNotification() { Debug.Log("JNotificationNative.SetLocalNotification"); }
}

public class JUnityAds : MonoBehaviour
{
	public void GiveRewards() { Debug.Log("JUnityAds.GiveRewards"); }
}

public class JGoogleAnalytics : MonoBehaviour
{
	public void SendView(string screen) { Debug.Log("JGoogleAnalytics.SendView " + screen); }
	public void SetKey(string key, string value) { Debug.Log("JGoogleAnalytics.SetKey " + key + "=" + value); }
	public void SendEvent(string category, string action, string label) { Debug.Log("JGoogleAnalytics.SendEvent " + category + " " + action + " " + label); }
}

public class JGameServices : MonoBehaviour
{
	public void UnLockAch() { Debug.Log("JGameServices.UnLockAch"); }
	public void submitScore() { Debug.Log("JGameServices.submitScore"); }
}

public class JFacebook : MonoBehaviour
{
	public bool isAlreadyConnected() { Debug.Log("JFacebook.isAlreadyConnected"); return false; }
	public void SignIn() { Debug.Log("JFacebook.SignIn"); }
	public void SignOut() { Debug.Log("JFacebook.SignOut"); }
}

public class PushNotificationsAndroid : MonoBehaviour { }

public class SmallAdsHandler : MonoBehaviour
{
	public void ShowCBannerAds() { Debug.Log("SmallAdsHandler.ShowCBannerAds"); }
	public void HideAd() { Debug.Log("SmallAdsHandler.HideAd"); }
}
