/*
 * Lets a flip board's animation tell its parent Flipboards that it has finished.
 */
using UnityEngine;

public class FlipBoardAnims : MonoBehaviour {


    public void onAnimationCompleted()
    {
        transform.parent.GetComponent<Flipboards>().onAnimationCompleted();
    }
}
