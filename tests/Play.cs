using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using State = GameManager.GameState;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that the example builds, by frames and a player's commands, in a save folder of its own.
/// </summary>
public abstract class Play : IDisposable
{
	protected StringWriter output = new StringWriter();
	protected Scene scene;
	protected GameManager game => scene.gameManager;

	protected Play()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Console.SetOut(output);
		Random.InitState(3);
		start();
	}

	public void Dispose() => Directory.Delete(Application.persistentDataPath, true);

	protected void start()
	{
		scene = new Scene();
		scene.frames(1);
	}

	protected void until(Func<bool> done)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < 3600, "nothing happened in a minute");
			scene.frames(1);
		}
	}

	/// <summary>
	/// From the menu of a first start to the first ball.
	/// </summary>
	protected void startMatch()
	{
		scene.run("click start");
		scene.run("click info");
		scene.run("click start");
		until(() => scene.shown("tapToContinue") != null);
		scene.run("click continue");
	}

	/// <summary>
	/// Taps as soon as the bowled ball has flown that long; 0.675 s is a perfect shot.
	/// </summary>
	protected void bat(float at, string key = "space")
	{
		until(() => game.ball.enabled && game.getGameState() == State.GAME_STATE_UPDDATE_BOWLING_BALL && game.ball.getFlightTime() >= at);
		scene.run(key);
	}

	protected int score()
	{
		bat(0.675f);
		until(() => scene.shown("flipboard") != null);
		int runs = int.Parse(scene.shown("flipboard"));
		until(() => scene.shown("flipboard") == null);
		return runs;
	}

	protected string[] printed(string start) => output.ToString().Split(Environment.NewLine).Where(l => l.StartsWith(start)).ToArray();
}
