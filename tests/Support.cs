using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the graybox from the start's own lines and reads what it printed.</summary>
public static class Game
{
    public static string Play(params string[] lines) => Play(null, lines);

    /// <summary>As Play, with extra changing the scene before it loads.</summary>
    public static string Play(Action extra, params string[] lines)
    {
        Host.ThrowScriptErrors = true;
        return Capture(() =>
        {
            Graybox.Load(extra);
            Session.Run(lines);
        });
    }

    public static string Run(params string[] lines) => Capture(() => Session.Run(lines));

    public static string Capture(Action run)
    {
        var writer = new StringWriter();
        var console = Console.Out;
        Console.SetOut(writer);
        try { run(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    public static GameObject Find(string name) => Host.SceneObjects.FirstOrDefault(o => o.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static Vector3 At(string name) => Find(name).transform.position;

    public static void Near(float expected, float actual, float tolerance = 0.01f) =>
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");

    /// <summary>Lines that pick up the tool lying at x (0 Shovel ... 4 LeverKey), starting from x = from, and
    /// end facing ahead again at x.</summary>
    public static string[] PickUp(int x, int from = 0) =>
        new[] { $"Horizontal={Math.Sign(x - from)} x{Math.Abs(x - from) * 5}", "MouseY=-34", "Interact", "", "MouseY=34" };

    /// <summary>Lines that walk sideways from x to the station at x + dx.</summary>
    public static string Walk(int dx) => $"Horizontal={Math.Sign(dx)} x{Math.Abs(dx) * 5}";
}
