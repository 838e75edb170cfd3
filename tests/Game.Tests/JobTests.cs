// One test for each job of the game, played through the example's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : Play
{
	[Fact]
	public void LoadingGrowsDotsMakesMusicOnceAndLoadsInGame()
	{
		Engine.LoadScene("Loading");
		// A frame's LoadingText is recorded only when it differs from the last entry, so seen
		// holds the order of changes rather than one entry per frame.
		List<string> seen = new List<string>();
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame();
			if (seen.LastOrDefault() != Text("LoadingText")) seen.Add(Text("LoadingText"));
		}
		Assert.Equal(new[] { "LOADING", "LOADING.", "LOADING.." }, seen.Take(3));
		Assert.Equal(new Vector3(0, 0, -10), Assert.Single(Engine.Objects, g => g.name == "MenuBg(Clone)").transform.position);
		// The clone is moved away and the scene loaded again. Exactly one MenuBg(Clone) must then
		// exist, and it must be back at (0, 0, -10).
		Go("MenuBg(Clone)").transform.position = new Vector3(5, 5, 5);
		Engine.LoadScene("Loading");
		Assert.Equal(new Vector3(0, 0, -10), Assert.Single(Engine.Objects, g => g.name == "MenuBg(Clone)").transform.position);
		// GameManager must be absent 1.9 seconds after the second load and present 0.2 seconds
		// later, which places its arrival between those two times.
		Engine.Wait(1.9f);
		Assert.Null(Go("GameManager"));
		Engine.Wait(0.2f);
		Assert.NotNull(Go("GameManager"));
	}

	[Fact]
	public void MenuMusicStaysAcrossLoadsUntilALevel()
	{
		Offline();
		Engine.LoadScene("Loading");
		Engine.LoadScene("Menu");
		Assert.True(On("MenuBg(Clone)"));
		Load(1);
		Assert.Null(Go("MenuBg(Clone)"));
	}

	[Fact]
	public void LevelChallengeShowsLevelAndMissionWithoutPlay()
	{
		PlayerPrefs.SetInt("Stage", 2);
		PlayerPrefs.SetInt("Level2", 12);
		Engine.LoadScene("InGame");
		Assert.True(On("Level12"));
		// Of Level0 through Level26, only the one chosen by Stage 2's stored Level2 value of 12
		// may be active.
		Assert.Equal(1, Enumerable.Range(0, 27).Count(i => On("Level" + i)));
		Assert.True(On("soundEff(Clone)"));
		Assert.Equal("Reach Target 16000", Text("ChallengeText"));
		Engine.Wait(0.4f);
		// The challenge panel reaches y 0 within 0.4 seconds. Four seconds later shouldPlay is
		// still false, because nothing in this test starts play.
		Assert.Equal(0, Pos("ChallengePanel").y);
		Engine.Wait(4);
		Assert.False(Game.shouldPlay);
	}

	[Fact]
	public void MissionTextsAndKindsOfLevels1To26()
	{
		Load(1);
		// kinds holds one digit for each of levels 1 to 25: 0 means a target-score mission, and 1
		// to 3 mean a Bronzy, Silver or Gold rank in time. targets is read only for kind 0, so its
		// zeros sit at rank levels. Level 5 has kinds[4] = 0 and targets[4] = 9500 and lies in
		// 4..7, giving "Reach Target 9500 In Time"; level 8 has kind 1, giving "Rank Atleast
		// Bronzy In Time".
		string kinds = "0000000123001230330012233";
		int[] targets = { 1000, 3000, 7500, 9000, 9500, 12000, 13000, 0, 0, 0, 15000, 16000, 0, 0, 0, 20000, 0, 0, 21000, 22000 };
		for (int level = 1; level <= 25; level++)
		{
			int k = kinds[level - 1] - '0';
			Assert.Equal(k > 0 ? "Rank Atleast " + new[] { "", "Bronzy", "Silver", "Gold" }[k] + " In Time"
				: "Reach Target " + targets[level - 1] + (level >= 4 && level <= 7 ? " In Time" : ""), Game.MissionStage1(level));
			Assert.Equal(k, Game.kindOfChallange);
		}
		// Past level 25 the text becomes the coming-soon notice and the kind falls back to 0.
		Assert.Equal("More Level Coming Soon", Game.MissionStage1(26));
		Assert.Equal(0, Game.kindOfChallange);
	}

	[Fact]
	public void StartCountsDownThenPlaysAndShowsHelpOnce()
	{
		Load(1);
		GM("OnHidechallege");
		Assert.True(On("sound123(Clone)"));
		List<string> seen = new List<string>();
		// Over 96 frames the Countdown text must pass through empty, 1, 2 and 3 in that order with
		// play still off; a further quarter second starts play.
		for (int i = 0; i < 96; i++)
		{
			Engine.Frame();
			if (seen.LastOrDefault() != Text("Countdown")) seen.Add(Text("Countdown"));
		}
		Assert.Equal(new[] { "", "1", "2", "3" }, seen);
		Assert.False(Game.shouldPlay);
		Engine.Wait(0.25f);
		Assert.True(Game.shouldPlay);
		Assert.Equal("", Text("Countdown"));
		// Once play starts, the challenge panel sits at y 600 and the first help panel shows,
		// giving way to the second after one second.
		Assert.Equal(600, Pos("ChallengePanel").y);
		Assert.True(On("HelpPanel1") && !On("HelpPanel2"));
		Engine.Wait(1);
		Assert.True(!On("HelpPanel1") && On("HelpPanel2"));
		Engine.Wait(4);
		// The help page is gone five seconds later. On a fresh load and start of level 1,
		// HelpPanel1 stays hidden, so the help shows only once.
		Assert.Null(Go("HelpPage"));
		Load(1);
		Start();
		Assert.False(On("HelpPanel1"));
	}

	[Fact]
	public void ScoringWithMultiplierMedalsAndGoldCompletesUntimedLevel()
	{
		Load(1);
		UI("GiveScore", 600);
		Assert.Equal(new[] { "600", "1000", "BRONZY", "1000" }, new[] { Text("Score"), Text("TargetScore"), Text("NextMedal"), Text("NextMedalScore") });
		Assert.True(On("BronzyMedal") && !On("SilverMedal") && !On("GoldMedal"));
		// A multiplier of -1 still adds the score once: 600 + 600 gives 1200, passing the 1000
		// Bronzy mark and naming Silver at 2000 next.
		StaticHolder.multiplier = -1;
		UI("GiveScore", 600);
		Assert.Equal(new[] { "1200", "SILVER", "2000" }, new[] { Text("Score"), Text("NextMedal"), Text("NextMedalScore") });
		Assert.True(!On("BronzyMedal") && On("SilverMedal") && !On("GoldMedal"));
		// With multiplier 2 the 900 counts double, so 1200 + 1800 = 3000. The level complete panel
		// then reaches y 0 within 0.4 seconds.
		StaticHolder.multiplier = 2;
		UI("GiveScore", 900);
		Assert.Equal("3000", Text("Score"));
		Engine.Wait(0.4f);
		Assert.Equal(0, Pos("LevelCompletePanel").y);
		// Level 8 is a rank mission (kind 1), so the target label reads BEST SCORE, with 7000
		// beside it.
		Load(8);
		UI("GiveScore", 100);
		Assert.Equal("BEST SCORE", Text("TargetText"));
		Assert.Equal("7000", Text("TargetScore"));
	}

	[Fact]
	public void MultiplierShowsItsIcons()
	{
		Load(1);
		StaticHolder.multiplier = 3;
		UI("CheckMultiplier");
		// With multiplier 3, icons Multiplier0 to Multiplier2 show, while Multiplier3 and
		// Multiplier4 stay hidden.
		Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => On("Multiplier" + i)));
		Assert.Equal("3X", Text("MultiplierX"));
	}

	[Fact]
	public void TimerCountsDownAndJudgesAtZero()
	{
		// Level 10 is a Gold rank mission in time. Ten seconds after the challenge is hidden, the
		// clock reads 01:30.
		Load(10);
		GM("OnHidechallege");
		Engine.Wait(10);
		Assert.Equal("01:30", Text("Timer"));
		UI("GiveScore", 18000);
		List<string> shown = new List<string>();
		// The loop runs 89.8 * 30 = 2694 frames and keeps each Timer text. The list must contain
		// 01:00 and no text may end in :60, so whole seconds roll into the minute field.
		for (int i = 0; i < 89.8f * 30; i++) { Engine.Frame(); shown.Add(Text("Timer")); }
		Assert.Contains("01:00", shown);
		Assert.DoesNotContain(shown, t => t.EndsWith(":60"));
		// Play is still on after the loop and off half a second later. With 18000 scored, the
		// level complete panel then appears.
		Assert.True(Game.shouldPlay);
		Engine.Wait(0.5f);
		Assert.False(Game.shouldPlay);
		Engine.Wait(0.4f);
		Assert.Equal(0, Pos("LevelCompletePanel").y);
	}

	[Fact]
	public void LevelCompleteAddsTotalAdvancesAndAsksForAds()
	{
		Offline();
		Menu();
		// The stored total of 500 plus the level score of 3000 gives the 3500 checked in
		// PlayerPrefs and on screen.
		PlayerPrefs.SetInt("TotalScore", 500);
		Playing(1);
		Engine.Wait(37);
		string o = Out(() => { UI("GiveScore", 3000); Engine.Wait(1); });
		Assert.Contains("JGoogleDll.B1Show", o);
		Assert.Contains("JGoogleDll.ShowInterstitialAd", o);
		Assert.Equal(0, Pos("LevelCompletePanel").y);
		Assert.True(On("soundBg(Clone)"));
		Assert.Equal(3500, PlayerPrefs.GetInt("TotalScore"));
		Assert.Equal("3500", Text("TotalScore"));
		// The next mission is level 2's, whose target in the table above is 3000. The stored
		// Level0 value advances to 2.
		Assert.Equal("Reach Target 3000", Text("NextMission"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level0"));
	}

	[Fact]
	public void SaveMeGivesThirtySecondsAndNoShowsFail()
	{
		// The stored total of 200 plus the 100 scored gives the 300 shown on the fail screen.
		PlayerPrefs.SetInt("TotalScore", 200);
		Load(4);
		GM("OnHidechallege");
		UI("GiveScore", 100);
		// By 60.6 seconds into level 4, play has stopped and the save-me panel is at y 0.
		Engine.Wait(60.6f);
		Assert.False(Game.shouldPlay);
		Assert.Equal(0, Pos("SaveMePanel").y);
		// Saving resumes play on the next frame with the clock at 00:29. Play is still on at 29.8
		// seconds, and by 30.6 seconds the save-me panel is back at y 0.
		UI("SaveMe");
		Engine.Frame();
		Assert.True(Game.shouldPlay);
		Assert.Equal("00:29", Text("Timer"));
		Engine.Wait(29.8f);
		Assert.True(Game.shouldPlay);
		Assert.Equal(620, Pos("SaveMePanel").y);
		Engine.Wait(0.8f);
		Assert.Equal(0, Pos("SaveMePanel").y);
		UI("OnNo");
		Engine.Wait(0.4f);
		Assert.Equal(0, Pos("LevelFailPanel").y);
		// This is the level 4 entry of the table above: target 9000, with In Time because 4 lies
		// in 4..7.
		Assert.Equal("Reach Target 9000 In Time", Text("FailedMission"));
		Assert.Equal("300", Text("FailTotalScore"));
	}

	[Fact]
	public void NextMissionWaitsForPopUpAndEndsInMenuPast25()
	{
		// With facebookcount at 5, the first OnNextMission leaves the complete panel up and level
		// 1 loaded. Only after the postOnFace pop-up gets ExitPanel does the next call move on to
		// level 2.
		InGameUI.facebookcount = 5;
		Load(1);
		GM("LevelCompleted");
		UI("OnNextMission");
		Engine.Wait(0.4f);
		Assert.Equal(0, Pos("LevelCompletePanel").y);
		Assert.True(On("Level1"));
		Send("postOnFace(Clone)", "ExitPanel");
		Engine.Frame();
		UI("OnNextMission");
		Engine.Wait(0.4f);
		Assert.Equal(620, Pos("LevelCompletePanel").y);
		Assert.True(On("Level2") && !On("Level1"));
		// Level 25 is the last one. Completing it with 1000 stored plus 500 scored shows the
		// game-win panel with 1500, and next mission from there reaches the scene holding
		// MoreGameAction.
		PlayerPrefs.SetInt("TotalScore", 1000);
		Load(25);
		UI("GiveScore", 500);
		GM("LevelCompleted");
		Engine.Wait(0.4f);
		Assert.Equal(0, Pos("GameWinPanel").y);
		Assert.Equal("1500", Text("GameWinTotal"));
		Offline();
		UI("OnNextMission");
		Engine.Frame();
		Assert.NotNull(Go("MoreGameAction"));
	}

	[Fact]
	public void RetryRestartsInPlaceRetryByPauseReloadsHomeGoesToMenu()
	{
		Load(4);
		UI("GiveScore", 500);
		UI("OnNo");
		Engine.Wait(0.4f);
		// The manager object is held to compare identities. After OnRetry's countdown the same
		// object is found, so the level restarts in place. OnRetryByPause destroys it, so it then
		// compares equal to null through Object's == operator.
		GameObject manager = Go("GameManager");
		UI("OnRetry");
		Engine.Wait(0.4f);
		Assert.Equal(620, Pos("LevelFailPanel").y);
		Assert.Equal("0", Text("Score"));
		Engine.Wait(3.2f);
		Assert.True(Game.shouldPlay);
		Assert.True(manager == Go("GameManager"));
		// With Sound set to ON, the reload restores the volume to 1 from the 0 set here.
		PlayerPrefs.SetString("Sound", "ON");
		AudioListener.volume = 0;
		UI("OnRetryByPause");
		Engine.Frame();
		Assert.True(manager == null && Go("GameManager") != null);
		Assert.Equal(1, AudioListener.volume);
		Offline();
		UI("OnHome");
		Engine.Frame();
		Assert.Null(Go("GameManager"));
		Assert.NotNull(Go("MoreGameAction"));
	}

	[Fact]
	public void PauseStopsPlayAndSoundAndResumes()
	{
		PlayerPrefs.SetString("Sound", "ON");
		Load(1);
		// Pausing before play starts does nothing. Once play has started, each call toggles the
		// panel, shouldPlay and the volume between 0 and 1.
		UI("PauseTheGame");
		Assert.False(On("PausePanel"));
		Start();
		UI("PauseTheGame");
		Assert.True(On("PausePanel") && !Game.shouldPlay && AudioListener.volume == 0);
		UI("PauseTheGame");
		Assert.True(!On("PausePanel") && Game.shouldPlay && AudioListener.volume == 1);
	}

	[Fact]
	public void AimingTurnsTheSpineAThirdAFrameAndSteersTheArrowWhilePlaying()
	{
		Playing(1);
		Transform spine = Go("Spine").transform;
		Engine.Wait(1);
		Assert.NotEqual(Quaternion.identity, spine.rotation);
		float yaw = spine.rotation.eulerAngles.y;
		Input.SetAxis("Horizontal", 0.9f);
		Engine.Frame();
		// Adding 540, taking the remainder by 360 and subtracting 180 wraps the yaw change into
		// -180..180, so a turn across 360 still counts as small: a yaw going from 359.9 to 0.14
		// gives 180.24 % 360 - 180 = 0.24.
		Assert.InRange((spine.rotation.eulerAngles.y - yaw + 540) % 360 - 180, 0.22, 0.26);
		Input.SetAxis("Vertical", 100);
		Engine.Wait(1);
		// The pitch of the spine's forward is the asin of its y component. A large Vertical input
		// held for a second must settle it at 60 degrees, within one degree.
		Assert.Equal(60, Math.Asin(Math.Abs((spine.rotation * Vector3.forward).y)) * 180 / Math.PI, 1);
		Assert.DoesNotContain("its Hit", Out(() => { GM("Fire"); Engine.Frame(); }));
		// A dot product above 0.999 between the aim and the arrow's forward means the arrow flies
		// within about 2.6 degrees of where the spine points.
		Vector3 aim = spine.rotation * Vector3.forward, flight = Go("Arrow(Clone)").transform.forward;
		Assert.True(aim.x * flight.x + aim.y * flight.y + aim.z * flight.z > 0.999f);
		Quaternion turned = spine.rotation;
		UI("PauseTheGame");
		Engine.Wait(0.5f);
		// Half a second of frames while paused must leave the spine's rotation equal, field for
		// field.
		Assert.Equal(turned, spine.rotation);
	}

	[Fact]
	public void AnimationEventsShowBowAndArrowInHand()
	{
		PlayerPrefs.SetInt("BowNo", 2);
		Load(1);
		Send("ArcheryPlayer", "EnableBow");
		// With BowNo at 2, EnableBow leaves only bow2's renderer enabled.
		Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Go("bow" + i).GetComponent<MeshRenderer>().enabled));
		Send("ArcheryPlayer", "EnableDummyArrowAgain");
		Assert.True(On("ArrowInHand"));
	}

	[Fact]
	public void FiringLaunchesArrowsAndCountsHits()
	{
		Load(1);
		Animator anim = Go("GunMachanics").GetComponent<Animator>();
		GM("Fire");
		Assert.Empty(anim.integers);
		Start();
		List<int> hits = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			// Hit climbs 1, 2, 3 over three shots. With the state set to WeaponFire before the
			// fourth shot, Hit drops to 0, yet that shot still adds the fourth arrow.
			if (i == 3) anim.currentState = "WeaponFire";
			GM("Fire");
			hits.Add(anim.integers["Hit"]);
		}
		Assert.Equal(new[] { 1, 2, 3, 0 }, hits);
		Assert.Equal(1, anim.integers["Index"]);
		GameObject[] arrows = Engine.Objects.Where(g => g.name == "Arrow(Clone)").ToArray();
		Assert.Equal(4, arrows.Length);
		// Each arrow spawns at (0, 1, -10) facing almost straight along +z; a forward z above
		// 0.9998 allows about 1.1 degrees of tilt.
		Assert.All(arrows, a => Assert.Equal(new Vector3(0, 1, -10), a.transform.position));
		Assert.All(arrows, a => Assert.True(a.transform.forward.z > 0.9998f));
		// In the Reload state firing adds no arrow, and UnFired then resets Index from 1 to 0.
		anim.currentState = "Reload";
		GM("Fire");
		Assert.Equal(4, Engine.Objects.Count(g => g.name == "Arrow(Clone)"));
		GM("UnFired");
		Assert.Equal(0, anim.integers["Index"]);
	}

	[Fact]
	public void ArrowThatHitsTheTargetLogsAndPlaysHitSound()
	{
		Playing(1);
		string hit = Out(() => { GM("Fire"); Engine.Frame(); });
		// The hit is logged before the hit sound. The sound's position, printed by
		// Vector3.ToString, ends with z 29.5. After GunCamera is turned 180 degrees about up,
		// firing gives no hit.
		InOrder(hit, "its Hit", "Hit sound at (");
		Assert.Contains(", 29.5)", hit);
		Go("GunCamera").transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
		Assert.DoesNotContain("its Hit", Out(() => { GM("Fire"); Engine.Frame(); }));
	}

	[Fact]
	public void CrosshairDrawnAtCentreOnlyWhilePlaying()
	{
		Load(1);
		Engine.Frame();
		Assert.Empty(GUI.drawn);
		Start();
		Engine.Frame();
		var drawn = Assert.Single(GUI.drawn);
		// The 64 by 64 crosshair is centred on the 1280 by 800 screen: (1280 - 64) / 2 = 608 and
		// (800 - 64) / 2 = 368.
		Assert.Equal(new Rect(608, 368, 64, 64), drawn.rect);
		Assert.Equal("crosshair", drawn.image.name);
		Assert.Equal(0.8f, drawn.color.a);
		UI("PauseTheGame");
		Engine.Frame();
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void TapOnButtonSendsItsMessageTapOnNothingDoesNothing()
	{
		Playing(1);
		// A tap at (1230, 760) pauses the game. A tap at (640, 400) writes nothing and leaves the
		// pause panel open.
		Click(1230, 760);
		Assert.True(On("PausePanel"));
		Assert.Equal("", Out(() => Click(640, 400)));
		Assert.True(On("PausePanel"));
	}

	/// <summary>
	/// AnimIn and AnimOut are private and have no callers here. They are reached by name and record
	/// the order in which they are reached.
	/// </summary>
	class Probe : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();
		void AnimIn() { got.Add("in"); }
		void AnimOut() { got.Add("out"); }
	}

	[Fact]
	public void AnimationEventerForwardsAndTogglesAnimators()
	{
		Load(1);
		Probe probe = Go("ArcheryPlayer").AddComponent<Probe>();
		Send("AnimationEventer", "AnimIn");
		Send("AnimationEventer", "AnimOut");
		Assert.Equal(new[] { "in", "out" }, probe.got);
		Animator gun = Go("GunMachanics").GetComponent<Animator>(), archer = Go("ArcheryPlayer").GetComponent<Animator>();
		// Both animators are switched off first, so the test can see EnableAnim and EnableAnimator
		// turn them back on while DisableAnim turns off the eventer's own animator.
		gun.enabled = archer.enabled = false;
		Send("AnimationEventer", "EnableAnim");
		Send("AnimationEventer", "EnableAnimator");
		Send("AnimationEventer", "DisableAnim");
		Assert.True(gun.enabled && archer.enabled && !Go("AnimationEventer").GetComponent<Animator>().enabled);
	}

	[Fact]
	public void DestroyInSecRemovesAfterItsTime()
	{
		Engine.LoadScene("InGame");
		// The soundEff clone lives past 1.3 seconds and is gone by 1.5.
		Engine.Wait(1.3f);
		Assert.True(On("soundEff(Clone)"));
		Engine.Wait(0.2f);
		Assert.Null(Go("soundEff(Clone)"));
	}

	[Fact]
	public void SizersFollowTheScreen()
	{
		Offline();
		Menu();
		// Font sizes follow the width by integer division: 1280 / 40 = 32 and 1280 / 24 = 53. The
		// logo inset is half of the 1280 by 800 screen.
		Assert.Equal(1280 / 40, Go("Title").GetComponent<GUIText>().fontSize);
		Assert.Equal(1280 / 24, Go("Subtitle").GetComponent<GUIText>().fontSize);
		Assert.Equal(new Rect(0, 0, 640, 400), Go("Logo").GetComponent<GUITexture>().pixelInset);
		Send("Title", "SetText", "Play");
		Assert.Equal("Play", Text("Title"));
	}

	[Fact]
	public void LeaderboardShowsTopThreeAndMakesPlayersRow()
	{
		// Alexandrina is cut to its first nine letters followed by --. The two lists hold the
		// names and scores 900, 700 and 500, leaving out the player's own 800, which is stored as
		// one of five rows.
		string file = Board("me", 800, "Alexandrina", 900, "bob", 700, "cy", 500, "dan", 400);
		Assert.Equal("\n1. Alexandri--\n2. bob\n3. cy", Text("Rankers"));
		Assert.Equal("\n  : 900\n  : 700\n  : 500", Text("LevelsRa"));
		Assert.Equal(800, Rows(file)["me"]);
		Assert.Equal(5, Rows(file).Count);
		// With PARSE_USER unset, the board asks for a login. With PARSE_DATA pointing at a file
		// that holds only "{", it shows the connection notice instead.
		Environment.SetEnvironmentVariable("PARSE_USER", null);
		Menu();
		Assert.Equal("Your Are Not Login", Text("Rankers"));
		File.Delete(file);
		file = Path.GetTempFileName();
		File.WriteAllText(file, "{");
		Environment.SetEnvironmentVariable("PARSE_DATA", file);
		Environment.SetEnvironmentVariable("PARSE_USER", "me");
		Menu();
		Assert.Equal("Check Internet\nConnection", Text("Rankers"));
		File.Delete(file);
	}

	[Fact]
	public void FacebookButtonSignsInOrOutByItsTexture()
	{
		Offline();
		Assert.Contains("JFacebook.isAlreadyConnected", Out(Menu));
		// A click at (50, 50) signs in or out according to the button's current texture, which
		// ChangeTextureTo 1 and 0 switch. A click at (640, 700) makes no Facebook call.
		Assert.Equal("signIn", Tex("SignInFacebook"));
		Assert.Contains("JFacebook.SignIn", Out(() => Click(50, 50)));
		Send("SignInFacebook", "ChangeTextureTo", 1);
		Assert.Equal("signOut", Tex("SignInFacebook"));
		Assert.Contains("JFacebook.SignOut", Out(() => Click(50, 50)));
		Send("SignInFacebook", "ChangeTextureTo", 0);
		Assert.Equal("signIn", Tex("SignInFacebook"));
		Assert.DoesNotContain("JFacebook", Out(() => Click(640, 700)));
	}

	[Fact]
	public void MoreGamesLoadsOpensClosesAndExitPageAnswers()
	{
		using (new Server(Xml(4)))
		{
			Engine.LoadScene("Menu");
			Engine.Wait(2.2f);
			Assert.False(Go("NoConnection").GetComponent<GUITexture>().enabled);
			Assert.Equal(new[] { "g1.jpg", "g2.jpg", "g7_exit.jpg" }, new[] { Tex("MoreGame0"), Tex("MoreGame1"), Tex("MoreGame6") });
			Send("MoreGameAction", "OpenMoreGame");
			Assert.True(MoreGameAction.ismoreGameShowing);
			Assert.Contains("OpenURL: market://details?id=x.g1", Out(() => Click(300, 450)));
			// MoreGame7's inset is shrunk to 20 by 20 at the origin so that a click at (10, 10)
			// lands on it; that click must write no Error.
			Go("MoreGame7").GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 20, 20);
			Assert.DoesNotContain("Error", Out(() => Click(10, 10)));
			// A click at (1200, 720) hides MoreGameP at once, while ismoreGameShowing is false
			// only by 0.9 seconds later.
			Click(1200, 720);
			Assert.False(On("MoreGameP"));
			Engine.Wait(0.9f);
			Assert.False(MoreGameAction.ismoreGameShowing);
			Send("MoreGameAction", "ShowExitByOther");
			// Online, the exit page shows the more-game offer and the play-now text. A click at
			// (500, 400) opens a store link, one at (720, 100) closes the page, and one at (350,
			// 100) quits.
			Assert.True(On("ExitPage") && On("ExitMoreGame") && On("PlayNowText"));
			Assert.Contains("OpenURL: market://details?id=x.g1", Out(() => Click(500, 400)));
			Click(720, 100);
			Assert.False(On("ExitPage"));
			Send("MoreGameAction", "ShowExitByOther");
			Assert.Contains("Application.Quit", Out(() => Click(350, 100)));
		}
	}

	[Fact]
	public void MenuOfflineShowsNoConnectionNoPlayNowAndDefaultAds()
	{
		Offline();
		Menu();
		// Offline, the no-connection notice shows, the exit page lacks the more-game offer and
		// play-now text, and a menu ad is cached through Chartboost with no Google call.
		Assert.True(Go("NoConnection").GetComponent<GUITexture>().enabled);
		Send("MoreGameAction", "ShowExitByOther");
		Assert.True(On("ExitPage") && !On("ExitMoreGame") && !On("PlayNowText"));
		string o = Out(() => Send("AdController", "LoadAd", "menu"));
		Assert.Contains("ChartboostExample.CacheChartBoost", o);
		Assert.DoesNotContain("JGoogleDll", o);
	}

	[Fact]
	public void BigAdLoadsSlidesInOpensStoreAndReloadsOnClose()
	{
		using (Server server = new Server(Xml(4, show: "true")))
		{
			Engine.LoadScene("Menu");
			Engine.Wait(0.2f);
			// ShowAd slides the ad to x 0 within 0.8 seconds. The served XML is swapped before
			// closing, so the closing click at (1180, 700) opens nothing, the ad slides to x -5,
			// and two seconds later it carries the new image.
			Assert.Equal("bigBigAd.jpg", Tex("BigAdHandler"));
			Assert.True(On("BigAdClose"));
			Send("BigAdHandler", "ShowAd");
			Engine.Wait(0.8f);
			Assert.Equal(0, Pos("BigAdHandler").x);
			Assert.True(BigAdHandler.isShowing);
			Assert.Contains("OpenURL: market://details?id=x.big", Out(() => Click(640, 400)));
			server.xml = Xml(4, big: "next", show: "true");
			Assert.DoesNotContain("OpenURL", Out(() => Click(1180, 700)));
			Engine.Wait(0.8f);
			Assert.Equal(-5, Pos("BigAdHandler").x);
			Assert.False(BigAdHandler.isShowing);
			Engine.Wait(2);
			Assert.Equal("nextBigAd.jpg", Tex("BigAdHandler"));
		}
	}

	[Fact]
	public void AdControllerStartsSdksInOrderGatesAdsAndShowsThemOnLevelResults()
	{
		// The levelcom and levelfail entries of the served XML are changed, and the level-result
		// checks below depend on them.
		using (new Server(Xml(4).Replace("levelcom='c'", "levelcom='u'").Replace("levelfail='ad'", "levelfail='c'")))
		{
			string o = Out(() => { Engine.LoadScene("Menu"); Engine.Wait(16.5f); });
			// Within 16.5 seconds of the menu loading, the SDK calls must appear in this order;
			// the local notification must come only in the following second.
			InOrder(o, "ChartboostExample.CacheChartBoost", "JGoogleDll.StartInterstitialAd", "JGoogleDll.CreateBannerUpperCneter",
				"JGoogleDll.LoadInterstitialAd", "JGplusCaller.CreateGPlusButton 5,425");
			Assert.DoesNotContain("JNotificationNative", o);
			Assert.Contains("JNotificationNative.SetLocalNotification", Out(() => Engine.Wait(1)));
			Assert.Contains("JGoogleDll.LoadInterstitialAd", Out(() => Send("AdController", "LoadAd", "menu")));
			// A levelfail ad is refused at first, shown three seconds later, and refused again
			// right after it has been shown.
			Assert.DoesNotContain("ShowChartBoost", Out(() => Send("AdController", "ShowAd", "levelfail")));
			Engine.Wait(3);
			Assert.Contains("ChartboostExample.ShowChartBoost", Out(() => Send("AdController", "ShowAd", "levelfail")));
			Assert.DoesNotContain("ShowChartBoost", Out(() => Send("AdController", "ShowAd", "levelfail")));
			Assert.Contains("JGoogleDll.B1Show", Out(() => Send("AdController", "ShowBanner")));
			Assert.Contains("JGoogleDll.B1Hide", Out(() => Send("AdController", "HideBanner")));
			Playing(1);
			string won = Out(() => { UI("GiveScore", 3000); Engine.Wait(1); });
			InOrder(won, "SmallAdsHandler.ShowCBannerAds", "JUnityAds.GiveRewards");
			Assert.DoesNotContain("Error", won);
			Assert.Contains("SmallAdsHandler.HideAd", Out(() => UI("OnNextMission")));
			UI("OnNo");
			Assert.Contains("SmallAdsHandler.ShowCBannerAds", Out(() => Engine.Wait(1)));
			Assert.Contains("SmallAdsHandler.HideAd", Out(() => UI("OnRetry")));
			// With DisableAds at 1, after 21 seconds neither loading nor showing an ad writes
			// anything.
			PlayerPrefs.SetInt("DisableAds", 1);
			Engine.Wait(21);
			Assert.Equal("", Out(() => { Send("AdController", "LoadAd", "menu"); Send("AdController", "ShowAd", "levelcom"); }));
			// With Stage 1, a Level1 value of 2 adds no push component and 3 adds one; a repeated
			// send still leaves exactly one.
			PlayerPrefs.SetInt("Stage", 1);
			PlayerPrefs.SetInt("Level1", 2);
			Send("AdController", "AddPushWoosh");
			Assert.Null(Go("AdController").GetComponent<PushNotificationsAndroid>());
			PlayerPrefs.SetInt("Level1", 3);
			Send("AdController", "AddPushWoosh");
			Send("AdController", "AddPushWoosh");
			Assert.Single(Go("AdController").GetComponents<PushNotificationsAndroid>());
		}
	}
}
