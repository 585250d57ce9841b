/*
 * Runs one batting chase as a state machine driven from Update: it waits, bowls a delivery, reads
 * a tap release or Space as the swing, and scores its timing against the ball's flight. A
 * well-timed swing launches the ball in hitShot; a miss lets the ball reach the wickets and starts
 * their animation. Other scripts report back through public callbacks such as onRunsScored and
 * onWicketAnimationCompleted, and updateInningStatus decides win, loss, the next delivery, or
 * simulating the rest of the innings. setMatchStatus must fill userTeamStatus before
 * startCricketGame, and other scripts reach this object through the static instance set in Awake.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// IDLE and UPDDATE_FIELD_BALL do nothing in Update; BOWLING waits one second and then bowls;
	/// UPDDATE_BOWLING_BALL handles the swing and its outcome; AUTOPLAY_USERINNINGS simulates one
	/// ball per autoPlayUpdateOffsetTime.
	/// </summary>
	public enum GameState
	{
		GAME_STATE_IDLE,
		GAME_STATE_BOWLING,
		GAME_STATE_UPDDATE_BOWLING_BALL,
		GAME_STATE_UPDDATE_FIELD_BALL,
		GAME_STATE_AUTOPLAY_USERINNINGS,
	};

	public enum MatchStatus
	{
		MATCH_STATUS_NOT_STARTED,
		MATCH_STATUS_PLAYING,
		MATCH_STATUS_USER_WON,
		MATCH_STATUS_USER_LOST,
	};

	/// <summary>
	/// A struct, so passing userTeamStatus to another method passes a copy.
	/// </summary>
	public struct TeamStatus
	{
		public int runsScored;
		public int ballsPlayed;
		public int remainingBalls;
		public int targetScore;
		public int wicketsFallen;
		public MatchStatus matchStatus;
	};

	public Ball ball;
	public Batsman batsman;
	public GameObject pitchPointer;
	public GameObject batPosition;
	public Flipboards _flipBoards;
	public GameObject particleEffect;
	public GameObject particleEffect2;
	/// <summary>
	/// Seconds since the last resetUpdateTime, added at the end of Update; each state compares it
	/// with its own threshold.
	/// </summary>
	public float updateTime;
	bool canThrowBall;
	GameState currentGameState;

	/// <summary>
	/// Set in Awake, so getInstance returns null before that and the most recently woken instance
	/// afterwards.
	/// </summary>
	static GameManager _mInstance;

	public float ballReachTimeToBatsman;
	/// <summary>
	/// Timing window in seconds: a swing whose error is below this hits, and hitShot scales the
	/// ball's speed by how far inside the window the error falls.
	/// </summary>
	float timeDiffOffset = 0.1f;
	float batsmanAnimStartTime;
	public bool canBatsmanHitShot;
	public bool canBallHitWicket;
	public float autoPlayUpdateOffsetTime = 0.1f;
	/// <summary>
	/// x is the lower and y the upper bound for the pitch point's random x.
	/// </summary>
	public Vector2 pitchPointerLimits;
	public GameObject wickets;
	Animator _wicketsAnimation;

	/// <summary>
	/// Read from batPosition in startCricketGame, which must run before the first throw because
	/// throwBall aims at this x.
	/// </summary>
	float batPositonX;
	float wicketPositionX;
	float currentTimeDiff;

	public float minVelocity = 5f;
	public float maxVelocity = 10f;

	int totalOvers = 50;
	int runsScored;
	AudioSource _audio;
	public RmsManager _rmsManager;

	public TeamStatus userTeamStatus;
	/// <summary>
	/// Win streak; any loss branch in updateInningStatus resets it to 0.
	/// </summary>
	int continuousWins;

	public int soundIncreaseSpeed;
	/// <summary>
	/// Target volume; Update eases the AudioSource volume toward it rather than setting it
	/// directly.
	/// </summary>
	float soundValue;

	HudLayer _hudLayer;
	public Scorebar _scoreBar;

	public AutoPlay _autoPlayObj;
	public AchievementManager _achievementManager;
	AdmobIntegration _admob;
	public float ballReachTime = 0.5f;

	bool isGamePaused;
	bool canPlayAnimation;
	bool isAnimationPlayed;
	/// <summary>
	/// Set after a dismissal and cleared only in startCricketGame, so the rest of that match is
	/// simulated.
	/// </summary>
	bool isUserOut;
	// Use this for initialization

	void Awake()
	{
		isGamePaused = false;
		_mInstance = this;
		canPlayAnimation = false;
		setGameState(GameState.GAME_STATE_IDLE);
		// These components are expected on this same GameObject.
		_audio = GetComponent<AudioSource>();
		_rmsManager = GetComponent<RmsManager>();
		_hudLayer = GetComponent<UIController>().hudLayer.GetComponent<HudLayer>();
		_achievementManager = GetComponent<AchievementManager>();
		_admob = GetComponent<AdmobIntegration>();
		_wicketsAnimation = wickets.GetComponent<Animator>();
		// Cached once, so the wicket check in Update assumes the wickets do not move.
		wicketPositionX = wickets.transform.position.x;
		continuousWins = 0;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// Returning here also stops updateTime, so every timer in the switch freezes while paused.
		if(isGamePaused)
		{
			return;
		}

		switch(currentGameState)
		{
		case GameState.GAME_STATE_IDLE:
			break;
		case GameState.GAME_STATE_BOWLING:
			// Gives a one-second gap before each delivery, counted from the last resetUpdateTime.
			if(updateTime > 1f)
			{
				throwBall();
				setGameState(GameState.GAME_STATE_UPDDATE_BOWLING_BALL);
				resetUpdateTime();
			}
			break;
		case GameState.GAME_STATE_UPDDATE_BOWLING_BALL:
			// Only the first touch counts and the swing fires when it ends; Space is read only
			// when no finger is on the screen.
			if(Input.touchCount > 0)
			{
				if(Input.touches[0].phase == TouchPhase.Ended)
				{
					// isAnimationPlayed limits each delivery to one swing.
					if(ball.enabled && !isAnimationPlayed)
					{
						batsmanAnimStartTime = ball.getFlightTime();
						// Timing error is the time already flown plus the batsman's perfect lead,
						// minus the total flight time to the bat. With reach 0.75 and perfect 0.3,
						// a swing at 0.5 gives 0.05, a hit; one at 0.3 gives 0.15, a miss. The HUD
						// gets the signed value, negative meaning early.
						currentTimeDiff = Mathf.Abs(batsmanAnimStartTime + batsman.getPerfectTime() - ballReachTimeToBatsman);
						GetComponent<UIController>().hudLayer.GetComponent<HudLayer>().setTiming(batsmanAnimStartTime + batsman.getPerfectTime() - ballReachTimeToBatsman);

						// On a hit the swing is deferred to the check below so it plays as the
						// ball arrives.
						if(currentTimeDiff < timeDiffOffset)
						{
							canBatsmanHitShot = true;
							canPlayAnimation = true;
						}
						else
						{
							canPlayAnimation = false;
							canBatsmanHitShot = false;
							// A mistimed swing plays at once and cannot be repeated for this
							// delivery.
							batsman.setAnimatioinState(1);
							isAnimationPlayed = true;
						}
					}
				}
			}
			else if(Input.GetKeyDown(KeyCode.Space))
			{
				if(ball.enabled && !isAnimationPlayed)
				{
					batsmanAnimStartTime = ball.getFlightTime();
					currentTimeDiff = Mathf.Abs(batsmanAnimStartTime + batsman.getPerfectTime() - ballReachTimeToBatsman);
					GetComponent<UIController>().hudLayer.GetComponent<HudLayer>().setTiming(batsmanAnimStartTime + batsman.getPerfectTime() - ballReachTimeToBatsman);
					if(currentTimeDiff < timeDiffOffset)
					{
						canBatsmanHitShot = true;
						canPlayAnimation = true;
					}
					else
					{
						canPlayAnimation = false;
						canBatsmanHitShot = false;
						batsman.setAnimatioinState(1);
						isAnimationPlayed = true;
					}
					// After a miss isAnimationPlayed is already true, so this does not let the
					// deferred swing below play again.
					canPlayAnimation = true;
				}
			}

			// Starts the deferred swing once the remaining flight time drops below the batsman's
			// perfect time; with reach 0.75 and perfect 0.3 that is after 0.45 seconds of flight.
			if(ballReachTimeToBatsman - ball.getFlightTime() < batsman.getPerfectTime() && canPlayAnimation && !isAnimationPlayed)
			{
				isAnimationPlayed = true;
				canPlayAnimation = false;
				batsman.setAnimatioinState(1);
			}

			// Switching to UPDDATE_FIELD_BALL ends this state's checks, so the shot is applied
			// once per delivery.
			if(Mathf.Abs(batPositonX - ball.transform.position.x) < 0.1f && canBatsmanHitShot)
			{
				Debug.Log("canBatsmanHitShot = " + canBatsmanHitShot);
				hitShot();
				setGameState(GameState.GAME_STATE_UPDDATE_FIELD_BALL);
			}

			// Clearing canBallHitWicket makes this run once per delivery; the ball is popped
			// upward and wicket animation 1 starts, which onWicketAnimationCompleted sets back to
			// 0.
			if(Mathf.Abs(wicketPositionX - ball.transform.position.x) < 0.1f && !canBatsmanHitShot && canBallHitWicket)
			{
				canBallHitWicket = false;
				ball.setBallVelocity(new Vector2(0,2));
				ball.setGravity(-9);
				_wicketsAnimation.SetInteger("anim_id",1);
			}
			break;
		case GameState.GAME_STATE_UPDDATE_FIELD_BALL:
			break;
		case GameState.GAME_STATE_AUTOPLAY_USERINNINGS:
			if(updateTime > autoPlayUpdateOffsetTime)
			{
				autoPlayUser();
				resetUpdateTime();
			}
			break;
		}

		// Added after the switch so a state that just reset the timer starts from zero.
		updateTime += Time.deltaTime;
		// Each frame closes a deltaTime*soundIncreaseSpeed share of the gap to soundValue; Lerp
		// clamps that share at 1.
		GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, soundValue, Time.deltaTime * soundIncreaseSpeed);
	}

	public void onRateMyApp()
	{
		Application.OpenURL("market://details?id=com.zenlanix.cricketplayergame");
	}

	/// <summary>
	/// Time.timeScale 0 stops deltaTime-based motion but Update still runs; pauseGameManager is the
	/// separate flag that skips the state machine.
	/// </summary>
	public void onPause()
	{
		Time.timeScale = 0;
	}

	public void onResume()
	{
		Time.timeScale = 1;
	}

	public void exitFromIngame()
	{
		ball.enabled = false;
		setGameState(GameState.GAME_STATE_IDLE);
	}

	void autoPlayUser()
	{
		// The lower bound rises by 10 per fallen wicket and the int upper bound 120 is exclusive.
		// With no wickets: 10 of 120 values give a six, 10 a four, 15 a three, 25 a two, 40 a
		// single, 20 a wicket; with 9 wickets only singles (10) or a wicket (20) remain.
		int randNum = Random.Range(userTeamStatus.wicketsFallen * 10, 120);
		int runsScoredInThrow = 0;
		if(randNum < 10)
		{
			runsScoredInThrow = 6;
		}
		else if(randNum < 20)
		{
			runsScoredInThrow = 4;
		}
		else if(randNum < 35)
		{
			runsScoredInThrow = 3;
		}
		else if(randNum < 60)
		{
			runsScoredInThrow = 2;
		}
		else if(randNum < 100)
		{
			runsScoredInThrow = 1;
		}
		else
		{
			// A wicket ball adds no runs but still counts as a ball played.
			userTeamStatus.wicketsFallen++;
		}

		runsScored 							+= runsScoredInThrow;
		userTeamStatus.runsScored 			+= runsScoredInThrow;
		userTeamStatus.ballsPlayed ++;
		userTeamStatus.remainingBalls--;

		// updateInningStatus may end the innings here; showAutoPlayInfo still sends the final
		// figures afterwards.
		updateInningStatus();
		showAutoPlayInfo();
	}

	public void setPitchPointer()
	{
		Vector3 pos = pitchPointer.transform.position;
		pos.x = Random.Range(pitchPointerLimits.x, pitchPointerLimits.y);
		pitchPointer.transform.position = pos;
	}

	public void throwBall1()
	{
		setPitchPointer();
		float g;
		Vector2 vel;
		float heightUnderCentre = Mathf.Abs(ball.transform.position.y - pitchPointer.transform.position.y);
		g = 0.8f;
		ball.setGravity(g);
		ballReachTime = Random.Range(0.75f, 1f);
		// vy solves h = vy*t + 0.5*g*t^2 so the ball covers the height gap h to the pitch point in
		// time t under acceleration g.
		vel.y = (heightUnderCentre - 0.5f * g * ballReachTime * ballReachTime)/ballReachTime;
		vel.x = (pitchPointer.transform.position.x - ball.transform.position.x)/ballReachTime;
		ball.setBallVelocity(vel);
		ball.setBasePosition(pitchPointer.transform.position.y);
		ball.setBallDirection(-1);
		ball.enabled = true;

		this.updateTime = 0;
		canThrowBall = true;
		// Time to the bat follows from the horizontal speed alone.
		ballReachTimeToBatsman = Mathf.Abs((ball.transform.position.x - batPositonX)/vel.x);
	}

	public void throwBall()
	{
		_hudLayer.needToWinInfo.gameObject.SetActive(false);
		setPitchPointer();
		Vector2 vel;
		float heightUnderCentre = Mathf.Abs(ball.transform.position.y - pitchPointer.transform.position.y);
		float g = 0.8f;
		ball.setGravity(g);

		// Each delivery reaches the bat in 0.75 seconds, the value the swing timing is measured
		// against.
		ballReachTimeToBatsman = 0.75f;

		vel.x = (batPositonX - ball.transform.position.x)/ballReachTimeToBatsman;

		// Time to the pitch point at that same speed. Ball at x 10, pitch at 4, bat at -5: vel.x =
		// -15/0.75 = -20, so this is 6/20 = 0.3 seconds.
		ballReachTime = Mathf.Abs((ball.transform.position.x - pitchPointer.transform.position.x)/vel.x);
		// Same height equation as throwBall1, solved with the time to the pitch point so the ball
		// meets the pitch height there.
		vel.y = (heightUnderCentre - 0.5f * g * ballReachTime * ballReachTime)/ballReachTime;

		ball.setBallVelocity(vel);
		ball.setBasePosition(pitchPointer.transform.position.y);
		ball.setBallDirection(-1);
		ball.enabled = true;

		this.updateTime = 0;
		canThrowBall = true;
	}

	public void hitShot()
	{
		float angle 	= 45 * Mathf.Deg2Rad;
		// Speed falls linearly from maxVelocity at zero timing error to minVelocity at the window
		// edge. Error 0.05 with 5 and 10 gives (0.05-0.1)/-0.1 = 0.5, so 0.5*5+5 = 7.5.
		float velocity = ((currentTimeDiff - timeDiffOffset) / -timeDiffOffset) * (maxVelocity - minVelocity) + minVelocity;

		// Both components use sin 45°, so the ball leaves at 45° with each part about 0.707 of the
		// speed; direction 1 reverses the delivery's -1.
		Vector2 velocityVec = new Vector2(velocity * Mathf.Sin(angle), velocity * Mathf.Sin(angle));
		ball.setBallVelocity(velocityVec);
		ball.setBallDirection(1);
		ball.setGravity(-9);
		ball.playBatHitSound();
	}

	public void onRunsScored(int runs)
	{
		_admob.showBannerAd();
		_achievementManager.onRunsScored(runs);
		// Counts one ball played; this method does not call updateInningStatus itself.
		runsScored 		+= runs;
		userTeamStatus.runsScored 			+= runs;
		userTeamStatus.ballsPlayed ++;
		userTeamStatus.remainingBalls--;

		_flipBoards.showFilpBoard(runs);

		// A six plays both effects, a four only the second.
		if(runs == 6)
		{
			particleEffect.SetActive(true);
			particleEffect.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			particleEffect2.SetActive(true);
			particleEffect2.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			particleEffect2.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
			particleEffect2.transform.GetChild(2).GetComponent<ParticleSystem>().Play();
		}

		if(runs == 4)
		{
			particleEffect2.SetActive(true);
			particleEffect2.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			particleEffect2.transform.GetChild(1).GetComponent<ParticleSystem>().Play();
			particleEffect2.transform.GetChild(2).GetComponent<ParticleSystem>().Play();
		}

		soundValue = 1f;
		batsman.setAnimatioinState(0);
	}

	public void updateInningStatus()
	{
		// Checks run in order, so reaching the target on the last ball counts as a win before the
		// ball count is tested.
		if(userTeamStatus.runsScored >= userTeamStatus.targetScore)
		{
			userTeamStatus.matchStatus = GameManager.MatchStatus.MATCH_STATUS_USER_WON;
			GetComponent<UIController>().showMatchCompleted();
			_scoreBar.gameObject.SetActive(false);
			continuousWins++;
			// Each win raises userPlayableScore, which caps the target MatchMaker sets.
			_rmsManager.userGameData.userPlayableScore++;
			// Only exactly 3 in a row unlocks; only a loss resets continuousWins, so later wins
			// add no more unlocks.
			if(continuousWins == 3)
			{
				_rmsManager.userGameData.opponentsUnlocked++;
				// Keeps the unlocked count within 4 and the number of teams in MatchMaker.
				_rmsManager.userGameData.opponentsUnlocked = Mathf.Clamp(_rmsManager.userGameData.opponentsUnlocked, 4, (int)MatchMaker.CricketTeam.TOTAL_TEAMS);
			}
			// Integer division: a playable score of 45 gives place 10 - 4 = 6; setMatchStatus
			// turns this into starting wickets.
			_rmsManager.userGameData.userBattingPlace = 10 - _rmsManager.userGameData.userPlayableScore/10;
			_rmsManager.SaveData();
			_achievementManager.onMatchCompleted(true);
			soundValue = 0.1f;
			// Only an automatic innings is stopped here; interactive play has already been left in
			// UPDDATE_FIELD_BALL.
			if(currentGameState == GameState.GAME_STATE_AUTOPLAY_USERINNINGS)
			{
				_autoPlayObj.onInningsCompleted();
				setGameState(GameState.GAME_STATE_IDLE);
			}
			_admob.showInterstitial();
			GetComponent<UIController>().submitScore(_achievementManager.userRecords.total_runs_scored);
		}
		else if(userTeamStatus.remainingBalls < 1)
		{
			userTeamStatus.matchStatus = GameManager.MatchStatus.MATCH_STATUS_USER_LOST;
			continuousWins = 0;
			soundValue = 0.1f;
			if(currentGameState == GameState.GAME_STATE_AUTOPLAY_USERINNINGS)
			{
				_autoPlayObj.onInningsCompleted();
				setGameState(GameState.GAME_STATE_IDLE);
			}
			else
			{
				GetComponent<UIController>().showMatchCompleted();
				_scoreBar.gameObject.SetActive(false);
			}
			_achievementManager.onMatchCompleted(false);
		}
		else if(userTeamStatus.wicketsFallen >= 10)
		{
			userTeamStatus.matchStatus = GameManager.MatchStatus.MATCH_STATUS_USER_LOST;
			continuousWins = 0;
			soundValue = 0.1f;
			if(currentGameState == GameState.GAME_STATE_AUTOPLAY_USERINNINGS)
			{
				_autoPlayObj.onInningsCompleted();
				setGameState(GameState.GAME_STATE_IDLE);
			}
			else
			{
				GetComponent<UIController>().showMatchCompleted();
				_scoreBar.gameObject.SetActive(false);
			}
			_achievementManager.onMatchCompleted(false);
			_admob.showInterstitial();
			GetComponent<UIController>().submitScore(_achievementManager.userRecords.total_runs_scored);
		}
		else
		{
			// Match still open: after a dismissal the rest is simulated, otherwise the next
			// delivery is set up in BOWLING.
			if(isUserOut)
			{
				setGameState(GameState.GAME_STATE_AUTOPLAY_USERINNINGS);
				_autoPlayObj.showAutoPlayInfo();
			}
			else
			{
				_scoreBar.updateScoreBar();
				resetGameManager();
			}
		}
	}

	void showAutoPlayInfo()
	{
		_autoPlayObj.updateScore(userTeamStatus);
	}

	void setGameState(GameState state)
	{
		currentGameState = state;
	}

	public GameState getGameState()
	{
		return currentGameState;
	}

	void resetUpdateTime()
	{
		updateTime = 0;
	}
	public void startCricketGame()
	{
		isAnimationPlayed = false;
		canPlayAnimation = false;
		isGamePaused = false;
		isUserOut = false;
		setSoundVolume(0.1f);
		resetGameManager();
		canBallHitWicket = true;
		batPositonX = batPosition.transform.position.x;
		setGameState(GameState.GAME_STATE_BOWLING);
		playSounds();
		_scoreBar.showScoreBar();
	}

	public void setMatchStatus(int remainingBalls, int remainingRuns, int opponentScore)
	{
		// 50 overs are 300 balls, so balls played is 300 minus those left to the user.
		userTeamStatus.ballsPlayed 		= totalOvers*6 - remainingBalls;
		userTeamStatus.remainingBalls 	= remainingBalls;
		// Makes runs still needed equal remainingRuns: opponent 200, remaining 60 gives target 201
		// and score 141, leaving 60.
		userTeamStatus.runsScored 		= opponentScore - remainingRuns + 1;
		userTeamStatus.targetScore 		= opponentScore + 1;
		// Capped at 9 so at least one wicket is left.
		userTeamStatus.wicketsFallen    = Mathf.Min(_rmsManager.userGameData.userBattingPlace,9);
		userTeamStatus.matchStatus 		= GameManager.MatchStatus.MATCH_STATUS_PLAYING;
	}

	public void playSounds()
	{
		_audio.Play();
	}

	void pauseSounds()
	{
		_audio.Stop();
	}

	public void updateBallStatus()
	{
	}

	public void onWicketAnimationCompleted()
	{
		// Counts a wicket but not a ball; the next updateInningStatus then switches to automatic
		// play.
		isUserOut = true;
		userTeamStatus.wicketsFallen ++;
		_flipBoards.showFilpBoard(7);
		batsman.setAnimatioinState(0);
		_wicketsAnimation.SetInteger("anim_id",0);
	}

	public void startNewGame()
	{
		// Restores the time scale in case onPause stopped it.
		Time.timeScale = 1;
		ball.resetBall();
		batsman.setAnimatioinState(0);
		_wicketsAnimation.SetInteger("anim_id",0);

		setGameState(GameState.GAME_STATE_IDLE);
	}

	public void resetGameManager()
	{
		isAnimationPlayed = false;
		canPlayAnimation = false;
		soundValue = 0.1f;
		canBallHitWicket = true;
		canBatsmanHitShot = false;
		// Back to BOWLING with the timer at zero, so the next ball comes one second later.
		setGameState(GameState.GAME_STATE_BOWLING);
		resetUpdateTime();
		_wicketsAnimation.SetInteger("anim_id",0);
		ball.resetBall();
		batsman.setAnimatioinState(0);
		// Hides the banner onRunsScored showed.
		_admob.hideBannerAd();
	}

	public void pauseGameManager(bool paused)
	{
		Debug.Log("paused = " + paused);
		isGamePaused = paused;
	}

	public void hideBannerAd()
	{
		_admob.hideBannerAd();
	}

	public void showBannerAd()
	{
		_admob.showBannerAd();
	}

	public void setSoundVolume(float volume)
	{
		soundValue = volume;
	}

	public void onTapInfo()
	{
	}

	public static GameManager getInstance()
	{
		return _mInstance;
	}
}
