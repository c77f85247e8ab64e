// Starts the game: loads the scene, then runs one typed command a line (see README.md) until the
// input ends or the game quits.
using System;
using UnityEngine;

Scene.Load();
string line;
while (!Host.quitCalled && (line = Console.ReadLine()) != null)
    if (!Scene.Do(line.Trim())) Console.WriteLine("commands: wait S, press KEY, click, scroll, go NAME [D], hud");
