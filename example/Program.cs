// Builds the game's levels and plays them with commands from standard input (see README.md).
using System;
using UnityEngine;

Scene.Register();
Engine.LoadLevel(0);
Engine.Frame();
string line;
while(!Engine.quit && (line = Console.ReadLine()) != null)
{
	Scene.Command(line.Trim());
}
