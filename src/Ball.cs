/*
 * Moves the ball each frame: x by velocity and y by a projectile formula measured from
 * initialPosition, with a bounce whenever it drops below basePosition. During the field-ball
 * state, crossing the right boundary picks a RunBoard by the ball's height and reports that run
 * value to GameManager. During the bowling state, crossing the left boundary resets both the ball
 * and GameManager. resetBall disables the component, so Update stops until it is enabled again.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

    /// <summary>
    /// Seconds since the last launch or bounce; it is the t in the height formula.
    /// </summary>
    public float updateTime;
    /// <summary>
    /// Seconds since the last reset; unlike updateTime it is not cleared on a bounce.
    /// </summary>
    private float flightTime;

    public Vector2 ballVelocity;
    float gravity = 9.8f;
	public Vector2 initialPosition;
    public Vector2 initialResetPosition;//reset position

    /// <summary>
    /// x is the right edge where a batted ball scores; y is the left edge where a bowled ball ends.
    /// </summary>
    public Vector2 screenHorizontalBoundaries;
    public float basePosition;

    public float yDist;


    int ballDirection;


    public float run_1_pos;
    public float run_2_pos;
    public float run_3_pos;
    public float run_4_pos;
    public float run_6_pos;

    public RunBoard run_1;
    public RunBoard run_2;
    public RunBoard run_3;
    public RunBoard run_4;
    public RunBoard run_6;

    AudioSource _audio;

	// Use this for initialization
	void Awake () {
        // Captured once so that resetBall can always return the ball here.
        initialResetPosition = transform.position;
        _audio = GetComponent<AudioSource>();
	}

    void Start()
    {
        // -1 makes the height formula move the ball downward from its launch point.
        ballDirection = -1;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 curPos = transform.position;

        // x advances by a per-frame step, while y is recomputed from the launch point and elapsed
        // time.
        curPos.x += ballVelocity.x * Time.deltaTime;

        // Example: vy 2, gravity 9.8 and t 0.5 give 1 + 1.225 = 2.225, so with direction -1 the
        // ball sits 2.225 below initialPosition.y.
        yDist =  ((ballVelocity.y * updateTime) 
                  + ((0.5f * gravity) * (updateTime * updateTime)));
		
			
        curPos.y = initialPosition.y + ((ballDirection) * yDist);


        transform.position = curPos;
        //check update position
        if (curPos.y < basePosition )
        {
            // On a bounce the ball rises again with 40% of its vertical speed, starting from the
            // base; gravity takes the direction's sign so that it still pulls the ball down.
            gravity *= ballDirection;
            ballDirection = 1;
            ballVelocity.y *= 0.4f;
            initialPosition.y = basePosition;
            updateTime = 0;
        }


        if (curPos.x > screenHorizontalBoundaries.x
            && GameManager.getInstance().getGameState() == GameManager.GameState.GAME_STATE_UPDDATE_FIELD_BALL)
        {

            float currPosY = transform.position.y;
            // Thresholds are tested from run_1 upward, so they must rise in that order; any height
            // above run_4's position scores six.
            if (currPosY < run_1.runPosition)
            {
                run_1.onHit();
                GameManager.getInstance().onRunsScored(1);
            }
            else if (currPosY < run_2.runPosition)
            {
                run_2.onHit();
                GameManager.getInstance().onRunsScored(2);
            }
            else if (currPosY < run_3.runPosition)
            {
                run_3.onHit();
                GameManager.getInstance().onRunsScored(3);
            }
            else if (currPosY < run_4.runPosition)
            {
                run_4.onHit();
                GameManager.getInstance().onRunsScored(4);
            }
            else 
            {
                run_6.onHit();
                GameManager.getInstance().onRunsScored(6);
            }
            // Resetting at once disables Update, so the boundary crossing is reported only once.
            resetBall();
        }
        //user bowling positions
        else if (curPos.x < screenHorizontalBoundaries.y
           && GameManager.getInstance().getGameState() == GameManager.GameState.GAME_STATE_UPDDATE_BOWLING_BALL)
        {
            resetBall();
            GameManager.getInstance().resetGameManager();
        }

        updateTime += (Time.deltaTime);
        flightTime += (Time.deltaTime);
    }

    //invoked form controller
    public void setGravity(float g)
    {
        gravity = g;
    }

    public void resetBall()
    {
        // Disabled first so no Update runs on a half-reset ball.
        enabled = false;
		initialPosition = initialResetPosition;
        transform.position = initialPosition;

        //reset time
        resetUpdateTime();

        //reset values
        GameManager.getInstance().updateBallStatus();

        // Cleared here, so a flight time covers only one delivery.
        flightTime = 0;

    }

    public void resetUpdateTime()
    {
        updateTime = 0;
    }

    /// <summary>
    /// Anchors the formula at the ball's current position and restarts its clock, so the new arc
    /// begins where the ball is.
    /// </summary>
    public void setBallVelocity(Vector2 velocity)
    {
        ballVelocity = velocity;
        initialPosition = transform.position;
        //update time after setBallVelocity
        updateTime = 0;
    }

    /// <summary>
    /// -1 makes the ball descend under the height formula, 1 makes it rise.
    /// </summary>
    public void setBallDirection(int dir)
    {
        ballDirection = dir;
    }

    public void setBasePosition(float pos)
    {
        basePosition = pos;
    }

    public float getFlightTime()
    {
        return flightTime;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("col = " + col);
    }

    //invoked from batsman
    public void playBatHitSound()
    {
        _audio.Play();
    }
}
