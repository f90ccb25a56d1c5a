// The start: builds the scene as Unity would load it, then runs the frame loop and the console on
// standard input (or on the file named as the first argument).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Application.quitting += DevConsole.Quit;
        SceneBuilder.Build();
        if (args.Length > 0)
        {
            using (StreamReader reader = new StreamReader(args[0]))
            {
                DevConsole.Run(reader, Console.Out);
            }
        }
        else
        {
            DevConsole.Run(Console.In, Console.Out);
        }
    }
}
