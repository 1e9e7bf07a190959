using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the host and keeps every line the game writes.</summary>
public static class Play
{
    public static readonly List<string> Lines = new List<string>();

    static Play()
    {
        Engine.Printed += Lines.Add;
    }

    public static void Start(string scene, params string[] commands)
    {
        Lines.Clear();
        Host.Start(scene);
        Do(commands);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
    }

    public static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    public static bool Saw(string text)
    {
        return Lines.Any(l => l.Contains(text));
    }

    public static int Count(string text)
    {
        return Lines.Count(l => l.Contains(text));
    }

    /// <summary>The scripts' exceptions, which the engine logs and goes on.</summary>
    public static string[] Errors()
    {
        return Lines.Where(l => l.StartsWith("Exception:") || l.StartsWith("Error:")).ToArray();
    }
}
