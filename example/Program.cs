using System;
using UnityEngine;

// The example does the engine's part: it builds the scene, runs frames of 1/60 s and reads a player's
// commands, one a line, printing the screen after each. Arguments: [SAVE_FOLDER [WIDTHxHEIGHT]].
if (args.Length > 0) Application.persistentDataPath = args[0];
if (args.Length > 1)
{
	string[] size = args[1].Split('x');
	Screen.width = int.Parse(size[0]);
	Screen.height = int.Parse(size[1]);
}
Scene scene = new Scene();
Console.WriteLine("screen " + Screen.width + "x" + Screen.height + ", camera size " + scene.camera.orthographicSize);
scene.frames(1);
Console.WriteLine(scene.screen());
string command;
while (!Application.quitRequested && (command = Console.ReadLine()) != null)
{
	Console.WriteLine("> " + command);
	scene.run(command);
	Console.WriteLine(scene.screen());
}
