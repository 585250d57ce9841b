/*
 * Plays the game the way a player would, through Scene commands and reads of the game's objects,
 * with one test per behaviour. The tests check on-screen labels and printed lines, and cover
 * start-up and saved progress, the menu, the pre-match count-up, a timed shot, a bowled ball and
 * autoplay, a win, the best-score popup, the leaderboard, ads, the exit dialog and camera fitting.
 */
using System;
using UnityEngine;
using Xunit;
using State = GameManager.GameState;

/// <summary>
/// One test a job, played as a player would.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void startUpLoadsSavedProgressSignsInAndShowsTheMenu()
	{
		RmsManager.UserData data = game._rmsManager.userGameData;
		// These are UserData's first-start defaults, so no save file may exist in the save folder
		// when the test begins.
		Assert.Equal((false, 4, 20, 8), (data.isGameLaunched, data.opponentsUnlocked, data.userPlayableScore, data.userBattingPlace));
		Assert.Equal(0, game._achievementManager.userRecords.total_matches);
		Assert.Equal(("True", "Start"), (scene.shown("signIn"), scene.shown("startBtn")));
		// So far the only ad line is the banner, which shows as soon as it loads.
		Assert.Equal(new[] { "ad: banner shown" }, printed("ad:"));

		// Saved progress and achievement records must both come back after start, though only the
		// progress is saved explicitly here.
		data.userPlayableScore = 35;
		game._rmsManager.SaveData();
		game._achievementManager.onRunsScored(6);
		game._achievementManager.onMatchCompleted(true);
		start();
		AchievementManager.UserAchievmentData records = game._achievementManager.userRecords;
		Assert.Equal(35, game._rmsManager.userGameData.userPlayableScore);
		Assert.Equal((6, 1, 1), (records.total_runs_scored, records.total_wins, records.total_matches));
	}

	[Fact]
	public void mainMenuShowsTheInfoOnceThenPlays()
	{
		scene.run("click start");
		// The first Start opens the info panel in place of the match. After the restart, Start
		// goes straight to the match.
		Assert.Equal((null, true), (scene.shown("startBtn"), scene.shown("gameInfo") != null));
		scene.run("click info");
		Assert.Equal(("Start", null), (scene.shown("startBtn"), scene.shown("gameInfo")));
		scene.run("click help");
		Assert.NotNull(scene.shown("help"));
		scene.run("click closehelp");
		Assert.Null(scene.shown("help"));
		scene.run("click rate");
		Assert.Single(printed("open URL: market://details?id="));

		start();
		scene.run("click start");
		Assert.StartsWith("You Vs ", scene.shown("infoText"));
	}

	[Fact]
	public void theOpponentAndTargetAreCountedUpBeforeTheMatch()
	{
		scene.run("click start");
		scene.run("click info");
		scene.run("click start");
		MatchMaker maker = game.GetComponent<MatchMaker>();
		int opponent = maker.getOpponentTeamInfo().runsScored, target = maker.getUserTargetScore();
		scene.run("wait 1");
		// One second in, the opponent's score is still counting: above 0 and below its final
		// value.
		Assert.InRange(int.Parse(scene.shown("opponentScore").Split('/')[0]), 1, opponent - 1);
		until(() => scene.shown("tapToContinue") != null);
		Assert.Equal(opponent + "/0", scene.shown("opponentScore"));
		// The user's team begins target - 1 runs short of winning: with an opponent score of 150
		// and a target of 20 it shows 131/8, chasing 151.
		Assert.Equal(opponent + 1 - target + "/8", scene.shown("userTeamScore"));
		Assert.Equal("Hit " + target + " Runs in " + game.userTeamStatus.remainingBalls + " To Make Your Team Win", scene.shown("userScore"));
		scene.run("click continue");
		Assert.Null(scene.shown("infoText"));
		Assert.Equal(("Score " + (opponent + 1 - target) + "/8", "Target " + (opponent + 1)), (scene.shown("score"), scene.shown("target")));
	}

	[Fact]
	public void aTimedShotScoresWithEffectsAndTheNextBallComes()
	{
		startMatch();
		GameManager.TeamStatus before = game.userTeamStatus;
		// Waits until the bounced ball is rising and has not yet reached the bat.
		until(() => game.ball.enabled && game.ball.updateTime < game.ball.getFlightTime() && game.ball.transform.position.y > game.ball.basePosition);
		float[] heights = new float[3];
		for (int i = 0; i < 3; i++)
		{
			heights[i] = game.ball.transform.position.y;
			scene.frames(1);
		}
		Assert.True(heights[2] - heights[1] < heights[1] - heights[0], "the bounced ball slows as it rises");
		bat(0.675f);
		until(() => scene.shown("flipboard") != null);
		int runs = int.Parse(scene.shown("flipboard"));
		// A well-timed shot scores 4 or 6, and exactly one of those two boards plays its particles
		// (the != compares the two flags).
		Assert.Contains(runs, new[] { 4, 6 });
		Assert.True(game.particleEffect2.activeInHierarchy && game.ball.run_4.GetComponent<ParticleSystem>().isPlaying != game.ball.run_6.GetComponent<ParticleSystem>().isPlaying);
		Assert.NotNull(scene.shown("timing"));
		until(() => scene.shown("flipboard") == null);
		// Once the flipboard hides, the score has grown by the shot's runs and one ball has been
		// used.
		Assert.Equal(("Score " + (before.runsScored + runs) + "/8", "Balls " + (before.remainingBalls - 1)), (scene.shown("score"), scene.shown("balls")));
		until(() => game.ball.enabled);
	}

	[Fact]
	public void noTapIsBowledAndTheRestIsAutoplayed()
	{
		startMatch();
		until(() => scene.shown("flipboard") == "OUT");
		// The team starts 8 down, so one bowled ball makes 9 and autoplay takes over.
		Assert.Equal(9, game.userTeamStatus.wicketsFallen);
		until(() => scene.shown("autoPlayInfo") != null);
		Assert.Equal(State.GAME_STATE_AUTOPLAY_USERINNINGS, game.getGameState());
	}

	[Fact]
	public void autoplayShowsBothScoresThenTheResult()
	{
		game._rmsManager.userGameData.userBattingPlace = 2;
		startMatch();
		int runs = game.userTeamStatus.runsScored;
		until(() => scene.shown("autoPlayTap") != null);
		GameManager.TeamStatus status = game.userTeamStatus;
		MatchMaker maker = game.GetComponent<MatchMaker>();
		Assert.True(status.runsScored > runs);
		Assert.Equal("Your Team " + status.runsScored + "/" + status.wicketsFallen, scene.shown("autoPlayTeam"));
		Assert.Equal(maker.getTeamName(maker.opponentTeam) + " " + maker.getOpponentTeamInfo().runsScored + "/0", scene.shown("autoPlayOpponent"));
		scene.run("click autoplay");
		Assert.Null(scene.shown("autoPlayTeam"));
		// The result panel matches the match status that autoplay ended on.
		Assert.NotNull(scene.shown(status.matchStatus == GameManager.MatchStatus.MATCH_STATUS_USER_WON ? "won" : "lost"));
	}

	[Fact]
	public void aWinRaisesTheProgressAndIsSaved()
	{
		startMatch();
		while (scene.shown("nextBtn") == null) score();
		Assert.Equal(("You Won", null), (scene.shown("won"), scene.shown("lost")));
		scene.run("click home");
		Assert.Equal(("Start", null), (scene.shown("startBtn"), scene.shown("score")));
		start();
		// A win raises the playable score from 20 to 21, and the batting place stays 10 - 21 / 10
		// = 8.
		Assert.Equal((21, 8), (game._rmsManager.userGameData.userPlayableScore, game._rmsManager.userGameData.userBattingPlace));
	}

	[Fact]
	public void aBestScorePopsUpAndPausesTheGame()
	{
		startMatch();
		while (scene.shown("shortPopupText") == null) score();
		string[] lines = output.ToString().Split(Environment.NewLine);
		// The banner must be hidden on the line printed just before the popup.
		Assert.Equal("ad: banner hidden", lines[Array.FindIndex(lines, l => l.StartsWith("popup => Best Score")) - 1]);
		Assert.Equal("Best Score : " + game._achievementManager.userRecords.bestScore, scene.shown("shortPopupText"));
		scene.run("wait 1.5");
		// After 1.5 s the popup is gone, but the ball is still paused; it comes back later.
		Assert.Equal((null, false), (scene.shown("shortPopupText"), game.ball.enabled));
		until(() => game.ball.enabled);
	}

	[Fact]
	public void careerRunsAreReportedAndShownOnTheLeaderboard()
	{
		startMatch();
		int runs = score();
		until(() => scene.shown("autoPlayTap") != null);
		scene.run("click autoplay");
		scene.run("click leaderboard");
		Assert.Equal("leaderboard YOUR_LEADERBOARD_ID: " + runs, printed("leaderboard")[^1]);
	}

	[Fact]
	public void bannerHidesForEachBallAndAnInterstitialShowsAtMatchEnd()
	{
		startMatch();
		Assert.Equal("ad: banner hidden", printed("ad:")[^1]);
		until(() => scene.shown("autoPlayTap") != null);
		scene.run("click autoplay");
		scene.run("click next");
		until(() => scene.shown("tapToContinue") != null);
		scene.run("click continue");
		until(() => scene.shown("autoPlayTap") != null);
		// Across the two matches played here, only one interstitial is printed.
		Assert.Single(printed("ad: interstitial shown"));
		new GameObject("ads").AddComponent<AdmobIntegration>().hideBannerAd();
		Assert.Equal("ad: banner hidden", printed("ad:")[^1]);
	}

	[Fact]
	public void pauseAsksAndExitGoesHomeThenQuits()
	{
		startMatch();
		scene.run("escape");
		// Escape opens the exit dialog and stops scaled time; No closes it and sets the time scale
		// back to 1.
		Assert.Equal(("Exit?", 0f), (scene.shown("ExitConfirmation"), Time.timeScale));
		scene.run("click no");
		Assert.Equal((null, 1f), (scene.shown("ExitConfirmation"), Time.timeScale));
		scene.run("click pause");
		scene.run("click yes");
		Assert.Equal(("Start", null), (scene.shown("startBtn"), scene.shown("pauseBtn")));
		scene.run("escape");
		scene.run("escape");
		Assert.Equal("Exit?", scene.shown("ExitConfirmation"));
		scene.run("click yes");
		// At the menu, Yes quits, which sets quitRequested and stops any further frames.
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void theCameraFitsTheScreensAspectRatio()
	{
		// The width is static, so it is restored before the assertion; a failing check cannot then
		// leave 2400 behind for other tests.
		Screen.width = 2400;
		start();
		Screen.width = 1920;
		Assert.Equal(4f, scene.camera.orthographicSize, 3);
	}
}
