/*
 * Handles the exit dialog's buttons: yes leaves the match and goes home through
 * UIController.gotoHome, no resumes play.
 */
using UnityEngine;

public class ExitConfirmation : MonoBehaviour {

	public void onYes()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().exitFromIngame();
        GameManager.getInstance().GetComponent<UIController>().gotoHome();
    }

    public void onNo()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().onResume();
    }
}
