/*
 * Drives a cross-promotion panel and an exit confirmation page built from GUITextures. Start
 * downloads an XML list of games. On success it fills gameUrl with store links, starts one picture
 * download per slot and, two seconds later, sizes and places the visible slots for the count the
 * XML gives. On failure it shows the offline notice instead. Each frame Update puts the
 * replacement picture into this game's own slot if the list contains it, then checks every button
 * by hand.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System;

public class MoreGameAction : MonoBehaviour
{
		/// <summary>
		/// :For More Game Extraction 
		/// </summary>
		private string mgName1;
		private string mgName2;
		private string mgName3;
		private string mgName4;
		private string mgName5;
		private string mgName6;
		private string mgName7;
		private string[] mgName=new string[6];
		private string[] appId=new string[6];
		private string appId1;
		private string appId2;
		private string appId3;
		private string appId4;
		private string appId5;
		private string appId6;
		private string appId7;
		private string extraNameForExitPic;
		private string noOfMg;
		private string comMarketLink="market://details?id=";//Company Market Link
		private string comImageLink="https://images.example/allurl-mg/";
		private XmlNode node1;
		private XmlNode node2;
		private XmlNode node3;
		private XmlNode node4;
		private XmlNode node5;
		private XmlNode node6;
		private XmlNode node7;
		private XmlNode node8;
		public string packId;
		private string comId1;
		private string comId2;
		private string comId3;
		private string comId4;
		private string comId5;
		private string comId6;
		private string comId7;
		public string currentComId;
		private XmlNode[] node=new XmlNode[6];
		/// <summary>
		/// Indexed from 1: gameUrl[n] holds the link for XML entry mgn and index 7 the exit
		/// picture's, while index 0 is never set.
		/// </summary>
		private string[] gameUrl=new string[8];
		/// <summary>
		/// True only after the XML downloads without error; ShowExitPage reads it to hide the
		/// buttons that need gameUrl.
		/// </summary>
		private bool isInterNetOn;
		// Slot 5 is the picture that replaces this game's own slot, so until a match Update changes
		// nothing.
		private int sameIdNo=5;
		public GameObject MoreGameP;
		public GameObject CommonOBj;
		public GUITexture bgMoreGame;
		public GUITexture titleMoreGame;
		public GUITexture closeMoregame;
		/// <summary>
		/// Slots 0-4 are the laid-out games, slot 5 holds mg6's picture and slot 6 the exit
		/// picture; the layout methods only touch 0-4.
		/// </summary>
		public GUITexture[] Moregame=new GUITexture[8];
		public GUITexture moregameJoystic;
		public GUITexture wifiNoTconnectGui;
		private int currentMoreGame;
		private GameObject appTexture1;
		private GameObject appTexture2;
		private GameObject appTexture3;
		private GameObject appTexture4;
		private GameObject appTexture5;
		private GameObject appTexture6;
		private int arrayI;


		//Out of More Game button

		public GUITexture yesGui;
		public GUITexture noGui;
		public GUITexture areYouSure;
		public GUITexture strip;
		//Exit page fail safe exit
		public GUITexture exitMoreGame;
		public GUITexture rateBtn;
		public GUITexture rateText;
		public GUITexture playNowText;
		public GUITexture bgExit;

		public GameObject ExitPage;
		/// <summary>
		/// Design resolution that every hard-coded size is measured in; GuiTextureSizer scales by
		/// the screen size divided by these.
		/// </summary>
		float buildTexPageWidth=1280;//Here is Main
		float buildTexPageHeight=800;//Texture Builder Texture Height

		/// <summary>
		/// Static, so other code can read it: set true when either page is shown and cleared by
		/// MoreGameFalse 0.8 s after one is closed.
		/// </summary>
		public static bool ismoreGameShowing;
		/// <summary>
		/// Runs before Start's download, so the exit page and buttons are scaled whatever the
		/// download's outcome.
		/// </summary>
		void Awake(){
				SetExitPage ();
				bgMoreGame.pixelInset=new Rect(0,0,Screen.width,Screen.height);
				GuiTextureSizer(closeMoregame,72,72);
				GuiTextureSizer(titleMoreGame,309,35);
				GuiTextureSizer(moregameJoystic,98,61);
		}
		  IEnumerator Start (){
				// Keeps this object, and with it the downloaded links, alive across scene loads.
				DontDestroyOnLoad (gameObject);
				string url = "https://games.example/mobilegames/datagames/shootingrange.xml";//Here is Link For Main		
				WWW www = new WWW (url);
				yield return www;
				//Check Internet Connection
				if (www.error == null) {
						XmlDocument xmlDoc = new XmlDocument ();
						// A null resolver stops XmlDocument from fetching any external DTD or
						// entity that the downloaded text refers to.
						xmlDoc.XmlResolver = null;
						xmlDoc.LoadXml (www.text);
						node1=xmlDoc.SelectNodes("GameName/mg1")[0];						
						mgName1 = node1.Attributes.GetNamedItem ("appName").Value;//Game 1 name
						appId1 = node1.Attributes.GetNamedItem ("appId").Value;//Game 1 App Id
						comId1=node1.Attributes.GetNamedItem ("comId").Value;
						node2=xmlDoc.SelectNodes("GameName/mg2")[0];						
						mgName2 = node2.Attributes.GetNamedItem ("appName").Value;//Game 2 name
						appId2 = node2.Attributes.GetNamedItem ("appId").Value;//Game 2 App Id
						comId2=node2.Attributes.GetNamedItem ("comId").Value;
						node3=xmlDoc.SelectNodes("GameName/mg3")[0];						
						mgName3 = node3.Attributes.GetNamedItem ("appName").Value;//Game 3 name
						appId3 = node3.Attributes.GetNamedItem ("appId").Value;//Game 3 App Id
						comId3=node3.Attributes.GetNamedItem ("comId").Value;
						node4=xmlDoc.SelectNodes("GameName/mg4")[0];						
						mgName4 = node4.Attributes.GetNamedItem ("appName").Value;//Game 4 name
						appId4 = node4.Attributes.GetNamedItem ("appId").Value;//Game 4 App Id
						comId4=node4.Attributes.GetNamedItem ("comId").Value;
						node5=xmlDoc.SelectNodes("GameName/mg5")[0];						
						mgName5 = node5.Attributes.GetNamedItem ("appName").Value;//Game 5 name
						appId5 = node5.Attributes.GetNamedItem ("appId").Value;//Game 5 App Id
						comId5=node5.Attributes.GetNamedItem ("comId").Value;
						node6=xmlDoc.SelectNodes("GameName/mg6")[0];						
						mgName6 = node6.Attributes.GetNamedItem ("appName").Value;//Game 6 name
						appId6 = node6.Attributes.GetNamedItem ("appId").Value;//Game 6 App Id
						comId6=node6.Attributes.GetNamedItem ("comId").Value;
						node8=xmlDoc.SelectNodes("GameName/exitpic")[0];						
						mgName7 = node8.Attributes.GetNamedItem ("appName").Value;//Exit Name Pic
						appId7 = node8.Attributes.GetNamedItem ("appId").Value;//Exit App Id
						comId7=node8.Attributes.GetNamedItem ("comId").Value;
						extraNameForExitPic=node8.Attributes.GetNamedItem ("appextraname").Value;
						node7=xmlDoc.SelectNodes("GameName/moregames")[0];						
						noOfMg = node7.Attributes.GetNamedItem ("noOfMg").Value;//No of moregames
						// This count picks the case in SetMoreGameTexture and SetMoreGameTexPos; a
						// value outside 1-5 matches no case, so the slots keep their scene size
						// and position.
						currentMoreGame=int.Parse(noOfMg);
						Debug.Log(currentMoreGame);
						// Each link is the prefix, then comId, then appId, joined with no
						// separator between them.
						gameUrl[1]=comMarketLink+comId1+appId1;
						gameUrl[2]=comMarketLink+comId2+appId2;					
						gameUrl[3]=comMarketLink+comId3+appId3;				
						gameUrl[4]=comMarketLink+comId4+appId4;				
						gameUrl[5]=comMarketLink+comId5+appId5;			
						gameUrl[6]=comMarketLink+comId6+appId6;				
						gameUrl[7]=comMarketLink+comId7+appId7;				
						// The downloads run side by side, so the slots fill in whatever order they
						// finish.
						StartCoroutine(LoadTexture(Moregame[0].gameObject,comImageLink+appId1+".jpg"));
						CheckSameId(appId1,0);
						StartCoroutine (LoadTexture(Moregame[1].gameObject,comImageLink+appId2+".jpg"));
						CheckSameId(appId2,1);
						StartCoroutine (LoadTexture(Moregame[2].gameObject,comImageLink+appId3+".jpg"));
						CheckSameId(appId3,2);
						StartCoroutine (LoadTexture(Moregame[3].gameObject,comImageLink+appId4+".jpg"));
						CheckSameId(appId4,3);
						StartCoroutine (LoadTexture(Moregame[4].gameObject,comImageLink+appId5+".jpg"));
						CheckSameId(appId5,4);
						StartCoroutine (LoadTexture(Moregame[5].gameObject,comImageLink+appId6+".jpg"));
						CheckSameId(appId6,5);
						// The exit picture's file name also takes appextraname, e.g. appId "a"
						// with "_exit" fetches a_exit.jpg.
						StartCoroutine (LoadTexture(Moregame[6].gameObject,comImageLink+appId7+extraNameForExitPic+".jpg"));
						CheckSameId(appId7,6);
						StartCoroutine(AssignTextureToMoreGame());
						// Both run two seconds after the XML arrives, not after the pictures, so
						// the layout does not wait for the downloads.
						Invoke("SetMoreGameTexture",2);
						Invoke("SetMoreGameTexPos",2);
						isInterNetOn=true;						
				}
		//if no internet connection
		else{
						// gameUrl stays empty and no layout is scheduled; the notice stays up
						// because only a successful load schedules SetMoreGameTexture, which hides
						// it.
						isInterNetOn=false;
						wifiNoTconnectGui.enabled=true;
				}		
				
		}
		/// <summary>
		/// Records which slot holds this game's own package id; a later match overwrites an earlier
		/// one, and with no match sameIdNo stays 5.
		/// </summary>
		void CheckSameId(string id,int val){
				if(id==packId){
						sameIdNo=val;
				}
		}
		/// <summary>
		/// On a download error the slot keeps the texture it already had; on success the object is
		/// first marked to survive scene loads.
		/// </summary>
		IEnumerator LoadTexture(GameObject textureObject,string imglink){
				WWW www2;
				//For Load Image
				www2=new WWW(imglink);
				yield return www2;
				if (www2.error == null) {
						DontDestroyOnLoad(textureObject);	
						textureObject.GetComponent<GUITexture>().texture=www2.texture;
				}
		}
		/// <summary>
		/// Waits two seconds, then applies the slot positions for currentMoreGame again.
		/// </summary>
		IEnumerator AssignTextureToMoreGame(){
				yield return new WaitForSeconds(2);
				SetMoreGameTexPos();
				SetMoreGameTexPos();

		}
		/// <summary>
		/// The check runs every frame because the pictures arrive asynchronously: if slot 5's
		/// picture, or the matched slot's own, lands later, the textures differ again and the copy
		/// repeats. The matched slot's link is also pointed at gameUrl[6], mg6's store page.
		/// </summary>
		void Update(){
				if (this.Moregame [sameIdNo].texture != this.Moregame [5].texture) {
						this.Moregame[sameIdNo].texture = this.Moregame [5].texture;
						gameUrl [sameIdNo + 1] = gameUrl [6];
						Debug.Log (string.Empty);
				}	
				ButtonClick ();
		}
		/// <summary>
		/// Each button needs the pointer inside its screen rect, a left press this frame and its
		/// page active, so a hidden page ignores clicks.
		/// </summary>
		void ButtonClick(){
				//For Moregame Click
			for (int a=0; a<gameUrl.Length-1; a++) {
					if(Moregame[a].GetScreenRect().Contains(Input.mousePosition)&& Input.GetMouseButtonDown(0)&&MoreGameP.activeInHierarchy){	
						// Slot a opens gameUrl[a+1], so only the slots before the last have a link.
						Application.OpenURL(gameUrl[a+1]);
					}
			}
				//For Close Button MoreGame
				if (closeMoregame.GetScreenRect ().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)&&MoreGameP.activeInHierarchy) {
						MoreGameP.gameObject.SetActive(false);
						Invoke("MoreGameFalse",0.8f);
				}
				if(Input.GetKey(KeyCode.Escape)&&FindObjectOfType<GameManager>()==null){
						
				}
				//For Yes To Exit MoreGame
				if (yesGui.GetScreenRect ().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)&&ExitPage.activeInHierarchy) {
						Application.Quit();//Exit the Game
				}
				//For No to Exit MoreGame
				if (noGui.GetScreenRect ().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)&&ExitPage.activeInHierarchy) {
						ExitPage.gameObject.SetActive(false);
						Invoke("MoreGameFalse",0.8f);
				}
				//For FailSafe Exit
				if (exitMoreGame.GetScreenRect ().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)&&ExitPage.activeInHierarchy) {
						// Opens slot 0's link, gameUrl[1], including any substitution that Update
						// made.
						Application.OpenURL (gameUrl [1]);
				}
				
		}
		void MoreGameFalse(){
				ismoreGameShowing=false;
		}
		/// <summary>
		/// Sets the inset to a size given in 1280x800 design pixels and scaled to the screen; e.g.
		/// 72x72 on a 1920x1080 screen becomes 108x97.2.
		/// </summary>
		void GuiTextureSizer(GUITexture guiTexture,float textureWidth,float textureHeight){
				guiTexture.pixelInset=new Rect(0,0,Screen.width*(textureWidth/buildTexPageWidth),Screen.height*(textureHeight/buildTexPageHeight));
		}
		/// <summary>
		/// Hides the more-games panel, then toggles the exit page; when it closes, the flag clears
		/// 0.8 s later, as it does for the other close buttons.
		/// </summary>
		public void ShowExitByOther(){
				MoreGameP.SetActive(false);
				if (!ExitPage.activeInHierarchy) {			
						ShowExitPage ();	
				} else {
						ExitPage.gameObject.SetActive(false);
						Invoke("MoreGameFalse",0.8f);	
				}
		}
		public void OpenMoreGame(){
				if(MoreGameP.activeInHierarchy==false){
						ismoreGameShowing=true;
						MoreGameP.SetActive(true);			
				}
		}
		/// <summary>
		/// Only the exact string "true" counts; any other value, including the empty string
		/// returned for a missing key, moves CommonOBj to y 50.
		/// </summary>
		void SetCommonStuffPos(){			
				if (PlayerPrefs.GetString ("Exit") == "true") {
						CommonOBj.transform.position = new Vector3 (0, 0, 0);
				} else {
						CommonOBj.transform.position = new Vector3 (0, 50, 0);
				}
		}
		/// <summary>
		/// Runs only after a successful load, so it first hides the offline notice. Each case sizes
		/// the slots in use and hides the unused ones among 0-4; e.g. a count of 3 gives slot 0
		/// 400x400, slots 1 and 2 300x300, and hides 3 and 4.
		/// </summary>
		void SetMoreGameTexture(){	
				wifiNoTconnectGui.enabled=false;
				GuiTextureSizer(wifiNoTconnectGui,426,363);
				switch(currentMoreGame){
				case 1:GuiTextureSizer(Moregame[0],512,512);
						for(int a=1;a<5;a++){
								Moregame[a].gameObject.SetActive(false);
						}
					break;
				case 2:
						GuiTextureSizer(Moregame[0],400,400);
						GuiTextureSizer(Moregame[1],400,400);
						for(int a=2;a<5;a++){
								Moregame[a].gameObject.SetActive(false);
						}
					break;
				case 3:
						GuiTextureSizer(Moregame[0],400,400);
						GuiTextureSizer(Moregame[1],300,300);
						GuiTextureSizer(Moregame[2],300,300);
						for(int a=3;a<5;a++){
								Moregame[a].gameObject.SetActive(false);
						}
						break;
						
				case 4:
						GuiTextureSizer(Moregame[0],300,300);
						GuiTextureSizer(Moregame[1],300,300);
						GuiTextureSizer(Moregame[2],300,300);
						GuiTextureSizer(Moregame[3],300,300);
						for(int a=4;a<5;a++){
								Moregame[a].gameObject.SetActive(false);
						}
						break;
						
				case 5:
						GuiTextureSizer(Moregame[0],400,400);
						for(int a=1;a<5;a++){
								GuiTextureSizer(Moregame[a],200,200);
						}
						break;
						
				}
		}
		/// <summary>
		/// Positions are normalized screen coordinates from (0,0) bottom-left to (1,1) top-right,
		/// with z used for draw order; each case places exactly the slots SetMoreGameTexture keeps
		/// visible.
		/// </summary>
		void SetMoreGameTexPos(){
				switch(currentMoreGame){
				case 1:Moregame[0].transform.position=new Vector3(0.29f,0.15f,32);
						break;						
				case 2:Moregame[0].transform.position=new Vector3(0.11f,0.25f,32);
						Moregame[1].transform.position=new Vector3(0.56f,0.25f,32);
						break;
						
				case 3:Moregame[0].transform.position=new Vector3(0.34f,0.30f,32);
						Moregame[1].transform.position=new Vector3(0.06f,0.20f,32);
						Moregame[2].transform.position=new Vector3(0.70f,0.20f,32);
						break;
						
				case 4:Moregame[0].transform.position=new Vector3(0.18f,0.47f,32);
						Moregame[1].transform.position=new Vector3(0.55f,0.07f,32);
						Moregame[2].transform.position=new Vector3(0.18f,0.07f,32);
						Moregame[3].transform.position=new Vector3(0.55f,0.47f,32);
						break;
						
				case 5:Moregame[0].transform.position=new Vector3(0.34f,0.24f,32);
						Moregame[1].transform.position=new Vector3(0.14f,0.55f,32);
						Moregame[2].transform.position=new Vector3(0.14f,0.20f,32);
						Moregame[3].transform.position=new Vector3(0.69f,0.55f,32);
						Moregame[4].transform.position=new Vector3(0.69f,0.20f,32);
						break;
						
				}
		}
		/// <summary>
		/// Called from Awake so the exit page is scaled before it can first be shown; bgExit covers
		/// the whole screen in raw pixels.
		/// </summary>
		void SetExitPage(){
				GuiTextureSizer(yesGui,169,80);
			  GuiTextureSizer(noGui,161,84);
			  GuiTextureSizer(areYouSure,874,148);
				GuiTextureSizer(strip,1280,104);
				GuiTextureSizer(rateBtn,84,83);
				GuiTextureSizer(rateText,532,31);
				GuiTextureSizer(playNowText,284,54);
				GuiTextureSizer(wifiNoTconnectGui,426,363);
				bgExit.pixelInset=new Rect(0,0,Screen.width,Screen.height);
		}
		/// <summary>
		/// Offline, gameUrl holds no links, so the fail-safe button and its caption are hidden;
		/// they are turned back on otherwise because the same page object is reused.
		/// </summary>
		void ShowExitPage(){
				ismoreGameShowing=true;				
				ExitPage.SetActive(true);
				if (isInterNetOn==false) {
						exitMoreGame.gameObject.SetActive(false);
						playNowText.gameObject.SetActive(false);
				} else {
						exitMoreGame.gameObject.SetActive(true);
						playNowText.gameObject.SetActive(true);
				}
				
		}
}
