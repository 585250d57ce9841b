/*
 * Checks the game's rules on a fresh scene for each test, set up by the Play base with its own
 * save folder and a fixed random seed. Some tests play through the menu and bat by timing; others
 * set team status or saved user data directly and call the game's own methods. Each then reads
 * back what the scene shows or the resulting status fields.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using State = GameManager.GameState;
using Status = GameManager.MatchStatus;

/// <summary>
/// The rules that the jobs rest on, each group through the scene's own objects.
/// </summary>
public class RuleTests : Play
{
	void shotSpeedFollowsTheTiming()
	{
		until(() => game.getGameState() == State.GAME_STATE_UPDDATE_FIELD_BALL);
		float error = Math.Abs(float.Parse(scene.shown("timing"), CultureInfo.InvariantCulture));
		// The shot speed falls linearly from 10 at a perfect tap to 5 at 0.1 s off, so 0.05 s off
		// gives 7.5. The speed is recovered from the x velocity by dividing by sin 45°, and
		// matched to 3 decimal places.
		Assert.Equal((0.1f - error) / 0.1f * 5 + 5, game.ball.ballVelocity.x / Mathf.Sin(45 * Mathf.Deg2Rad), 3);
		// Waiting for the ball to go inactive keeps the next bat from tapping on the ball that was
		// just hit.
		until(() => !game.ball.enabled);
	}

	[Fact]
	public void theTimingWindowSetsTheShotSpeedAndAMissIsBowled()
	{
		startMatch();
		bat(0.675f, "tap");
		shotSpeedFollowsTheTiming();
		// 0.58 is 0.095 s before the perfect 0.675, so it still falls inside the window and scores
		// a slower shot.
		bat(0.58f);
		shotSpeedFollowsTheTiming();
		// 0.55 is 0.125 s early, outside the window, so the batter is bowled.
		bat(0.55f);
		until(() => scene.shown("flipboard") != null);
		Assert.Equal("OUT", scene.shown("flipboard"));
	}

	[Fact]
	public void runsRiseWithTheHeightTheBallCrossesTheBoundaryAt()
	{
		startMatch();
		// A high target keeps the inning going through all five shots, which total 16 runs.
		game.userTeamStatus.targetScore = 1000;
		foreach ((float height, string runs) in new[] { (-0.6f, "1"), (0f, "2"), (1f, "3"), (2f, "4"), (3f, "6") })
		{
			bat(0.675f);
			until(() => game.getGameState() == State.GAME_STATE_UPDDATE_FIELD_BALL);
			// Placing the ball at x 5.1 with no velocity leaves the height alone to decide the
			// runs, from 1 below the ground up to 6 at height 3.
			game.ball.transform.position = new Vector3(5.1f, height, 0);
			game.ball.setBallVelocity(new Vector2(0, 0));
			until(() => scene.shown("flipboard") != null);
			Assert.Equal(runs, scene.shown("flipboard"));
		}
	}

	GameManager.TeamStatus autoplayFrom(int runsShort, int balls, int wickets)
	{
		// Forces the inning to the given runs short, balls left and wickets, then lets autoplay
		// run until the game is idle and the tap prompt returns.
		game.userTeamStatus.runsScored = game.userTeamStatus.targetScore - runsShort;
		game.userTeamStatus.remainingBalls = balls;
		game.userTeamStatus.wicketsFallen = wickets;
		game.updateInningStatus();
		until(() => game.getGameState() == State.GAME_STATE_IDLE);
		Assert.NotNull(scene.shown("autoPlayTap"));
		return game.userTeamStatus;
	}

	[Fact]
	public void autoplayEndsOnTheTargetTheLastBallOrTheTenthWicket()
	{
		startMatch();
		until(() => scene.shown("autoPlayTap") != null);
		Assert.Equal(Status.MATCH_STATUS_USER_WON, autoplayFrom(1, 50, 0).matchStatus);
		GameManager.TeamStatus lastBall = autoplayFrom(100, 1, 0);
		Assert.Equal((Status.MATCH_STATUS_USER_LOST, 0), (lastBall.matchStatus, lastBall.remainingBalls));
		GameManager.TeamStatus allOut = autoplayFrom(100, 100, 9);
		Assert.Equal((Status.MATCH_STATUS_USER_LOST, 10), (allOut.matchStatus, allOut.wicketsFallen));
	}

	void endMatch(bool won)
	{
		// With no balls left, updateInningStatus ends the match at once, as won when the 10 runs
		// reach the target.
		game.userTeamStatus.targetScore = 10;
		game.userTeamStatus.runsScored = won ? 10 : 0;
		game.userTeamStatus.remainingBalls = 0;
		game.updateInningStatus();
	}

	[Fact]
	public void winsRaiseTheProgressAndThreeInARowUnlockAnOpponent()
	{
		RmsManager.UserData data = game._rmsManager.userGameData;
		data.userPlayableScore = 27;
		// The loss breaks the streak, so these five results leave 4 opponents unlocked.
		foreach (bool won in new[] { true, true, false, true, true }) endMatch(won);
		Assert.Equal(4, data.opponentsUnlocked);
		endMatch(true);
		Assert.Equal((5, 32, 7), (data.opponentsUnlocked, data.userPlayableScore, data.userBattingPlace));
		// At 15 unlocked, further wins unlock no more.
		data.opponentsUnlocked = 15;
		foreach (bool won in new[] { false, true, true, true }) endMatch(won);
		Assert.Equal(15, data.opponentsUnlocked);
	}

	[Fact]
	public void opponentScoresRiseWithStrengthAndTheTargetStaysPlayable()
	{
		// With every opponent unlocked, the seeded 300 matches include the strongest team.
		game._rmsManager.userGameData.opponentsUnlocked = 15;
		MatchMaker maker = game.GetComponent<MatchMaker>();
		int best = 0;
		for (int i = 0; i < 300; i++)
		{
			maker.makeAMatch();
			Assert.InRange(maker.getUserTargetScore(), 12, 19);
			if (maker.opponentTeam != MatchMaker.CricketTeam.AUSTRALIA) continue;
			Assert.InRange(maker.getOpponentTeamInfo().runsScored, 240, 335);
			best = Math.Max(best, maker.getOpponentTeamInfo().runsScored);
		}
		Assert.True(best > 300);
	}

	string popupAfter(int runs)
	{
		game._achievementManager.onRunsScored(runs);
		// Two missing texts join to "", which is what the first call expects. The 2.1 s wait
		// clears the popup before the next call.
		string popup = scene.shown("shortPopupText") ?? scene.shown("mediumPopupTitle") + scene.shown("mediumPopupText");
		scene.run("wait 2.1");
		return popup;
	}

	[Fact]
	public void achievementsPopUpAtFiftyHundredBestScoreAndEachThousandCareerRuns()
	{
		Assert.Equal("", popupAfter(6));
		// Runs add up within the match: 6 then 12, then 52 and 102 for the fifty and hundred.
		Assert.Equal("Best Score : 12", popupAfter(6));
		Assert.Equal("First ODI 50", popupAfter(40));
		Assert.Equal("First ODI 100", popupAfter(50));
		game._achievementManager.onMatchCompleted(true);
		game._achievementManager.userRecords.total_runs_scored = 1001;
		Assert.Equal("Congratulations1001 runs", popupAfter(1));
		Assert.Equal("", popupAfter(1));
	}

	[Fact]
	public void theNeededRunsBannerShowsForTheLastNineRuns()
	{
		startMatch();
		game.userTeamStatus.targetScore = game.userTeamStatus.runsScored + 9;
		game._scoreBar.updateScoreBar();
		Assert.Equal("Need 9 in " + game.userTeamStatus.remainingBalls + " Balls", scene.shown("needToWin"));
		// Ten needed is one too many, so the banner hides.
		game.userTeamStatus.targetScore++;
		game._scoreBar.updateScoreBar();
		Assert.Null(scene.shown("needToWin"));
	}
}
