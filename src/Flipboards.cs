/*
 * Shows the flip-board animation for a run value and, when it ends, hides every board and asks
 * GameManager to update the innings status.
 */
using UnityEngine;

public class Flipboards : MonoBehaviour {

    public GameObject[] flipBoards;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void showFilpBoard(int runs)
    {
        // Maps runs to board indexes: 1 to 0, 2 to 1, 3 to 2, 4 to 3, 6 to 4 and 7 to 5. A value
        // of 0, or any value not listed, keeps index 0 and shows the same board as one run.
        int animId = 0;

        switch (runs)
        {
            case 0:
                
                break;
            case 1:
                animId = 0;
                break;

            case 2:
                animId = 1;
                break;

            case 3:
                animId = 2;
                break;

            case 4:
                animId = 3;
                break;

            case 6:
                animId = 4;
                break;

            case 7:
                animId = 5;
                break;
        }


        gameObject.SetActive(true);
        flipBoards[animId].SetActive(true);
    }

    public void onAnimationCompleted()
    {
        // Every board is hidden, not just the one shown, so each call starts from a blank set.
        for(int i=0; i<flipBoards.Length;i++)
        {
            flipBoards[i].SetActive(false);
        }

        gameObject.SetActive(false);

        //update flipboard graphics
        GameManager.getInstance().updateInningStatus();
    }


    
}
