/*
 * Shows a panel summarising a simulated match against the opponent chosen by MatchMaker, then
 * hands over to the match result screen. showAutoPlayInfo fills the labels from MatchMaker and
 * GameManager, and onInningsCompleted shows the same panel but waits for a tap. onTapInfo hides it
 * and calls showMatchResult on UIController's result object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoPlay : MonoBehaviour {

    public Text infoTextLabel;
    public Text opponentScoreLabel;
	public Text userTeamScoreLabel;
    /// <summary>
    /// Hidden when the panel first appears and shown only once the innings is over.
    /// </summary>
    public GameObject tapToContinue;


    //invoked by game manager
	public void updateScore(GameManager.TeamStatus teamStatus)
    {
        userTeamScoreLabel.text = "Your Team " + teamStatus.runsScored + "/" + teamStatus.wicketsFallen;
    }


    public void showAutoPlayInfo()
    {
        gameObject.SetActive(true);
        MatchMaker matchMaker = GameManager.getInstance().GetComponent<MatchMaker>();

        //play autoplay info
        string teamName = matchMaker.getTeamName(matchMaker.opponentTeam);
        infoTextLabel.text = "You Vs " + teamName;


        int score = matchMaker.getOpponentTeamInfo().runsScored;
        opponentScoreLabel.text = teamName + " " + score + "/" + matchMaker.getOpponentTeamInfo().wicketsFallen;

        // Example: opponent on 150 with a user target of 40 gives 151 - 40 = 111.
        int usersRuns = (score + 1) - matchMaker.getUserTargetScore();
        userTeamScoreLabel.text = "Your Team " + usersRuns + "/" + GameManager.getInstance().userTeamStatus.wicketsFallen;

        //no need to wait to tap
        tapToContinue.SetActive(false);
    }
    //invoked from gamemanager
	public void onInningsCompleted () {
        //show info
        showAutoPlayInfo();

        // Turned back on after showAutoPlayInfo hid it, so the panel now waits for onTapInfo.
        tapToContinue.SetActive(true);
	}

    public void onTapInfo()
    {
        //hide panel
        gameObject.SetActive(false);

        //show match result
        GameManager.getInstance().GetComponent<UIController>().matchCompletedObj.showMatchResult();
    }
}
