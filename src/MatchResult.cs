/*
 * Shows the end-of-match panel from GameManager's match status and routes its buttons to
 * UIController for the next match, home or leaderboards.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchResult : MonoBehaviour {

	public Text winStatusLabel;
	public Text congratsLabel;
	public Text lostStatusLabel;

	public void showMatchResult()
	{
		// Any status other than won, including one still playing, shows the lost label.
		bool userWon = false;
		GameManager.MatchStatus status = GameManager.getInstance().userTeamStatus.matchStatus;
		if(status == GameManager.MatchStatus.MATCH_STATUS_USER_LOST)
		{
			userWon = false;
		}
		else if(status == GameManager.MatchStatus.MATCH_STATUS_USER_WON)
		{
			userWon = true;
		}

		gameObject.SetActive(true);
		winStatusLabel.gameObject.SetActive(userWon);
		congratsLabel.gameObject.SetActive(userWon);
		lostStatusLabel.gameObject.SetActive(!userWon);
	}

	public void onNextBtn()
	{
		gameObject.SetActive(false);
		GameManager.getInstance().GetComponent<UIController>().startNextMatch();
	}

	public void onGotoHome()
	{
		gameObject.SetActive(false);
		GameManager.getInstance().GetComponent<UIController>().gotoHome();
	}

	public void showLeaderboards()
	{
		GameManager.getInstance().GetComponent<UIController>().showLeaderBoard();
	}


}
