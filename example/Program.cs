// Starts the game as the engine would: loads the scene, then plays the commands read from standard
// input, one a line, until its end.
using System;

Scene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
	Console.Write(Commands.Run(line));
}
