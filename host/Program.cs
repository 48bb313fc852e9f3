// The engine's part, as a short example: load the scene, then run the player loop with the console
// driver reading commands from standard input.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            PlayerLoop.Begin();
            Scene.Load();
            ConsoleDriver.Run(Console.In);
        }
    }
}
