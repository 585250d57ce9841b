/*
 * Runs a menu state machine from Update across splash, main menu and in-game states. The splash
 * state lasts one frame: it loads saved data, starts Social sign-in and shows the main menu. In
 * the main menu Escape opens the exit dialog, and in game it toggles pause together with the
 * dialog. startNextMatch resets GameManager, builds a match through MatchMaker and shows the HUD
 * info. gotoHome quits the app when the main menu is already showing and otherwise returns to it.
 * Leaderboard calls act only for an authenticated user.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class UIController : MonoBehaviour {

    enum MenuStates
    {
        MENU_STATE_SPLASH,
        MENU_STATE_MAINMENU,
        MENU_STATE_INGAME_INFO,
        MENU_STATE_INGAME
    };

    MenuStates currentMenuState;
    float updateTime;

    public GameObject mainMenuObj;
    public GameObject hudLayer;
    public MatchResult matchCompletedObj;
    public Text gameInfo;
    public GameObject exitConfirmationObj;

    // Use this for initialization
    void Awake()
    {
        // Starting in splash makes the first Update do the loading and open the main menu.
        setMenuState(MenuStates.MENU_STATE_SPLASH);
        updateTime = 0;
        hudLayer.SetActive(false);
        matchCompletedObj.gameObject.SetActive(false);
        // Activated here in Awake, before the first Update starts authentication.
        PlayGamesPlatform.Activate();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        switch (currentMenuState)
        {
            case MenuStates.MENU_STATE_SPLASH:
                {
                    updateTime += Time.deltaTime;
                    Debug.Log("currentMenuState = " + currentMenuState);

                    //load user game data
                    GameManager.getInstance()._rmsManager.loadUserGameData();

                    // The state moves on before sign-in completes, so the splash branch runs once.
                    setMenuState(MenuStates.MENU_STATE_MAINMENU);

                    //User authentication
                    Social.localUser.Authenticate((bool success) =>
                    {
                        // Shows the sign-in result as "True" or "False" once the callback returns.
                        gameInfo.text = "" + success;
                    });

                    mainMenuObj.GetComponent<MainMenu>().showMainMenu();
                }
                break;

            case MenuStates.MENU_STATE_MAINMENU:
                {
                    //listen for key events
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        // Unlike the in-game branch, no pause is requested here.
                        exitConfirmationObj.SetActive(true);
                    }
                }
                break;

            case MenuStates.MENU_STATE_INGAME_INFO:
            case MenuStates.MENU_STATE_INGAME:
                {
                    //toggle confirmation for key down
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        // The dialog's own visibility decides the toggle: the first Escape pauses
                        // and shows it, a second resumes and hides it.
                        if (!exitConfirmationObj.activeInHierarchy)
                        {
                            GameManager.getInstance().onPause();
                            exitConfirmationObj.SetActive(true);
                        }
                        else
                        {
                            GameManager.getInstance().onResume();
                            exitConfirmationObj.SetActive(false);
                        }
                    }
                }
                break;
        }
    }

    public void showExitConfirmation()
    {
        GameManager.getInstance().onPause();
        exitConfirmationObj.SetActive(true);
    }

    public void onStartFromMainMenu()
    {
        // startNextMatch ends by moving to MENU_STATE_INGAME_INFO; Update treats both states
        // alike.
        setMenuState(MenuStates.MENU_STATE_INGAME);
        startNextMatch();
    }


    public void startNextMatch()
    {
        //start next match
        GameManager.getInstance().startNewGame();


        // Resumes after the new game is set up, which undoes a pause left by the exit dialog or a
        // popup.
        GameManager.getInstance().onResume();

        //start new match
        mainMenuObj.SetActive(false);


        //make a match to play
        GameManager.getInstance().GetComponent<MatchMaker>().makeAMatch();

        hudLayer.GetComponent<HudLayer>().showInfo();

        // Set last, so Escape handling switches to the in-game branch only once the match is set
        // up.
        setMenuState(MenuStates.MENU_STATE_INGAME_INFO);
    }

    public void showMatchCompleted()
    {
        matchCompletedObj.showMatchResult();
    }

    public void gotoHome()
    {
        // Reached from the exit dialog's yes; from the main menu it quits the app, otherwise it
        // returns there.
        if (mainMenuObj.activeInHierarchy)
        {
            //exit game app
            Application.Quit();
        }
        else
        {
            mainMenuObj.SetActive(true);
            //hide hud layer
            hudLayer.SetActive(false);
            //hide scorebar
            GameManager.getInstance()._scoreBar.gameObject.SetActive(false);
            setMenuState(MenuStates.MENU_STATE_MAINMENU);
        }
    }

    void setMenuState(MenuStates state)
    {
        currentMenuState = state;
    }


    public void showLeaderBoard()
    {
        // Does nothing when the user is not signed in.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // show leaderboard UI
                 PlayGamesPlatform.Instance.SetDefaultLeaderboardForUI("YOUR_LEADERBOARD_ID");
             PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    public void submitScore(int score)
    {
        // Skipped silently without sign-in, and the report callback ignores its result.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Submit score to a leaderboard 
                 PlayGamesPlatform.Instance.ReportScore(score,
                 "YOUR_LEADERBOARD_ID", (bool success) => {
            });
        }
    }
}
