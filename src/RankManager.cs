/*
 * Shows the top three scores and the player's position from the Parse class LeaderboardTJ, and
 * keeps the player's own row at their best score. Start works only with a logged-in ParseUser: it
 * reads TotalScore and starts three independent async queries. Their ContinueWith callbacks may
 * run off Unity's main thread, so they only fill strings and raise isTopRanking or
 * isPlayerRanking. Update then copies the results to the TextMesh fields on the main thread, once
 * per raised flag.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System.Collections.Generic;

public class RankManager : MonoBehaviour {

		private int BestScore;
		private string currentMode;
		private  int mode1LNo;
		private  int mode2LNo;
		private  int mode3LNo;
		private  bool isTopRanking;
		private  bool isPlayerRanking;
		public TextMesh rankers;
		public TextMesh levelsRa;
		private int rankercount;
		private string rankerString=string.Empty;
		private string levelRaString=string.Empty;
		public GameObject rankerObj;
		public TextMesh yourRank;
		private int rankCount;
		private string playerRank;
		private bool isfoundOnLeaderboard;
	
		void Start () {
				if (ParseUser.CurrentUser != null) {
						SetModeTextVariable ();
						GetTop3Rankers ();
						// Update applies results only from the next frame on, so this text shows
						// until then.
						rankers.text = "Please Wait While\nGetting Ranks List";
						GetPlayerRankPos ();
						SetResult ();
				} else {
						rankers.text = "Your Are Not Login";
				}							
		}
		void SetModeTextVariable(){
				BestScore=PlayerPrefs.GetInt("TotalScore");
				currentMode="Score";
		}
		
		//Save Best Score if new best score is greater than the Current Best Score
		void SetResult(){
				// The test is >=, so an equal score is still saved and synced, and a missing
				// BestScore key reads as 0.
				if (BestScore >= PlayerPrefs.GetInt ("BestScore")) {
						PlayerPrefs.SetInt ("BestScore", BestScore);
						CheckUserLeaderboard ();
				}					
		}	
		void Update () {
				if (isTopRanking == true) {
						SetText ();
						isTopRanking=false;
				}
				if (isPlayerRanking == true) {
						yourRank.text=playerRank;
						isPlayerRanking=false;
				}				
		}
		void GetTop3Rankers(){
				var query=ParseObject.GetQuery("LeaderboardTJ")
						.OrderByDescending(currentMode)
						.Limit(3);
				// A failed query gives no rows, so SetText shows the connection message.
				query.FindAsync().ContinueWith(t=>{
						IEnumerable<ParseObject> results=t.IsCanceled||t.IsFaulted?new List<ParseObject>():t.Result;
						Debug.Log("Its Fails What happen Dude");
						foreach(ParseObject obj in results){
								rankercount++;
					
								double score=obj.Get<double>(currentMode);
								string name=obj.Get<string>("playerName");
								if(score==100&&name=="Test2"){
								}
								// Names longer than 9 characters are cut to 9 and followed by
								// "--", e.g. ABCDEFGHIJK becomes ABCDEFGHI--.
								if(name.Length>9){
									rankerString=rankerString+"\n"+rankercount+". "+name.Substring(0,9)+"--";
								}else{
									     rankerString=rankerString+"\n"+rankercount+". "+name;

								}
								levelRaString=levelRaString+"\n"+"  : "+score;
						}
						if (t.IsCanceled || t.IsFaulted) {
								Debug.Log("Its Fails");
						}
						// IsCompleted is also true for faulted or canceled tasks, so the flag is
						// always raised and SetText always runs.
						if (t.IsCompleted) {
								isTopRanking=true;
						}
				}
				);				
		}
		void CheckTextTest(){
		}
		void SetText(){
				if (rankerString != string.Empty) {
						rankerObj.transform.localPosition=new Vector3(rankerObj.transform.localPosition.x,0.57f,rankerObj.transform.localPosition.z);
						levelsRa.gameObject.transform.localPosition=new Vector3(levelsRa.gameObject.transform.localPosition.x,0.57f,levelsRa.gameObject.transform.localPosition.z);
						rankers.text=rankerString;
						levelsRa.text=levelRaString;
				} else {
						rankers.text="Check Internet\nConnection";
				}
		}
		/// <summary>
		/// Fetches every row, a page at a time, to count the player's position; rankCount is not
		/// reset, so each call starts after the rows counted so far.
		/// </summary>
		void GetPlayerRankPos(){
				var query=ParseObject.GetQuery("LeaderboardTJ")
						.OrderByDescending(currentMode)
						.Skip(rankCount);
						
				query.FindAsync().ContinueWith(t=>{
						IEnumerable<ParseObject> results=t.Result;
						// Snapshot taken before counting: if this page added rows, the query
						// repeats with the larger Skip, and a page with no rows ends the chain.
						int counted=rankCount;
						foreach(ParseObject obj in results){
								
								double score=obj.Get<double>(currentMode);
								string  name=obj.Get<string>("playerName");
								Debug.Log(string.Empty+name+" Score: "+score);
								rankCount++;
								if (name == ParseUser.CurrentUser.Username) {
										Debug.Log("Your Rank"+rankCount);
										// rankCount is 1-based here, so a match on the third row
										// overall gives "Your Rank is 3".
										playerRank="Your Rank is "+rankCount;
								}
								if (t.IsCompleted) {
										isPlayerRanking=true;
								}	
						}
						if (rankCount>counted) {
								GetPlayerRankPos();
						}
				});
		}
		void CheckUserLeaderboard(){
				var query = ParseObject.GetQuery("LeaderboardTJ")
						.OrderByDescending (currentMode)
						.WhereEqualTo ("playerName", ParseUser.CurrentUser.Username);
				// Every row with the player's name gets BestScore and is saved without waiting; a
				// new row is created only when no row matched.
				query.FindAsync ().ContinueWith (t => {
						IEnumerable<ParseObject> results = t.Result;
						foreach (ParseObject obj in results) {		
								string user = obj.Get<string> ("playerName");
								if (user == ParseUser.CurrentUser.Username) {
										Debug.Log (user);		
										obj [currentMode] = BestScore;
										obj.SaveAsync ();
										isfoundOnLeaderboard = true;
								}						
						}
						if (t.IsCompleted) {
								Debug.Log ("Going To Complete" + isfoundOnLeaderboard);
								if (!isfoundOnLeaderboard) {
										CreateUserForLeaderboard ();
								}						
						}		
				});				
		}	
		/// <summary>
		/// Writes the column by the literal name "Score", which is the same column currentMode
		/// names.
		/// </summary>
		void CreateUserForLeaderboard(){
				ParseObject leaderBoard = new ParseObject ("LeaderboardTJ");
				leaderBoard ["Score"] = BestScore;
				leaderBoard ["playerName"] = ParseUser.CurrentUser.Username;
				leaderBoard.SaveAsync ().ContinueWith (t => Debug.Log (t.IsFaulted ? "Its Not Created" : "Its Created"));
		}	

}
