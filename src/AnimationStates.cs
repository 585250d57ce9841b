/*
 * Relays the end of the wicket animation to GameManager.onWicketAnimationCompleted.
 */
using UnityEngine;

public class AnimationStates : MonoBehaviour {


    public void onWicketAnimationCompleted()
    {
        GameManager.getInstance().onWicketAnimationCompleted();
    }

}
