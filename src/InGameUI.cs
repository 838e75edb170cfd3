/*
 * Drives the in-level HUD and the end-of-level flow. GiveScore adds points to the PlayerPrefs key
 * LevelScore. Each change refreshes the score text, the target or best-score text, and the next
 * medal tier, using per-level threshold tables indexed by currentLevel. A countdown run from
 * Update stops play through GameManager when time runs out, and OnChallenge opens either the
 * complete panel or the save-me offer. Completion and failure both add the level score to
 * TotalScore; completion also advances the stored level and unlocks stages. OnStart must run
 * before scoring, because it sets currentLevel and zeroes LevelScore.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
public class InGameUI : MonoBehaviour {
    int currentLevel;
	/// <summary>
	/// Static, so the value is shared by every instance and keeps its value across scene loads;
	/// SaveMe sets it to 30.
	/// </summary>
	public static float timeLimit = 60f;
	GameManager GameM;
    public Text scoreInt,targetScoreInt,GoldInt,goldtext,targetText;
	/// <summary>
	/// Each array is indexed directly by level number; entry 0 is not reached through OnStart,
	/// which turns level 0 into 1.
	/// </summary>
	int[] targetScore={0,1000,3000,7500,9000,9500,12000,13000,14000,15000,18000,15000,16000,17000,18000,19000,20000,14000,13000,21000,22000,8000,9000,10000,12000,13000,14000,15000},
			goldTarget={0,3000,6000,8000,9500,10000,12000,13000,14000,15000,18000,19000,20000,15000,16000,17000,19000,14000,20000,16000,17000,18000,19000,20000,7000,8000,9000,11000,12000,13000,14000},
			silverTarget={0,2000,4000,6000,7500,8000,8500,9500,10000,12000,12500,13500,14500,12000, 13000,14000,16000,10000,15000,13000,14500,16000,17000,17500,5000,6000,7000,8000,9000,10000,11000},
			bronZyTarget={0,1000,2000,3000,4000,5000,5500,6000,7000,7500,8000,9000,10000,11000,7500,8000,10000,12000,7000,8500,9000,12000,13000,14000,15000,3000,4500,5500,6000,7000,7500,8000,8500};
	public Image goldMedal,silverMedal,bronzyMedal;
    int levelScore;
    public Image[] multiplier;
	public Text multiplierX;
	public GameObject LevelComPanel,LevelFailPanel,GameWinPanel;
	public Text nextMissionText,totalScore;
	public Text failedMissionText,failTotalScore;
	
    private void Awake()
    {        
		ResetGamePref();
    }
	public int[] TargetScore 
	{
		get
		{
			return targetScore;
		}
		set
		{ 
			targetScore = value;
		}
	}
    /// <summary>
    /// Zeroes the persisted running score and copies it into levelScore, so every start or retry
    /// begins from 0.
    /// </summary>
    void ResetGamePref()
    {
        PlayerPrefs.SetInt("LevelScore", 0);
        levelScore = PlayerPrefs.GetInt("LevelScore");
    }
	JGoogleAnalytics jGoogleAnalytics;
    public Text totalScoreGameWin;
    public static int facebookcount;
	private void Start () 
	{
		GameM = FindObjectOfType<GameManager>();       
        OnStart();
	}
    public void GiveScore(int score)
    {
		// Example: a multiplier of 3 and a score of 100 add 300; a multiplier of 0 or below adds
		// the raw score.
		int tempScore=0;
		if(StaticHolder.multiplier>0){
			tempScore=StaticHolder.multiplier*score;
		}else{
			tempScore=score;
		}
		
        // The running total lives in PlayerPrefs, and CheckScoreStatus reads it back into
        // levelScore, which the medal checks and the end-of-level totals use.
        PlayerPrefs.SetInt("LevelScore", PlayerPrefs.GetInt("LevelScore") + tempScore);
        CheckScoreStatus();
    }
	
	/// <summary>
	/// Shows the one medal image whose name matches goldtext, which SetMedalType writes first; any
	/// other text hides all three.
	/// </summary>
	void SetMedal(){
		switch(goldtext.text){
			case "GOLD":
				goldMedal.gameObject.SetActive(true);
				silverMedal.gameObject.SetActive(false);
				bronzyMedal.gameObject.SetActive(false);
			break;
			case "SILVER":
				goldMedal.gameObject.SetActive(false);
				silverMedal.gameObject.SetActive(true);
				bronzyMedal.gameObject.SetActive(false);
			break;
			case "BRONZY":
				goldMedal.gameObject.SetActive(false);
				silverMedal.gameObject.SetActive(false);
				bronzyMedal.gameObject.SetActive(true);
			break;
			default:
			   	goldMedal.gameObject.SetActive(false);
				silverMedal.gameObject.SetActive(false);
				bronzyMedal.gameObject.SetActive(false);
			break;
		}
	}
    void CheckScoreStatus()
    {       
        levelScore = PlayerPrefs.GetInt("LevelScore");
        scoreInt.text = "" + levelScore;
		// Mode 0 shows the fixed level target; any other mode shows the best score instead.
		if(GameM.kindOfChallange==0){
        	targetScoreInt.text = "" + targetScore[currentLevel];
		}else{
			SetBestScore();
		}
        // SetMedalType must run before SetMedal, because SetMedal reads the text that SetMedalType
        // writes.
        SetMedalType(currentLevel);
        SetMedal();
    }

    /// <summary>
    /// The best score is keyed by the current level number of the current stage. A stored 0 counts
    /// as unset and is seeded with the level's bronze threshold; a higher current score is only
    /// displayed, not saved here.
    /// </summary>
    void SetBestScore()
    {
        int BestScore = PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("Stage")));
        if (levelScore >= BestScore && BestScore != 0)
        {
            BestScore = levelScore;
        }else if(BestScore == 0)
        {
            PlayerPrefs.SetInt("BestScore" + PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("Stage")), bronZyTarget[currentLevel]);
            BestScore = PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("Stage")));
        }
        targetText.text = "BEST SCORE";
        targetScoreInt.text = "" + BestScore;
    }
    public bool isTargetReached(){
		if(levelScore>=targetScore[currentLevel]){
			return true;
    	}
		return false;
	}
	public bool isGoldReturn(){
		if(levelScore>=goldTarget[currentLevel]){
			return true;
    	}
		return false;
	}
	public bool isSilverReturn(){
		if(levelScore>=silverTarget[currentLevel]){
			return true;
    	}
		return false;
	}
	public bool isBronzyReturn(){
		if(levelScore>=bronZyTarget[currentLevel]){
			return true;
    	}
		return false;
	}
    /// <summary>
    /// Writes the next tier still to reach and its threshold. Example for level 1: a score of 2500
    /// is past silver (2000) but not gold (3000), so it shows GOLD 3000. At or above gold the text
    /// is left unchanged, and in untimed mode the level completes at once.
    /// </summary>
    void SetMedalType(int currLevel)
    {
		if(levelScore>=goldTarget[currLevel])
		{
			if(GameM.isNotTimer){
				GameM.LevelCompleted();
			}
		}else if(levelScore>=silverTarget[currLevel])
		{
			goldtext.text="GOLD";
			GoldInt.text=""+goldTarget[currLevel];
		}else if(levelScore>=bronZyTarget[currLevel])
		{
			goldtext.text="SILVER";
			GoldInt.text=""+silverTarget[currLevel];
		}else 
		{
			goldtext.text="BRONZY";
			GoldInt.text=""+bronZyTarget[currLevel];
		}
    }
    /// <summary>
    /// Clamps the shared multiplier to the number of icons, then lights that many icons from the
    /// start. Example: a multiplier of 5 with 3 icons becomes 3, shows all three icons and reads
    /// 3X.
    /// </summary>
    public void CheckMultiplier()
    {
        for (int i = 0; i < multiplier.Length; i++)
            multiplier[i].gameObject.SetActive(false);
        if (StaticHolder.multiplier > multiplier.Length)
            StaticHolder.multiplier = multiplier.Length;

        for (int i = 0; i < StaticHolder.multiplier; i++)
            multiplier[i].gameObject.SetActive(true);
        multiplierX.text = StaticHolder.multiplier + "X";

    }
	/// <summary>
	/// true opens level complete; false slides the save-me offer to local y 0, while 620 is used
	/// throughout to move panels back out.
	/// </summary>
	public void OnChallenge(bool clearOrFail){
		if(clearOrFail){
			LoadLevelCompletePanel();
		}else{
			iTween.MoveTo(saveMe.gameObject, iTween.Hash("y",0,"islocal",true,"time",0.2,"delay",0.1,"easetype","linear"));
		}
	}
	
	/// <summary>
	/// Refreshes the cached analytics reference when one is found, and otherwise reuses the last
	/// cached one.
	/// </summary>
	void SendDataToGoogle(string Where)
	{
		if(FindObjectOfType<JGoogleAnalytics>()){
			jGoogleAnalytics=FindObjectOfType<JGoogleAnalytics>();
		}
		if(jGoogleAnalytics){
			jGoogleAnalytics.SendView("Menu");
			jGoogleAnalytics.SetKey("SCREEN",Where);
			jGoogleAnalytics.SendEvent("Level",""+PlayerPrefs.GetInt("Level"+PlayerPrefs.GetInt("Stage")),"At MENU");
		}
	}
	
	/// <summary>
	/// Waits a random delay between xval and yval seconds, then shows the ad only if an ad
	/// controller exists.
	/// </summary>
	IEnumerator ShowAd(string at,float xval,float yval)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(xval,yval));
		if(FindObjectOfType<JAdController>()){
			FindObjectOfType<JAdController>().ShowAd(at);
		}
	}
	
	private void LoadLevelFail()
    {
		FindObjectOfType<PopUpLoader>().LoadPopUp(PopUpLoader.thePopUps.soundBg);
		StartCoroutine(ShowAd("levelfail",0.45f,0.75f));
		Invoke("ShowCBannerAds",0.15f);
		SendDataToGoogle("LevelFailed");
		iTween.MoveTo(LevelFailPanel.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.2, "delay", 0.1, "easetype", "linear"));
        // A failed level still adds its score to the running total.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") + levelScore);
		failedMissionText.text = GameM.MissionStage1(currentLevel);
       	failTotalScore.text = "" + PlayerPrefs.GetInt("TotalScore");
        GameM.ShowBanner();
        GameM.ShowGPlus();
    }
	void ShareOnFacebook()
	{
		// Static counter: calls 1 to 5 only count up, and the sixth call reaches the check with 5,
		// shows the post prompt and resets, so the prompt appears on every sixth completion.
		if(facebookcount>=5){
			HideBanner();
			FindObjectOfType<PopUpLoader>().LoadPopUp(PopUpLoader.thePopUps.postOnFace);	
			facebookcount=0;
		}else{
			facebookcount++;
		}

	}
	void ShowRatePopUp()
	{
		// Offers rating only after levels 4, 12 and 16, and only while IsRated is not positive.
		if(currentLevel==4||currentLevel==12||currentLevel==16){
			if(PlayerPrefs.GetInt("IsRated")<=0){
				if(FindObjectOfType<MessagePanel>()){
					FindObjectOfType<MessagePanel>().ExitPanel();
				}
				FindObjectOfType<PopUpLoader>().LoadPopUp(PopUpLoader.thePopUps.ratetheApp);
				HideBanner();
			}
		}
	}
	void HideBanner()
    {
        if (FindObjectOfType<JAdController>())
            FindObjectOfType<JAdController>().HideBanner();
    }
	public void LoadLevelCompletePanel()
    {
		FindObjectOfType<PopUpLoader>().LoadPopUp(PopUpLoader.thePopUps.soundBg);
		ShareOnFacebook();
		ShowRatePopUp();
		StartCoroutine(ShowAd("levelcom",0.45f,0.75f));
		SendDataToGoogle("LevelComplete");
		Invoke("ShowCBannerAds",0.15f);
        GameM.ShowBanner();
        GameM.ShowGPlus();
        // TotalScore must be updated before the game-win and totalScore texts read it.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") + levelScore);
		// Level 25 and above shows the game-win panel, with the total that includes this level's
		// score.
		if(currentLevel>=25)
		{
			totalScoreGameWin.text="" + PlayerPrefs.GetInt("TotalScore");
	   		iTween.MoveTo(GameWinPanel.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.2, "delay", 0.1, "easetype", "linear"));
		}else
		{
	   		iTween.MoveTo(LevelComPanel.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.2, "delay", 0.1, "easetype", "linear"));
		}
       	totalScore.text = "" + PlayerPrefs.GetInt("TotalScore");
		// The stored level is advanced here, and OnNextMission reads it back, so Next loads the
		// following level.
		int updateLevel=currentLevel+1;
		nextMissionText.text = GameM.MissionStage1(updateLevel);
		
		PlayerPrefs.SetInt("Level" + PlayerPrefs.GetInt("Stage"),updateLevel);
		
		UnLockStage(updateLevel);
    }
	void UnLockStage(int levelno)
	{
		// Example: finishing level 10 gives 11 and unlocks stage 2; finishing level 20 gives 21
		// and unlocks stage 3 as well.
		if(levelno>10){
			PlayerPrefs.SetString("IsStageLock2","false");
		}
		if(levelno>20){
			PlayerPrefs.SetString("IsStageLock3","false");
		}
	}
	public void OnNextMission()
    {
		// Ignores Next while a message panel, such as the rate prompt, is open.
		if(FindObjectOfType<MessagePanel>())
			return;
		currentLevel=PlayerPrefs.GetInt("Level"+PlayerPrefs.GetInt("Stage"));
		if(FindObjectOfType<SmallAdsHandler>())
			FindObjectOfType<SmallAdsHandler>().HideAd();
		// Past level 25 there is no next mission, so it returns to the menu.
		if(currentLevel>25){
			Application.LoadLevel("Menu");
			return;
		}
		
        iTween.MoveTo(LevelComPanel.gameObject, iTween.Hash("y", 620, "islocal", true, "time", 0.2, "delay", 0.1, "easetype", "linear"));
        // OnStart resets the score and the level before GameManager restarts.
        OnStart();
        GameM.OnStart();
    }
	public void OnRetryByPause(){
		if (PlayerPrefs.GetString("Sound") == "ON")
            AudioListener.volume = 1f;
		// Time scale is global and persists across scene loads, so it is set back to 1 before
		// reloading.
		Time.timeScale=1;
		Application.LoadLevel("InGame");
	}
    void UnLockAch()
    {
		if(FindObjectOfType<JGameServices>())
        	FindObjectOfType<JGameServices>().UnLockAch();
    }

	void SubmitScore()
	{
		if(FindObjectOfType<JGameServices>())
        	FindObjectOfType<JGameServices>().submitScore();
	}
	
    public void OnHome()
    {
		Application.LoadLevel("Menu");
    }
    public void OnRate() { }
	
	void ShowCBannerAds(){
		if(GameObject.Find("AdController"))
			GameObject.Find("AdController").SendMessage("ShowCBannerAds");
	}
    public void WatchVideo()
    {
		if(FindObjectOfType<JUnityAds>())
        	FindObjectOfType<JUnityAds>().GiveRewards();
    }

	public GameObject saveMe;
	public GameObject pauseObj;

	public void SaveMe(){
		iTween.MoveTo(saveMe.gameObject, iTween.Hash("y",620,"islocal",true,"time",0.2,"delay",0.1,"easetype","linear"));
		// Grants a fresh 30 seconds: HandleTimer measures from startTime, so resetting it restarts
		// the countdown.
		timeLimit = 30f;
		startTime = Time.time;
		GameM.shouldPlay= true;
	}
	public void OnNo()
    {
		iTween.MoveTo(saveMe.gameObject, iTween.Hash("y",620,"islocal",true,"time",0.2,"delay",0.1,"easetype","linear"));
        LoadLevelFail();
    }
    public void OnRetry()
    {
		Debug.Log("On   asdfasdfasdfadfsdfasfadfasdf             Retry");
		iTween.MoveTo(LevelFailPanel.gameObject, iTween.Hash("y",620,"islocal",true,"time",0.2,"delay",0.1,"easetype","linear"));
		if(FindObjectOfType<SmallAdsHandler>())
			FindObjectOfType<SmallAdsHandler>().HideAd();
        OnStart();
        GameM.OnStart();
    }
	public void PauseTheGame(){
		// Resuming restores volume only when the Sound setting is ON; pausing is refused while
		// play is already stopped, such as after the timer has run out.
		if(pauseObj.activeInHierarchy){
			GameM.HideBanner();
			GameM.HideGPlus();
			GameM.shouldPlay=true;
			if(PlayerPrefs.GetString("Sound")=="ON"){
				AudioListener.volume =1;
			}
			pauseObj.SetActive(false);
		}else{
			if(!GameM.shouldPlay) return;
			GameM.ShowBanner();
			GameM.shouldPlay=false;
			AudioListener.volume =0;
			pauseObj.SetActive(true);
		}
	}
	float startTime;
	public Text timerText;
	void HandleTimer()
	{
		if (!GameM.shouldPlay) return;
		// Example: a 60 s limit with 15.4 s elapsed leaves 44.6, shown as 00:44.
		float time = timeLimit - (Time.time - startTime);
		string remainingTime = string.Format ("{0:00}:{1:00}", (int) time / 60, (int)(time % 60));
		timerText.text = "" + remainingTime;
		if (time <= 0) {
			// Clearing shouldPlay first makes later frames return early, so the completion check
			// runs only once.
			GameM.shouldPlay =false;
			GameM.CheckForLevelCompleted ();
		}
	}
	void Update(){
		HandleTimer ();
	}
	void OnStart()
	{
		startTime = Time.time;
		ResetGamePref();
		// An unset key gives 0, which is treated as level 1; currentLevel must be set before the
		// multiplier and score checks index the tables.
		currentLevel=PlayerPrefs.GetInt("Level"+PlayerPrefs.GetInt("Stage"));
		if(currentLevel==0){
			currentLevel=1;
		}
		CheckMultiplier();
		CheckScoreStatus();
	}
}
