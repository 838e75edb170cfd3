// The engine's part that Unity's scene and prefab files would hold: the scenes Menu, Loading and
// InGame and the prefabs, built in code with the fields that the scripts read. Art that is missing
// is a blank placeholder texture. Objects are named after their main script.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const string PackageId = "com.example.archery";
	/// <summary>
	/// This single 64 by 64 texture backs every GUITexture that Gui builds and the big ad's banner;
	/// "show" prints its name as "blank".
	/// </summary>
	static readonly Texture2D blank = new Texture2D(64, 64) { name = "blank" };

	public static void Register()
	{
		// These names are the ones the program's first argument and the "load" command take.
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Loading", Loading);
		Engine.RegisterScene("InGame", InGame);
		// Only builders are stored here; Engine.Prefab runs one on first request, marks its
		// objects as assets, takes them out of the live list and caches the result, so later
		// requests get the same object.
		Engine.RegisterPrefab("MenuBg", () => Prefab<MenuClipBg>("MenuBg").gameObject);
		// Each lambda captures that iteration's own foreach variable, so every sound prefab gets
		// its own name rather than the last one.
		foreach (string sound in new[] { "soundEff", "sound123", "soundBg" })
			Engine.RegisterPrefab(sound, () => Prefab<DestroyInSec>(sound).gameObject);
		foreach (string message in new[] { "postOnFace", "ratetheApp" })
			Engine.RegisterPrefab(message, () => Prefab<MessagePanel>(message).gameObject);
		// The arrow prefab is a DestroyInSec set to 2 plus an AS_Bullet, whose Start casts a ray
		// up to 1000 units along the arrow's forward.
		Engine.RegisterPrefab("Arrow", () =>
		{
			DestroyInSec arrow = Prefab<DestroyInSec>("Arrow");
			arrow.destroyTime = 2;
			arrow.gameObject.AddComponent<AS_Bullet>();
			return arrow.gameObject;
		});
	}

	/// <summary>
	/// The new object carries just the one component; returning it lets callers set its fields and
	/// still reach gameObject.
	/// </summary>
	static T Prefab<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// Passing active: false keeps the object inactive, so after the scene builder LoadNow runs
	/// neither Awake nor OnEnable for its scripts.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, float x = 0, float y = 0, float z = 0, bool active = true) where T : Component, new()
	{
		return Obj(name, x, y, z, active).AddComponent<T>();
	}

	/// <summary>A GUITexture at a position given as a fraction of the screen.</summary>
	static GUITexture Gui(string name, float x, float y, float width = 0, float height = 0, bool active = true)
	{
		// Position x and y are fractions of the screen, since GetScreenRect multiplies them by the
		// screen size; width and height go to the pixel inset, so the default gives an empty rect
		// at that point.
		GUITexture g = Add<GUITexture>(name, x, y, 0, active);
		g.texture = blank;
		g.pixelInset = new Rect(0, 0, width, height);
		return g;
	}

	/// <summary>
	/// Camera.main returns the first active camera in creation order, so building this camera first
	/// in each scene keeps it main even after InGame adds GunCamera.
	/// </summary>
	static Camera MainCamera() { return Add<Camera>("Main Camera", 0, 0, -10); }

	static void Menu()
	{
		MainCamera();
		// One object carries all the ad and service wrappers, so scripts can look any of them up
		// on the same object.
		GameObject ads = Obj("AdController");
		ads.AddComponent<JAdController>();
		ads.AddComponent<JGoogleDll>();
		ads.AddComponent<ChartboostExample>();
		ads.AddComponent<JAdColony>();
		ads.AddComponent<JGplusCaller>();
		ads.AddComponent<JNotificationNative>();
		ads.AddComponent<JUnityAds>();
		ads.AddComponent<JGoogleAnalytics>();
		ads.AddComponent<SmallAdsHandler>();

		MoreGameAction more = Add<MoreGameAction>("MoreGameAction");
		more.packId = PackageId;
		more.MoreGameP = Obj("MoreGameP", active: false);
		more.ExitPage = Obj("ExitPage", active: false);
		more.CommonOBj = Obj("CommonObj");
		more.bgMoreGame = Gui("BgMoreGame", 0, 0);
		more.titleMoreGame = Gui("TitleMoreGame", 0.38f, 0.9f);
		more.closeMoregame = Gui("CloseMoreGame", 0.93f, 0.88f);
		more.moregameJoystic = Gui("MoreGameJoystick", 0.02f, 0.88f);
		// NoConnection starts disabled, so "show" prints it with "(hidden)" until a script enables
		// it.
		more.wifiNoTconnectGui = Gui("NoConnection", 0.33f, 0.27f);
		more.wifiNoTconnectGui.enabled = false;
		// All eight slots sit at 0,0 with the blank texture and an empty inset.
		more.Moregame = new GUITexture[8];
		for (int i = 0; i < more.Moregame.Length; i++) more.Moregame[i] = Gui("MoreGame" + i, 0, 0);
		more.yesGui = Gui("ExitYes", 0.25f, 0.1f);
		more.noGui = Gui("ExitNo", 0.55f, 0.1f);
		more.areYouSure = Gui("AreYouSure", 0.16f, 0.8f);
		more.strip = Gui("Strip", 0, 0.78f);
		// ExitMoreGame is the only one of these with a size: a 400 by 200 pixel inset from its
		// point at 35 percent across and 40 percent up.
		more.exitMoreGame = Gui("ExitMoreGame", 0.35f, 0.4f, 400, 200);
		more.rateBtn = Gui("RateButton", 0.9f, 0.1f);
		more.rateText = Gui("RateText", 0.3f, 0.32f);
		more.playNowText = Gui("PlayNowText", 0.39f, 0.34f);
		more.bgExit = Gui("BgExit", 0, 0);

		// The big ad's banner is its own GUITexture, so that it slides in with the object.
		BigAdHandler big = Add<BigAdHandler>("BigAdHandler", -5);
		big.gameObject.AddComponent<GUITexture>().texture = blank;
		big.smallBannerTexture = big.gameObject;
		big.packageId = PackageId;
		big.playMod = "";
		// The close button starts inactive, so its scripts don't wake until something activates
		// it.
		big.closeGui = Gui("BigAdClose", 0.9f, 0.85f, active: false);

		RankManager rank = Add<RankManager>("RankManager");
		rank.rankers = Add<TextMesh>("Rankers");
		// rankerObj is the Rankers text's own object, not a separate one.
		rank.rankerObj = rank.rankers.gameObject;
		rank.levelsRa = Add<TextMesh>("LevelsRa");
		rank.yourRank = Add<TextMesh>("YourRank");

		GUITexture signButton = Gui("SignInFacebook", 0.02f, 0.02f, 96, 96);
		SignInFacebook sign = signButton.gameObject.AddComponent<SignInFacebook>();
		sign.signIn = new Texture2D(96, 96) { name = "signIn" };
		sign.signOut = new Texture2D(96, 96) { name = "signOut" };
		// The button starts out showing the signIn texture; the signOut texture is only stored on
		// the script.
		signButton.texture = sign.signIn;
		signButton.gameObject.AddComponent<JFacebook>();
		signButton.gameObject.AddComponent<JGameServices>();

		GUIText title = Add<GUIText>("Title", 0.5f, 0.95f);
		title.text = "ARCHERY";
		title.gameObject.AddComponent<GuiTexSizer>().fontSize = 40;
		Add<GUIText>("Subtitle", 0.5f, 0.88f).gameObject.AddComponent<SelfGuitTextSizer>();
		GUITexture logo = Gui("Logo", 0.25f, 0.3f);
		// Logo gets a 640 by 400 size on its sizer while its own inset stays empty.
		logo.gameObject.AddComponent<SelfTextureSizers>().sizeS = new Vector2(640, 400);
		logo.gameObject.AddComponent<GuiTextureSizer>();
	}

	static void Loading()
	{
		MainCamera();
		// The Loading scene holds only the camera and the Loading script with the Text it writes
		// to.
		Add<Loading>("Loading").loadingText = Add<Text>("LoadingText");
	}

	static void InGame()
	{
		MainCamera().gameObject.AddComponent<ButtonChecker>();
		GameManager game = Add<GameManager>("GameManager");
		InGameUI ui = Add<InGameUI>("InGameUI");
		Add<PopUpLoader>("PopUpLoader");
		HelpPage help = Add<HelpPage>("HelpPage");
		help.helpPanel1 = Obj("HelpPanel1", active: false);
		help.helpPanel2 = Obj("HelpPanel2", active: false);
		// Both panels are parented to HelpPage, so destroying HelpPage destroys them too, since
		// the engine destroys every child whose parent is the destroyed object's transform.
		help.helpPanel1.transform.parent = help.helpPanel2.transform.parent = help.transform;

		// ChallengePanel starts 600 units up and the result panels 620, in the units where one
		// unit of the main camera's view is a pixel.
		game.challegePanel = Obj("ChallengePanel", 0, 600);
		game.challengeText = Add<Text>("ChallengeText");
		game.t321text = Add<Text>("Countdown");
		// This gives 27 active objects named Level0 to Level26, and below, six named Player0 to
		// Player5.
		game.LevelObj = new GameObject[27];
		for (int i = 0; i < game.LevelObj.Length; i++) game.LevelObj[i] = Obj("Level" + i);
		game.customePlayer = new GameObject[6];
		for (int i = 0; i < game.customePlayer.Length; i++) game.customePlayer[i] = Obj("Player" + i);

		ui.scoreInt = Add<Text>("Score");
		ui.targetText = Add<Text>("TargetText");
		ui.targetText.text = "TARGET";
		ui.targetScoreInt = Add<Text>("TargetScore");
		ui.goldtext = Add<Text>("NextMedal");
		ui.GoldInt = Add<Text>("NextMedalScore");
		ui.goldMedal = Add<Image>("GoldMedal");
		ui.silverMedal = Add<Image>("SilverMedal");
		ui.bronzyMedal = Add<Image>("BronzyMedal");
		ui.multiplier = new Image[5];
		for (int i = 0; i < ui.multiplier.Length; i++) ui.multiplier[i] = Add<Image>("Multiplier" + i);
		ui.multiplierX = Add<Text>("MultiplierX");
		ui.timerText = Add<Text>("Timer");
		ui.LevelComPanel = Obj("LevelCompletePanel", 0, 620);
		ui.nextMissionText = Add<Text>("NextMission");
		ui.totalScore = Add<Text>("TotalScore");
		ui.LevelFailPanel = Obj("LevelFailPanel", 0, 620);
		ui.failedMissionText = Add<Text>("FailedMission");
		ui.failTotalScore = Add<Text>("FailTotalScore");
		ui.GameWinPanel = Obj("GameWinPanel", 0, 620);
		ui.totalScoreGameWin = Add<Text>("GameWinTotal");
		ui.saveMe = Obj("SaveMePanel", 0, 620);
		ui.pauseObj = Obj("PausePanel", active: false);

		GameObject archer = Obj("ArcheryPlayer");
		// The Animator is added before ArcheryPlayer, and activation goes through components in
		// order, so it already exists when ArcheryPlayer wakes.
		archer.AddComponent<Animator>();
		ArcheryPlayer player = archer.AddComponent<ArcheryPlayer>();
		player.spineObj = Obj("Spine");
		player.arrowDummyinHand = Obj("ArrowInHand", active: false);
		player.arrowInstPoint = Obj("ArrowPoint");
		player.aimingObj = Obj("AimingObj");
		// These are empty arrays rather than null, so loops over them simply do nothing.
		player.camParent = new GameObject[0];
		player.cams = new GameObject[0];
		// Three renderers named bow0 to bow2 start switched off; "show" prints them as
		// "renderer=off".
		for (int i = 0; i < 3; i++) Add<MeshRenderer>("bow" + i).enabled = false;

		GunMachanics gun = Add<GunMachanics>("GunMachanics");
		gun.bulletPointCam = Add<Camera>("GunCamera", 0, 1, -10);
		// The gun camera is placed at 0,1,-10 first and then parented under the spine object.
		gun.bulletPointCam.transform.parent = player.spineObj.transform;
		gun.anim = gun.gameObject.AddComponent<Animator>();
		// The state is set by hand because the stub Animator never changes state by itself.
		gun.anim.currentState = "WeaponInstant";
		gun.BulletPref = (GameObject)Resources.Load("Arrow");
		gun.Spread = 10;
		gun.reloadAt = 3;
		Add<CrossTarget>("CrossTarget").CrosshairImg = new Texture2D(64, 64) { name = "crosshair" };
		// The box is centred on 0,1,30 and is 6 by 6 by 1, so it spans x from -3 to 3, y from -2
		// to 4 and z from 29.5 to 30.5.
		Add<BoxCollider>("Target", 0, 1, 30).size = new Vector3(6, 6, 1);
		GameObject.Find("Target").AddComponent<Hit_Normal>();

		AnimationEventer eventer = Add<AnimationEventer>("AnimationEventer");
		eventer.gameObject.AddComponent<Animator>();
		eventer.messageObj = archer;
		eventer.AnimatorToActive = gun.gameObject;

		// The on-screen buttons, at screen pixels: one unit of the main camera's view is a pixel.
		Button("FireButton", 1150, 150, 160, 160, game.gameObject, "Fire");
		Button("PauseButton", 1230, 760, 80, 80, ui.gameObject, "PauseTheGame");
	}

	static void Button(string name, float x, float y, float width, float height, GameObject target, string message)
	{
		// Screen pixels, counted from the bottom left, become offsets from the screen centre, as
		// in Camera.ScreenToWorldPoint with the main camera at x 0, y 0: on a 1280 by 800 screen
		// FireButton sits at 510,-250, and any point within 80 pixels of it on each axis falls
		// inside its 160 by 160 box.
		ButtonMethod button = Add<ButtonMethod>(name, x - Screen.width / 2f, y - Screen.height / 2f);
		button.messageObj = target;
		button.message = message;
		button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
	}
}
