using System;
using UnityEngine;

/// <summary>
/// Starts the game as Unity's player does: reads the screen size options, builds the scene and
/// hands typed commands to the engine stand-in's loop.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int width = 1080, height = 1920;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "-screen-width")
                width = int.Parse(args[i + 1]);
            else if (args[i] == "-screen-height")
                height = int.Parse(args[i + 1]);
        }
        Screen.SetResolution(width, height, true);
        GameScene.Build();
        Engine.Run(Console.In, Console.IsInputRedirected);
    }
}
