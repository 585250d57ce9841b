/*
 * Drives the pre-match info panel and the in-match timing and need-to-win texts. showInfo fills
 * every label from MatchMaker and GameManager, hides the later ones and starts a timed reveal in
 * Update: the opponent's score counts up one run per updateOffSet, then the user team's score,
 * then the target line, then the tap prompt, after which the music stops. onTapInfo closes the
 * panel and starts the match.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudLayer : MonoBehaviour {

	public enum InfoState
	{
		INFO_IDLE,
		INFO_OPPONENT_SCORE,
		INFO_USER_TEAM_SCORE,
		INFO_USER_SCORE,
		INTO_TAP_TO_CONTINUE,
	}

	public GameObject infoObj;
	public Text infoTextLabel;
	public Text opponentTeamNameLabel;
	public Text opponentScoreLabel;
	public Text userTeamNameLabel;
	public Text userTeamScoreLabel;
	public Text userScoreLabel;
	public GameObject tapToContinue;
	public InfoState currentState;
	int currentScore;
	int currentWickets;
	float updateTime;
	/// <summary>
	/// Seconds per reveal step, so an opponent total of 180 counts up in about 18 seconds at 0.1.
	/// </summary>
	public float updateOffSet = 0.1f;

	MatchMaker _matchMaker;
	string opponentTeam;

	public Text timingInfo;
	public Text needToWinInfo;

	void Start () {
		_matchMaker = GameManager.getInstance().GetComponent<MatchMaker>();
	}

	void Update () {
		switch(currentState)
		{
		case InfoState.INFO_IDLE:
			break;
		case InfoState.INFO_OPPONENT_SCORE:
			if(updateTime > updateOffSet)
			{
				currentScore++;
				int totalRuns = _matchMaker.getOpponentTeamInfo().runsScored;
				opponentScoreLabel.text = "" + currentScore + "/" + _matchMaker.getOpponentTeamInfo().wicketsFallen;
				// Once past the total the label is clamped to it and the counter is reset so the
				// user team's count starts from 0.
				if(currentScore > totalRuns)
				{
					currentScore = totalRuns;
					opponentScoreLabel.text = "" + currentScore + "/" + _matchMaker.getOpponentTeamInfo().wicketsFallen;
					currentScore = 0;
					setInfoState(InfoState.INFO_USER_TEAM_SCORE);
					userTeamScoreLabel.gameObject.SetActive(true);
					GameManager.getInstance().setSoundVolume(0.5f);
				}
				resetUpdateTime();
			}
			break;
		case InfoState.INFO_USER_TEAM_SCORE:
			if(updateTime > updateOffSet)
			{
				currentScore++;
				int totalRuns = _matchMaker.getOpponentTeamInfo().runsScored;
				// Opponent runs + 1 - target, the same starting score GameManager.setMatchStatus
				// computes.
				int userScore = totalRuns + 1 - _matchMaker.getUserTargetScore();
				if(currentScore > userScore)
				{
					currentScore = userScore;
					setInfoState(InfoState.INFO_USER_SCORE);
					tapToContinue.gameObject.SetActive(false);
				}
				userTeamScoreLabel.text = "" + currentScore + "/" + GameManager.getInstance().userTeamStatus.wicketsFallen;
				resetUpdateTime();
			}
			break;
		case InfoState.INFO_USER_SCORE:
			if(updateTime > updateOffSet)
			{
				userScoreLabel.gameObject.SetActive(true);
				setInfoState(InfoState.INTO_TAP_TO_CONTINUE);
				resetUpdateTime();
			}
			break;
		case InfoState.INTO_TAP_TO_CONTINUE:
			if(updateTime > updateOffSet)
			{
				tapToContinue.gameObject.SetActive(true);
				setInfoState(InfoState.INFO_IDLE);
				// The reveal ends in INFO_IDLE, which Update leaves untouched.
				GetComponent<AudioSource>().Stop();
			}
			break;
		}

		updateTime += Time.deltaTime;
	}

	public void showInfo()
	{
		gameObject.SetActive(true);
		infoObj.SetActive(true);
		MatchMaker matchMaker = GameManager.getInstance().GetComponent<MatchMaker>();
		opponentTeam = matchMaker.getTeamName(matchMaker.opponentTeam);
		infoTextLabel.text = "You Vs "+opponentTeam;
		opponentTeamNameLabel.text = opponentTeam;
		int totalRuns = matchMaker.getOpponentTeamInfo().runsScored;
		opponentScoreLabel.text = " "+totalRuns +"/" + matchMaker.getOpponentTeamInfo().wicketsFallen;
		// Labels get their final text now; the reveal only switches them on, except the two
		// scores, which it rewrites as it counts.
		userTeamScoreLabel.text = "" + ((totalRuns + 1 - matchMaker.getUserTargetScore())) + "/" + GameManager.getInstance().userTeamStatus.wicketsFallen;
		userScoreLabel.text = "Hit "+matchMaker.getUserTargetScore()+" Runs in " + GameManager.getInstance().userTeamStatus.remainingBalls +" To Make Your Team Win";
		tapToContinue.SetActive(false);
		userTeamScoreLabel.gameObject.SetActive(false);
		userScoreLabel.gameObject.SetActive(false);
		setInfoState(InfoState.INFO_OPPONENT_SCORE);
		GetComponent<AudioSource>().Play();
		GameManager.getInstance().setSoundVolume(0.1f);
		GameManager.getInstance().playSounds();
		currentScore=0;
		currentWickets = 0;
	}

	public void updateGameScore(GameManager.TeamStatus userTeamStatus)
	{
		int remainingRuns = userTeamStatus.targetScore - userTeamStatus.runsScored;
		// Shown only when fewer than 10 runs remain: target 201 with 195 scored shows "Need 6".
		if(remainingRuns < 10)
		{
			needToWinInfo.text = "Need "+remainingRuns +" in "+userTeamStatus.remainingBalls +" Balls";
			needToWinInfo.gameObject.SetActive(true);
		}
		else
		{
			needToWinInfo.gameObject.SetActive(false);
		}
	}

	public void onTapInfo()
	{
		infoObj.SetActive(false);
		GameManager.getInstance().startCricketGame();
	}

	void setInfoState(InfoState state)
	{
		currentState = state;
	}

	public void setTiming(float timing)
	{
		// Signed timing error from GameManager; negative means the swing came early.
		timingInfo.text = ""+timing;
	}

	void resetUpdateTime()
	{
		updateTime = 0;
	}
}
