/*
 * Spawns a bullet from the screen center when GameManager raises onFired, only while play is
 * allowed and the weapon animator is ready. Subscription follows enable and disable; onUnFired
 * resets Index.
 */
using UnityEngine;

public class GunMachanics : MonoBehaviour {
	public Camera bulletPointCam;
	public GameObject BulletPref;
	public int Spread;
	public Vector2 Offset=Vector2.zero;
	public AnimatorStateInfo stateInfo;
	 GameManager GameM;
	public Animator anim;
	public int reloadAt;
	int shootNo;
	// Use this for initialization
	void Start () {
		GameM = FindObjectOfType<GameManager>();
	}
	//---------- methods subscribed in GamaManager Events ------
	void OnEnable () 
	{
		GameManager.onFired += Fire;
		GameManager.onUnFired += UnFire;
	}
	
	void OnDisable()
	{
		GameManager.onFired -= Fire;
		GameManager.onUnFired -= UnFire;
		
	}
	// Update is called once per frame
	void Update () {
		if(!GameM.shouldPlay){
			return;
		}
	}
	void Fire(){
		if(!GameM.shouldPlay){
			return;
		}
		stateInfo = anim.GetCurrentAnimatorStateInfo(0);
		// Shots outside the WeaponInstant and WeaponFire states are ignored, not queued.
		if(stateInfo.IsName("WeaponInstant") || stateInfo.IsName("WeaponFire")){
			CrossTarget.shouldShow = true;
			shootNo++;
			anim.SetInteger ("Hit",shootNo);
			Vector3 pos = bulletPointCam.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, 0));
			GameObject newPref = (GameObject)Instantiate(BulletPref,pos,bulletPointCam.gameObject.transform.rotation);
			// Integer spread is scaled by 0.001, so Spread 5 shifts each axis by -0.005 to 0.004
			// before Offset.
			newPref.transform.forward = bulletPointCam.transform.forward + new Vector3(Random.Range(-Spread,Spread)+Offset.x,Random.Range(-Spread,Spread)+Offset.y,Random.Range(-Spread,Spread))*0.001f;
			anim.SetInteger("Index",1);
			
			
			// After reloadAt shots the counter becomes -1, so the next shot sets Hit to 0.
			if(shootNo >= reloadAt){
				shootNo = -1;
				CrossTarget.shouldShow=false;
			}
		}
	}
	
	void UnFire(){
		anim.SetInteger("Index",0);
	}
}
