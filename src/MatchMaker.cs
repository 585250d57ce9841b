/*
 * Builds each match: picks an opponent from the unlocked front of availableTeams, gives it a score
 * range that grows with its position, derives the user's target and ball count from the saved
 * playable score, and passes them to GameManager.setMatchStatus. The getters return values from
 * the last makeAMatch.
 */
using UnityEngine;

public class MatchMaker : MonoBehaviour {

	int userTargetScore;
	int userRequiredBalls;

	public enum CricketTeam
	{
		CANADA,
		IRELAND,
		NETHERLANDS,
		AFGHANISTHAN,
		KENYA,
		ZIMBABWE,
		WEST_INDIES,
		PAKISTAN,
		BANGLADESH,
		SRILANKA,
		ENGLAND,
		INDIA,
		NEWZEALAND,
		SOUTH_AFRICA,
		AUSTRALIA,
		TOTAL_TEAMS
	};

	/// <summary>
	/// Order differs from the enum; makeAMatch indexes this array, so position here sets the
	/// opponent's strength.
	/// </summary>
	CricketTeam[] availableTeams = new CricketTeam[]
	{
		CricketTeam.CANADA,
		CricketTeam.IRELAND,
		CricketTeam.NETHERLANDS,
		CricketTeam.KENYA,
		CricketTeam.ZIMBABWE,
		CricketTeam.AFGHANISTHAN,
		CricketTeam.WEST_INDIES,
		CricketTeam.PAKISTAN,
		CricketTeam.BANGLADESH,
		CricketTeam.SRILANKA,
		CricketTeam.ENGLAND,
		CricketTeam.INDIA,
		CricketTeam.NEWZEALAND,
		CricketTeam.SOUTH_AFRICA,
		CricketTeam.AUSTRALIA
	};

	[HideInInspector]
	public CricketTeam opponentTeam;

	public struct CricketTeamInfo
	{
		public CricketTeam teamId;
		public string teamName;
		public string shortName;
		public int runsScored;
		public int wicketsFallen;
		public int ballsPlayed;
	};

	CricketTeamInfo opponentTeamInfo;

	/// <summary>
	/// Score bounds for the first and the last positions in availableTeams; makeAMatch interpolates
	/// between them by index.
	/// </summary>
	public int minScoreMinTeam = 100;
	public int minScoreMaxTeam = 250;
	public int maxScoreMinTeam = 150;
	public int maxScoreMaxTeam = 350;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void makeAMatch()
	{
		//choose opponent
		RmsManager.UserData userGameData = GetComponent<RmsManager>().userGameData;
		// The int upper bound is exclusive, so 4 unlocked opponents give indices 0 to 3.
		int teamId = Random.Range(0,userGameData.opponentsUnlocked);
		opponentTeam = availableTeams[teamId];
		opponentTeamInfo.teamId 		= opponentTeam;
		opponentTeamInfo.teamName 		= getTeamName(opponentTeam);
		opponentTeamInfo.wicketsFallen  = 0;
		bool batFirst = false;
		// The batting-first coin flip happens only when that option is unlocked.
		if(userGameData.isFirstInningUnlocked)
		{
			batFirst = Random.Range(0,10) < 5 ? true : false;
		}

		// Integer math: teamId 5 gives min 100 + 5*150/15 = 150.
		int minScore = minScoreMinTeam + (teamId * (minScoreMaxTeam - minScoreMinTeam)) / availableTeams.Length;
		// Same for the maximum: teamId 5 gives max 150 + 5*200/15 = 216.
		int maxScore = maxScoreMinTeam + (teamId * (maxScoreMaxTeam - maxScoreMinTeam)) / availableTeams.Length;
		opponentTeamInfo.runsScored 	= Random.Range(minScore, maxScore);

		// The target never exceeds the playable score or the opponent's total and is at least 60%
		// of the smaller: playable 50, opponent 180 gives 30 to 49.
		int maxTargetScore = Mathf.Min(userGameData.userPlayableScore, opponentTeamInfo.runsScored);
		userTargetScore = Random.Range((int)(maxTargetScore*0.6f), maxTargetScore);

		// Higher rates leave fewer balls for the same target.
		float avgRunsPerOver = Random.Range(6f, 20f);
		// Example: target 60 at 10 runs per over gives 60/10*6 = 36 balls.
		userRequiredBalls = (int)(userTargetScore /avgRunsPerOver *6.0f);//make sure there is some extra time

		Debug.Log("userTargetScore " + userTargetScore + " userRequiredBalls = " + userRequiredBalls + " userGameData.userPlayableScore  = " + userGameData.userPlayableScore );
		GameManager.getInstance().setMatchStatus(userRequiredBalls, userTargetScore, opponentTeamInfo.runsScored);
	}

	public CricketTeamInfo getOpponentTeamInfo()
	{
		return opponentTeamInfo;
	}

	public int getUserTargetScore()
	{
		return userTargetScore;
	}

	public int getUserRequiredBalls()
	{
		return userRequiredBalls;
	}

	public string getTeamName(CricketTeam id)
	{
		// TOTAL_TEAMS has no case and gets no name.
		string name = string.Empty;
		switch(id)
		{
		case CricketTeam.AFGHANISTHAN:
			name = "Afghanisthan";
			break;
		case CricketTeam.AUSTRALIA:
			name = "Australia";
			break;
		case CricketTeam.BANGLADESH:
			name = "Bangladesh";
			break;
		case CricketTeam.CANADA:
			name = "Canada";
			break;
		case CricketTeam.ENGLAND:
			name = "England";
			break;
		case CricketTeam.INDIA:
			name = "India";
			break;
		case CricketTeam.IRELAND:
			name = "Ireland";
			break;
		case CricketTeam.KENYA:
			name = "Kenya";
			break;
		case CricketTeam.NETHERLANDS:
			name = "Netherlands";
			break;
		case CricketTeam.NEWZEALAND:
			name = "NewZealand";
			break;
		case CricketTeam.PAKISTAN:
			name = "Pakistan";
			break;
		case CricketTeam.SOUTH_AFRICA:
			name = "SouthAfrica";
			break;
		case CricketTeam.SRILANKA:
			name = "Srilanka";
			break;
		case CricketTeam.WEST_INDIES:
			name = "WestIndies";
			break;
		case CricketTeam.ZIMBABWE:
			name = "Zimbabwe";
			break;
		}
		return name;
	}


}
