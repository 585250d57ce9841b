/*
 * Tracks the batting score of the current match, shows achievement popups as runs come in, and
 * keeps career totals that persist between sessions. Awake loads the saved record through
 * RmsManager. Each scoring event goes through onRunsScored, which raises at most one popup per
 * call and adds to the career run and ball counts. onMatchCompleted folds the match score into the
 * 50, 100, best, win and loss totals, clears the per-match flags and score, and saves.
 * nextAchievementScore is rebuilt from the saved run total, so the thousand-run congratulation
 * carries on across sessions.
 */
using UnityEngine;
using UnityEngine.UI;


public class AchievementManager : MonoBehaviour
{
    [System.Serializable]
    public class UserAchievmentData
    {
        public int bestScore;
        public int total_50s;
        public int total_100s;
        public int fastest_50;
        public int fastest_100;

        public int total_runs_scored;
        public int total_balls_faced;
        public int total_matches;
        public int total_wins;
        public int total_losts;
    };

    /// <summary>
    /// Receives every popup request; must be assigned before any runs are scored.
    /// </summary>
    public AchievementPopups _popUpObj;
    int currentScore;
    public UserAchievmentData userRecords;
    bool isBestScoreShown;
    bool is_50_ScoreShown;
    bool is_100_ScoreShown;
    bool is_achievment_score_shown;//next achievment score shown
    /// <summary>
    /// Career run total that triggers the next congratulation popup, always a multiple of 1000.
    /// </summary>
    int nextAchievementScore;
    /// <summary>
    /// Key under which the records are both saved and loaded, so the two must match.
    /// </summary>
    string rmsFileName = "achievement_file";



    // Use this for initialization
    void Awake()
    {
        loadUserData();
    }


    //invoked from match ball script
    public void onRunsScored(int runs)
    {
        currentScore += runs;

        // Runs arrive a few at a time, so the first call at or past 50 shows this popup once per
        // match; the 100 branch is reached only after the 50 flag is set.
        if (currentScore >= 50
            && !is_50_ScoreShown)
        {
            if (userRecords.total_50s < 1)
            {
                _popUpObj.showMediumPopup("First ODI 50", "");
            }
            else
            {
                // total_50s grows only in onMatchCompleted, so this shows the count before the
                // current match: with two earlier fifties it reads "Total 50's : 2".
                _popUpObj.showMediumPopup("50 Runs", "Total 50's : " + userRecords.total_50s);
            }
            is_50_ScoreShown = true;
        }
        else if (currentScore >= 100
            && !is_100_ScoreShown)
        {
            if (userRecords.total_100s < 1)
            {
                _popUpObj.showMediumPopup("First ODI 100", "");
            }
            else
            {
                _popUpObj.showMediumPopup("100 Runs", "Total 100's : " + userRecords.total_100s);
            }
            is_100_ScoreShown = true;
        }
        else if (currentScore > 10
            && currentScore >= userRecords.bestScore)
        {
            if (!isBestScoreShown)
            {
                _popUpObj.showShortPopup("Best Score : " + currentScore);
                isBestScoreShown = true;
            }
            userRecords.bestScore = currentScore;

        }//next achievment update
        else if (userRecords.total_runs_scored > nextAchievementScore)
        {
            _popUpObj.showMediumPopup("Congratulations", "" + userRecords.total_runs_scored + " runs");
            nextAchievementScore += 1000;
        }

        //add balls faced and runs scored

        userRecords.total_balls_faced++;
        userRecords.total_runs_scored += runs;
    }


    public void onMatchCompleted(bool isUserwon)
    {
        //if scored 100 or 50
        if (currentScore >= 100)
        {
            userRecords.total_100s++;
        }
        else if (currentScore >= 50)
        {
            userRecords.total_50s++;
        }

        //if best score
        if (currentScore > userRecords.bestScore)
        {
            userRecords.bestScore = currentScore;
        }

        //if match won
        if (isUserwon)
        {
            userRecords.total_wins++;
        }
        else
        {
            userRecords.total_losts++;
        }

        //if match played
        userRecords.total_matches++;

        // Clearing the flags and score lets the next match show its own popups from zero.
        is_100_ScoreShown = false;
        is_50_ScoreShown = false;
        isBestScoreShown = false;

        currentScore = 0;

        //save user records
        RmsManager.SaveData(rmsFileName, userRecords);
    }

    public void loadUserData()
    {
        userRecords = (UserAchievmentData)RmsManager.loadUserGameData(rmsFileName);

        // A null result means no saved record, so career totals start at zero.
        if (userRecords == null)
        {
            //create new user records
            userRecords = new UserAchievmentData();

            nextAchievementScore = 1000;
        }
        else
        {
            //set next achievment score

            int thousands = userRecords.total_runs_scored / 1000;
            // Rounds down to the last thousand and adds one: 2350 runs gives 2 * 1000 + 1000 =
            // 3000.
            nextAchievementScore = (thousands * 1000) + 1000;
        }
    }
}
