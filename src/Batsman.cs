using UnityEngine;

/// <summary>
/// Sets the batting animation and holds the swing time.
/// </summary>
public class Batsman : MonoBehaviour {

    Animator _animator;
    float perfectFrameTime;
    float updateTime;

	// Use this for initialization
	void Awake () {
        // Seconds from the start of the swing until the bat meets the ball.
        perfectFrameTime = 0.075f;
        _animator = GetComponent<Animator>();
	}
	
	void Start () {
	
	}

    void Update()
    {
        
    }

    void FixedUpdate()
    {
        // updateTime counts physics time since the last animation change.
        updateTime += Time.fixedDeltaTime;
    }

    public void setAnimatioinState(int state)
    {
        updateTime = 0;
        _animator.SetInteger("AnimId", state);
    }

    public float getPerfectTime()
    {
        return perfectFrameTime;
    }

}
