// The rules that the jobs rest on, at their edges.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	[Theory]
	[InlineData(0, 1, 60)]
	[InlineData(4, 1, 60)]
	[InlineData(5, 2, 90)]
	[InlineData(9, 2, 90)]
	[InlineData(10, 3, 100)]
	[InlineData(14, 3, 100)]
	[InlineData(15, 4, 120)]
	[InlineData(19, 4, 120)]
	[InlineData(20, 5, 180)]
	[InlineData(25, 5, 180)]
	public void TimeLimitAndPlayerSetByLevelBand(int level, int player, float limit)
	{
		// Zeroed first, so the assertion proves that Load set the limit rather than the
		// constructor's 60 staying in place.
		InGameUI.timeLimit = 0;
		Load(level);
		Assert.Equal(limit, InGameUI.timeLimit);
		Assert.Equal(new[] { player }, Enumerable.Range(1, 5).Where(i => On("Player" + i)));
		// Level 0 is checked against the Level1 object, because Math.Max lifts 0 to 1.
		Assert.True(On("Level" + Math.Max(level, 1)));
	}

	[Theory]
	[InlineData(4, 9000)]
	[InlineData(8, 7000)]
	[InlineData(9, 12000)]
	[InlineData(10, 18000)]
	public void ChallengeKindJudgesByTargetOrMedal(int level, int goal)
	{
		Load(level);
		// One point short of the goal: the assertions expect SaveMePanel at y 0 while
		// LevelCompletePanel stays at 620.
		UI("GiveScore", goal - 1);
		GM("CheckForLevelCompleted");
		// Gives 0.4 seconds of engine frames before the panel positions are read.
		Engine.Wait(0.4f);
		Assert.Equal(0, Pos("SaveMePanel").y);
		Assert.Equal(620, Pos("LevelCompletePanel").y);
		// The one extra point reaches the goal exactly, so equalling it is enough to complete the
		// level.
		UI("GiveScore", 1);
		GM("CheckForLevelCompleted");
		Engine.Wait(0.4f);
		Assert.Equal(0, Pos("LevelCompletePanel").y);
	}

	[Fact]
	public void MultiplierClampsToIconsAndScoresClamped()
	{
		Load(1);
		// 9 is above the five multiplier icons; all five are expected lit and the label and
		// scoring act as 5, so 100 points become 500.
		StaticHolder.multiplier = 9;
		UI("CheckMultiplier");
		Assert.All(Enumerable.Range(0, 5), i => Assert.True(On("Multiplier" + i)));
		Assert.Equal("5X", Text("MultiplierX"));
		UI("GiveScore", 100);
		Assert.Equal("500", Text("Score"));
	}

	[Theory]
	[InlineData(9, "", "")]
	[InlineData(10, "false", "")]
	[InlineData(19, "false", "")]
	[InlineData(20, "false", "false")]
	public void StagesUnlockPastLevels10And20(int level, string stage2, string stage3)
	{
		// Unity's PlayerPrefs.GetString returns an empty string for an unset key, so level 9
		// leaves both locks unset, 10 to 19 set only stage 2 to "false", and 20 also sets stage 3.
		Load(level);
		GM("LevelCompleted");
		Assert.Equal(stage2, PlayerPrefs.GetString("IsStageLock2"));
		Assert.Equal(stage3, PlayerPrefs.GetString("IsStageLock3"));
	}

	[Theory]
	[InlineData(4, 0, true)]
	[InlineData(12, 0, true)]
	[InlineData(16, 0, true)]
	[InlineData(13, 0, false)]
	[InlineData(16, 1, false)]
	public void RatePopUpOnLevels4And12And16UntilRated(int level, int rated, bool shown)
	{
		// IsRated 1 suppresses the pop-up even on level 16.
		PlayerPrefs.SetInt("IsRated", rated);
		Load(level);
		GM("LevelCompleted");
		Assert.Equal(shown, On("ratetheApp(Clone)"));
	}

	[Fact]
	public void SharePopUpOnEverySixthCompletionAcrossReloads()
	{
		// Each pass reloads the scene, so the completion count has to survive reloads; only the
		// sixth pass shows the pop-up.
		for (int i = 1; i <= 7; i++)
		{
			Load(1);
			GM("LevelCompleted");
			Assert.Equal(i == 6, On("postOnFace(Clone)"));
		}
	}

	[Theory]
	[InlineData(1, 512, 0.29, 0.15, 512)]
	[InlineData(2, 400, 0.11, 0.25, 400)]
	[InlineData(3, 400, 0.34, 0.30, 300)]
	[InlineData(4, 300, 0.18, 0.47, 300)]
	[InlineData(5, 400, 0.34, 0.24, 200)]
	public void MoreGamesLayoutByCount(int count, float size, float x, float y, float lastSize)
	{
		// count sets noOfMg; the first tile's size and place and the last tile's width differ by
		// count, e.g. 3 games give 400 then 300.
		using (new Server(Xml(count)))
		{
			Engine.LoadScene("Menu");
			Engine.Wait(2.2f);
			Rect first = Go("MoreGame0").GetComponent<GUITexture>().pixelInset;
			Assert.Equal(size, first.width, 2);
			Assert.Equal(size, first.height, 2);
			Assert.Equal(x, Pos("MoreGame0").x, 2);
			Assert.Equal(y, Pos("MoreGame0").y, 2);
			Assert.Equal(lastSize, Go("MoreGame" + (count - 1)).GetComponent<GUITexture>().pixelInset.width, 2);
			Assert.Equal(count, Enumerable.Range(0, 5).Count(i => On("MoreGame" + i)));
		}
	}

	[Theory]
	[InlineData(1, 250, 500)]
	[InlineData(4, 950, 250)]
	public void OwnSlotShowsAndOpensTheSixthGame(int own, float x, float y)
	{
		// own is the zero-based slot; Xml gives entry own+1 the game's own package id.
		using (new Server(Xml(5, own)))
		{
			Engine.LoadScene("Menu");
			Engine.Wait(2.2f);
			// That slot shows the sixth entry's picture instead.
			Assert.Equal("g6.jpg", Tex("MoreGame" + own));
			Assert.Equal("g1.jpg", Tex("MoreGame0"));
			Send("MoreGameAction", "OpenMoreGame");
			Assert.Contains("OpenURL: market://details?id=x.g6", Out(() => Click(x, y)));
		}
	}

	[Theory]
	[InlineData("Alexandri", "Alexandri")]
	[InlineData("Alexandrin", "Alexandri--")]
	public void LeaderboardCutsLongNamesRanksAndUpdatesRow(string name, string shown)
	{
		// Rows are name and score pairs; zed signs in with a total of 300, above its stored 100,
		// and only that row changes.
		string file = Board("zed", 300, "zed", 100, name, 900, "amy", 50);
		// A ten-letter name is cut to its first nine letters plus "--".
		Assert.Equal("\n1. " + shown + "\n2. zed\n3. amy", Text("Rankers"));
		Assert.Equal("Your Rank is 2", Text("YourRank"));
		Assert.Equal(new[] { 300.0, 900, 50 }, Rows(file).Values);
		File.Delete(file);
	}

	[Fact]
	public void LeaderboardFindsThePlayerPastTheFirstPage()
	{
		// 150 higher scores put me at rank 151, and the row count stays 151, so the row is
		// updated, not added.
		string file = Board("me", 800, Enumerable.Range(0, 150).SelectMany(i => new object[] { "p" + i, 1000 + i }).Concat(new object[] { "me", 5 }).ToArray());
		Assert.Equal("Your Rank is 151", Text("YourRank"));
		Assert.Equal(151, Rows(file).Count);
		Assert.Equal(800, Rows(file)["me"]);
		File.Delete(file);
	}
}
