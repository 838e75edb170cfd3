/*
 * Turns the spine bone toward the player's aim while the GameManager allows play. Update reads the
 * cross-platform axes into mouseDirection, and HandleBody adds them, scaled by sensitivity plus
 * optional sway noise, to target angles that the real angles chase with smoothing. The result is
 * layered on the spine rotation captured in Start, and per-frame deltas are published.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ArcheryPlayer : MonoBehaviour {
	private Animator currentAnim;

	private Quaternion originalRotation;
	private Quaternion localCameraRotationTemp;
	private Vector3 localCameraRotationOffset;

	public GameObject[] camParent;
	public GameObject[] cams;
	private Animator anim;
	private bool ispress=false;
	public GameObject arrowInstPoint;
	private int pressSecond;
	public GameObject arrowDummyinHand;
	private GameObject loadBow;
	private GameObject releaseArrow;
	public GameObject aimingObj;
	private Vector3 startpos,currentpos;
	public GameObject spineObj;

	public bool Noise = true;
	private Vector2 mouseDirection; 

	private float noisedeltaX = 0;
	private float noisedeltaY = 0;
	
	private float stunY =0;

	private float breathHolderValtarget=1;
	private float breathHolderVal=1;

	[HideInInspector]
	public Vector3  direction;
	[HideInInspector]
	public Vector3  rotationDif;
	[HideInInspector]
	public Vector3 positionDif;
	private Vector3 localCameraPositionTemp;
	private Vector3 lastRotation;
	private Vector3 lastPosition;

	GameManager GameM;

	[HideInInspector]
	public  float sensitivityXMult=1;
	[HideInInspector]
	public  float sensitivityYMult=1;

	public  float sensitivityX = 15F;
	public  float sensitivityY = 15F;
	public  float minimumX = -360F;
	public  float maximumX = 360F;
	public  float minimumY = -60F;
	public  float maximumY = 60F;
	public  float delayMouse = 3;
	
	public  float noiseX=0.1f;
	public  float noiseY=0.1f;
	
	private float rotationX;
	private float rotationY;
	private float rotationXtemp;
	private float rotationYtemp;
	
	// Use this for initialization
	void Start () {
		GameM = FindObjectOfType<GameManager>();
		anim = GetComponent<Animator> ();
		// Overrides the inspector sensitivities at start, so the 15 defaults never reach
		// HandleBody.
		sensitivityX = 0.8f;
		sensitivityY = 0.8f;
		ispress = false;
		// Base rotation every later aim rotation is multiplied onto; it must be captured before
		// HandleBody first runs.
		originalRotation=spineObj.transform.localRotation;
		localCameraRotationTemp = spineObj.transform.localRotation;
	}
	void EnableBow(){
		// The bow is found by name from the saved BowNo preference, e.g. bow2 when BowNo is 2.
		if(GameObject.Find("bow"+PlayerPrefs.GetInt("BowNo"))){
			GameObject.Find("bow"+PlayerPrefs.GetInt("BowNo")).GetComponent<MeshRenderer>().enabled=true;
		}
	}
	void EnableDummyArrowAgain(){
		arrowDummyinHand.SetActive(true);
	}
	void HandleAiming(){
		
		if(Input.GetMouseButton(0) && ispress){
		}
	}
	void CheckLeft(){
		if(Input.mousePosition.x < startpos.x-50 ){
			aimingObj.transform.position = new Vector3(aimingObj.transform.position.x-0.001f,aimingObj.transform.position.y,aimingObj.transform.position.z);
		}
	}
	void CheckRight(){
		if(Input.mousePosition.x > startpos.x+50 ){
			aimingObj.transform.position = new Vector3(aimingObj.transform.position.x+0.001f,aimingObj.transform.position.y,aimingObj.transform.position.z);
		}
	}
	void HandleBody(){
		// Stun offset decays by a twentieth of its remaining value each frame, e.g. 10 becomes
		// 9.5.
		stunY +=(0-stunY)/20;
		if(Noise){
			// ---------------- Place for some noise / realism in cameraMovement.
			noisedeltaX += (Mathf.Cos (Time.time)*Random.Range (-10, 10)/5f*noiseX-noisedeltaX)/100;
			noisedeltaY += (Mathf.Sin (Time.time)*Random.Range (-10, 10)/5f*noiseY-noisedeltaY)/100;
		}else{
			noisedeltaX=0;
			noisedeltaY=0;
		}
		rotationXtemp += mouseDirection.x * sensitivityX*sensitivityXMult + noisedeltaX*breathHolderVal;
		rotationYtemp += mouseDirection.y * sensitivityY*sensitivityYMult + noisedeltaY*breathHolderVal;
		
		// Smoothing: with delayMouse 3, a target 30 degrees ahead moves the angle 10 degrees this
		// frame.
		rotationX += (rotationXtemp-rotationX) / delayMouse;
		rotationY += (rotationYtemp-rotationY) / delayMouse;
		
		// Wraps at a full turn in either direction, resetting the target too so the next smoothing
		// step doesn't pull the angle back toward 360.
		if(rotationX >= 360){
			
			rotationX =0;
			rotationXtemp=0;
		}
		if (rotationX <=-360){
			
			rotationX =0;
			rotationXtemp=0;
		}
		
		rotationX = ClampAngle (rotationX, minimumX, maximumX);
		rotationY = ClampAngle (rotationY, minimumY, maximumY);
		rotationYtemp = ClampAngle (rotationYtemp, minimumY, maximumY);
		
		Quaternion Xnew = Quaternion.AngleAxis (rotationX , Vector3.up);
		Quaternion Ynew = Quaternion.AngleAxis (rotationY + stunY, Vector3.left);
		spineObj.transform.localRotation = originalRotation* Xnew * Ynew ;
		
		breathHolderVal += (breathHolderValtarget -breathHolderVal)/100;
		// Targets resync to the smoothed angles, so input accumulates from where the spine
		// actually is.
		rotationXtemp = rotationX;
		rotationYtemp = rotationY;
		
		
		
		// Deltas since the previous frame; the first frame compares against zero vectors.
		rotationDif =  spineObj.transform.rotation.eulerAngles - lastRotation;
		positionDif = spineObj.transform.localPosition -lastPosition;
		lastPosition = spineObj.transform.localPosition;
		lastRotation = spineObj.transform.rotation.eulerAngles;
	}
	/// <summary>
	/// Shifts an angle by one turn when beyond ±360 before clamping, e.g. 370 with range -60..60
	/// becomes 10.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
	public void Aim(Vector2 direction){
		mouseDirection = direction;
	}
	// Update is called once per frame
	void Update () {
		if(!GameM.shouldPlay){
			return;
		}
		// Vertical axis is negated so pushing up gives a negative Y in mouseDirection.
		Aim (new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"),-CrossPlatformInputManager.GetAxis("Vertical")));
		HandleAiming();
		HandleBody();
	}
	void FixedUpdate(){


	}
}
