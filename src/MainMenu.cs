/*
 * Drives the main menu. Showing it shows the banner ad and resets to the start button. Until the
 * isGameLaunched flag is saved through GameManager's RmsManager, pressing start opens a one-time
 * info screen instead of a match. Dismissing that screen sets and saves the flag, so later starts
 * go straight to UIController.onStartFromMainMenu.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

    public GameObject gameInfo;
    public GameObject startBtn;
    public GameObject helpMenuObj;

	void Awake () {
	
	}
	
	void Start () {
	
	}

    public void showMainMenu()
    {
        GameManager.getInstance().showBannerAd();
        gameObject.SetActive(true);
        startBtn.SetActive(true);
        gameInfo.SetActive(false);
        helpMenuObj.SetActive(false);
    }

    /// <summary>
    /// Until the info screen has been seen, shows it instead of starting a match.
    /// </summary>
    public void onStartGame()
    {
        if (!GameManager.getInstance()._rmsManager.userGameData.isGameLaunched)
        {
            startBtn.SetActive(false);
            gameInfo.SetActive(true);
        }
        else
        {
            GameManager.getInstance().GetComponent<UIController>().onStartFromMainMenu();
        }
    }

    public void onTapOnInfo()
    {
        startBtn.SetActive(true);
        gameInfo.SetActive(false);

        //save game info preference
        GameManager.getInstance()._rmsManager.userGameData.isGameLaunched = true;
        // Saved right away so the info screen is not shown again in a later session.
        GameManager.getInstance()._rmsManager.SaveData();
    }

    public void showHelpMenu()
    {
        helpMenuObj.SetActive(true);
    }

    public void hideHelpMenu()
    {
        helpMenuObj.SetActive(false);
    }

    public void rateIt()
    {
        Application.OpenURL("market://details?id=com.zenlanix.cricketplayergame");
    }
}
