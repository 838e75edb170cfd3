/*
 * Runs a level's lifecycle from saved progress. Awake reads the current level for the saved stage,
 * activates that level and its player variant, sets the time limit and slides in the challenge
 * panel with the mission text while play is paused. Hiding the panel calls OnStart, whose
 * countdown re-enables play; shouldPlay is the flag other components poll. Fire and UnFired
 * broadcast static events, and CheckForLevelCompleted asks InGameUI whether the current challenge
 * kind is met.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {



	/// <summary>
	/// Found in Awake before ShowChallenge runs, since the mission text reads target scores from
	/// it.
	/// </summary>
	InGameUI inGameUi;
	
	[HideInInspector]
	public int kindOfChallange;

	public bool isNotTimer=false;

	public delegate void FireDelegate();
	/// <summary>
	/// Static events, so subscribers register without a reference to this manager; GunMachanics
	/// subscribes in OnEnable.
	/// </summary>
	public static event FireDelegate onFired;
	public static event FireDelegate onUnFired;
	int currentLevel;

	public GameObject challegePanel ;
	public Text challengeText ;
	
	public GameObject[] LevelObj;
	public GameObject[] customePlayer;
	public Text t321text;
	[HideInInspector]
	public bool shouldPlay=true;

	void Awake(){
		inGameUi = FindObjectOfType<InGameUI>();
		ShowChallenge();
	}
	// Use this for initialization
	void Start () {
	}
	public void HideBanner(){
		if(FindObjectOfType<JAdController>()){
			FindObjectOfType<JAdController>().HideBanner();	
		}
	}
	public void ShowBanner(){
		if(FindObjectOfType<JAdController>()){
			FindObjectOfType<JAdController>().ShowBanner();	
		}
	}
	public void ShowGPlus(){
		if(FindObjectOfType<JGplusCaller>()){
			FindObjectOfType<JGplusCaller>().ShoweButtons();	
		}
	}
	public void HideGPlus(){
		if(FindObjectOfType<JGplusCaller>()){
			FindObjectOfType<JGplusCaller>().HideButtons();	
		}
	}
	void CheckSound(){
		if(FindObjectOfType<MenuClipBg>()){
			Destroy(FindObjectOfType<MenuClipBg>().gameObject);
		}
	}
	void ShowChallenge(){
		// Progress is stored per stage: with Stage 2 the key is Level2; an unset key reads 0 and
		// is treated as level 1.
		currentLevel = PlayerPrefs.GetInt ("Level"+PlayerPrefs.GetInt ("Stage"));
		if(currentLevel==0){
			currentLevel=1;
		}
		CheckSound();
		LoadLevel ();
		LoadCustomePlayer();
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.soundEff);
		// Play stays paused until the countdown in Animated123 finishes.
		shouldPlay=false;
		iTween.MoveTo(challegePanel.gameObject,iTween.Hash("y",0,
		                                                   "islocal",true,"time",0.2,"delay",0.1,"easetype","linear"));
		
		challengeText.text = MissionStage1(currentLevel)+string.Empty;
	}
	public void OnHidechallege(){
		OnStart();
		// Slides the panel back off to local y 600 while the countdown starts.
		iTween.MoveTo(challegePanel.gameObject,iTween.Hash("y",600,
		                                                   "islocal",true,"time",0.2,"delay",0.1,"easetype","linear"));
		
		// The help page shows only on the first start; the flag persists in PlayerPrefs.
		if(PlayerPrefs.GetInt("IsHelpShow")<=0){
			PlayerPrefs.SetInt("IsHelpShow",1);
			FindObjectOfType<HelpPage>().ShowHelpP();
		}
	}

	void LoadLevel(){
		// Every level object is hidden, then only the one indexed by the level number is shown, so
		// LevelObj needs more entries than the highest level.
		for(int i=0;i<LevelObj.Length;i++){
			LevelObj[i].SetActive(false);
		}
		LevelObj[currentLevel].SetActive(true);
	}
	void LoadCustomePlayer(){
		
		// Index 0 is left untouched; e.g. level 12 falls to the >=10 branch, giving player 3 and
		// 100 seconds.
		for(int i=1;i<customePlayer.Length;i++){
			customePlayer[i].SetActive(false);
		}
		if(currentLevel>=20){
			customePlayer[5].SetActive(true);
			InGameUI.timeLimit=180;
		}else if(currentLevel>=15){
			customePlayer[4].SetActive(true);
			InGameUI.timeLimit=120 ;
		}else if(currentLevel>=10){
			customePlayer[3].SetActive(true);
			InGameUI.timeLimit=100 ;
		}else if(currentLevel>=5){
			customePlayer[2].SetActive(true);
			InGameUI.timeLimit=90;
		}else if(currentLevel>=0){
			customePlayer[1].SetActive(true);
			InGameUI.timeLimit=60 ;
		}
	}
	public void Fire(){
		onFired();
	}
	public void UnFired(){
		onUnFired ();
	}
	/// <summary>
	/// Plays the sound, shows 1, 2, 3 about 0.8 seconds apart, clears the text and only then sets
	/// shouldPlay, 3.25 seconds after starting.
	/// </summary>
	IEnumerator Animated123(){
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.sound123);
		yield return new WaitForSeconds(0.8f);
		t321text.text = "1";
		yield return new WaitForSeconds(0.85f);
		t321text.text = "2";
		yield return new WaitForSeconds(0.85f);
		t321text.text = "3";
		yield return new WaitForSeconds(0.75f);
		t321text.text = string.Empty ;
		shouldPlay=true;
	}
	/// <summary>
	/// Repeats the level lookup and setup from ShowChallenge so play begins on the current saved
	/// level.
	/// </summary>
	public void OnStart(){
		StartCoroutine (Animated123());
		HideBanner();
		HideGPlus();
		CheckSound();
		currentLevel = PlayerPrefs.GetInt ("Level"+PlayerPrefs.GetInt ("Stage"));
		if(currentLevel==0){
			currentLevel=1;
		}
		// Called for its effect on kindOfChallange and isNotTimer; the text is discarded.
		MissionStage1(currentLevel);
		LoadLevel ();
		LoadCustomePlayer();
	}
	public void CheckForLevelCompleted(){
		
		bool shouldShowLvlCmplete=false;
		
		// Any other kind leaves the result false.
		switch(kindOfChallange){
			
		case 0:
			shouldShowLvlCmplete = inGameUi.isTargetReached();
			break;
		case 1:
			shouldShowLvlCmplete = inGameUi.isBronzyReturn();
			break;
		case 2:
			shouldShowLvlCmplete = inGameUi.isSilverReturn();
			break;
		case 3:
			shouldShowLvlCmplete = inGameUi.isGoldReturn();
			break;
		}
		inGameUi.OnChallenge(shouldShowLvlCmplete);
	}
	public void LevelCompleted(){
		shouldPlay = false;
		inGameUi.LoadLevelCompletePanel();
	}
	/// <summary>
	/// Maps a level to its mission text and, for levels 8 to 26, sets kindOfChallange; levels 1 to
	/// 3 set isNotTimer, and unlisted numbers return an empty string.
	/// </summary>
	public string MissionStage1(int levelNo){
		string missionTxt= string.Empty;
		switch(levelNo){
        case 1:
			// TargetScore is indexed by the level number itself, e.g. level 2 reads
			// TargetScore[2].
			missionTxt= "Reach Target "+inGameUi.TargetScore[levelNo];
			isNotTimer=true;
			break;
        case 2:
            missionTxt= "Reach Target "+inGameUi.TargetScore[levelNo];
            isNotTimer = true;
			break;
        case 3:
            missionTxt= "Reach Target "+inGameUi.TargetScore[levelNo];
			isNotTimer=true;
			break;
        case 4:
            missionTxt= "Reach Target "+ inGameUi.TargetScore[levelNo] + " In Time";
			break;
        case 5:
            missionTxt= "Reach Target "+ inGameUi.TargetScore[levelNo] + " In Time";
			break;
        case 6:
            missionTxt= "Reach Target "+ inGameUi.TargetScore[levelNo] + " In Time";
			break;
        case 7:
            missionTxt = "Reach Target " + inGameUi.TargetScore[levelNo] + " In Time";
			break;
        case 8:
            missionTxt= "Rank Atleast Bronzy In Time";
            kindOfChallange = 1;
			break;
        case 9:
            missionTxt = "Rank Atleast Silver In Time";
            kindOfChallange = 2;
			break;
        case 10:
            missionTxt = "Rank Atleast Gold In Time";
            kindOfChallange = 3;
			break;
        case 11:
            missionTxt = "Reach Target " + inGameUi.TargetScore[levelNo];
            kindOfChallange = 0;
			break;
        case 12:
            missionTxt = "Reach Target " + inGameUi.TargetScore[levelNo];
            kindOfChallange = 0;
			break;
        case 13:
            missionTxt = "Rank Atleast Bronzy In Time";
            kindOfChallange = 1;
			break;
        case 14:
            missionTxt = "Rank Atleast Silver In Time";
            kindOfChallange = 2;
			break;
        case 15:
            missionTxt = "Rank Atleast Gold In Time";
            kindOfChallange = 3;
			break;
        case 16:
            missionTxt = "Reach Target " + inGameUi.TargetScore[levelNo];
            kindOfChallange = 0;
			break;
        case 17:
            missionTxt = "Rank Atleast Gold In Time";
            kindOfChallange = 3;
			break;
        case 18:
            missionTxt = "Rank Atleast Gold In Time";
            kindOfChallange = 3;
			break;
        case 19:
            missionTxt = "Reach Target " + inGameUi.TargetScore[levelNo];
            kindOfChallange = 0;
			break;
        case 20:
            missionTxt = "Reach Target " + inGameUi.TargetScore[levelNo];
            kindOfChallange = 0;
			break;
        case 21:
            missionTxt = "Rank Atleast Bronzy In Time";
            kindOfChallange = 1;
			break;
        case 22:
            missionTxt = "Rank Atleast Silver In Time";
            kindOfChallange = 2;
			break;
        case 23:
            missionTxt = "Rank Atleast Silver In Time";
            kindOfChallange = 2;
			break;
        case 24:
            missionTxt = "Rank Atleast Gold In Time";
            kindOfChallange = 3;
			break;
        case 25:
            missionTxt = "Rank Atleast Gold In Time";
            kindOfChallange = 3;
			break;
		case 26:
			missionTxt = "More Level Coming Soon";
			kindOfChallange = 0;
			break;
		

		
		
		default:
			break;
				

			}
		return missionTxt;
	}
	// Update is called once per frame
	void Update () {
	
	}
	
}
