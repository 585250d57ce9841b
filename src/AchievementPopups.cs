using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one popup at a time for about two seconds while the game is paused.
/// </summary>
public class AchievementPopups : MonoBehaviour {

    public GameObject shortPopupObj;
    public Text shortPopupLabel;

    public GameObject mediumPopupObj;
    public Text mediumPopupLabel;
    public Text mediumPopupDesc;


    
    float updateTime;
    GameObject currentPopUp;



	// Use this for initialization
	void Awake () {
        // Update stays off until a popup is shown.
        enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Hides the popup and unpauses once more than 2 seconds have passed; disabling stops
        // further checks.
        if (updateTime > 2f)
        {
            //hide popup
            currentPopUp.SetActive(false);
            gameObject.SetActive(false);
            enabled = false;
            GameManager.getInstance().pauseGameManager(false);
        }

        updateTime += Time.deltaTime;
	}

    /// <summary>
    /// Resets the timer, so a popup shown while another is open restarts the two seconds.
    /// </summary>
    public void showShortPopup(string text)
    {
        GameManager.getInstance().hideBannerAd();

		UnityEngine.Debug.Log("popup => "+text);

        updateTime = 0;

        gameObject.SetActive(true);
        shortPopupObj.SetActive(true);
        
        //updatePopupText
        shortPopupLabel.text = "" + text;

        //store current popup obj === shortObj
        currentPopUp = shortPopupObj;

        //enable update
        enabled = true;

        //pause game && show periodically
        GameManager.getInstance().pauseGameManager(true);
    }


    /// <summary>
    /// Same flow as the short popup but with a title and a description.
    /// </summary>
    public void showMediumPopup(string text,string desc)
    {
        GameManager.getInstance().hideBannerAd();
        updateTime = 0;

        gameObject.SetActive(true);
        mediumPopupObj.SetActive(true);
        //updatePopupText
        mediumPopupLabel.text = "" + text;
        mediumPopupDesc.text = "" + desc;

        //store current popup obj === mediumObj
        currentPopUp = mediumPopupObj;

        //enable update
        enabled = true;

        //pause game && show periodically
        GameManager.getInstance().pauseGameManager(true);
    }
    

}
