using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the user team's runs, wickets, target and balls left during the user's innings.
/// </summary>
public class Scorebar : MonoBehaviour {

	public Text scoreLabel;
	public Text targetLabel;
	public Text ballsLabel;

	public void showScoreBar()
	{
		gameObject.SetActive(true);
		updateScoreBar();
	}

	/// <summary>
	/// Also hands the status to the HUD, which shows the needed-runs banner near the end of a chase.
	/// </summary>
	public void updateScoreBar()
	{
		GameManager.TeamStatus status = GameManager.getInstance().userTeamStatus;
		scoreLabel.text = "Score " + status.runsScored + "/" + status.wicketsFallen;
		targetLabel.text = "Target " + status.targetScore;
		ballsLabel.text = "Balls " + status.remainingBalls;
		GameManager.getInstance().GetComponent<UIController>().hudLayer.GetComponent<HudLayer>().updateGameScore(status);
	}
}
