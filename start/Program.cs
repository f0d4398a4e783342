// The start: loads the graybox scene, runs the project and scene contexts, then runs one frame per line of
// standard input until it ends, printing what a player would see change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public static class Program
{
    public static void Main()
    {
        Graybox.Load();
        Session.Run(ReadLines());
        UnityEngine.Object.FindObjectOfType<SceneContext>()?.Dispose();
    }

    private static IEnumerable<string> ReadLines()
    {
        while (Console.ReadLine() is { } line) yield return line;
    }
}

/// <summary>Runs frames from lines. A line lists what is held in its frame: buttons and keys by name, axes as
/// Name=value, the cursor as @x,y, xN to run the frame N times; `click NAME` clicks a UI button first and
/// `show NAME` prints an object after.</summary>
public static class Session
{
    private static readonly Dictionary<string, string> AxisNames = new() { ["MouseX"] = "Mouse X", ["MouseY"] = "Mouse Y" };

    public static void Run(IEnumerable<string> lines)
    {
        var seen = new Dictionary<object, string>();
        Watch(seen, false);
        foreach (var line in lines)
        {
            var tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var held = new List<string>();
            var axes = new Dictionary<string, float>();
            var clicks = new List<string>();
            var shows = new List<string>();
            Vector3? cursor = null;
            var repeat = 1;
            for (var i = 0; i < tokens.Length; i++)
            {
                var token = tokens[i];
                if ((token == "click" || token == "show") && i + 1 < tokens.Length)
                    (token == "click" ? clicks : shows).Add(tokens[++i]);
                else if (token.StartsWith('@'))
                {
                    var xy = token[1..].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    cursor = new Vector3(xy[0], xy[1], 0);
                }
                else if (token.Length > 1 && token[0] == 'x' && int.TryParse(token[1..], out var n))
                    repeat = n;
                else if (token.Split('=') is [var axis, var value])
                    axes[AxisNames.GetValueOrDefault(axis, axis)] = float.Parse(value, CultureInfo.InvariantCulture);
                else
                    held.Add(token);
            }
            for (var frame = 0; frame < repeat; frame++)
            {
                Input.SetFrame(held, axes, cursor);
                if (frame == 0) clicks.ForEach(Click);
                Host.Frame();
                Watch(seen, true);
            }
            shows.ForEach(Show);
        }
    }

    /// <summary>A button is clicked when it is active and no canvas group above it refuses clicks.</summary>
    private static void Click(string name)
    {
        var button = Host.SceneObjects.FirstOrDefault(o => o.name == name)?.GetComponent<Button>();
        var blocked = button == null || !button.isActiveAndEnabled;
        for (var t = button?.transform; t != null && !blocked; t = t.parent)
            blocked = t.GetComponent<CanvasGroup>() is { interactable: false };
        if (blocked) Console.WriteLine($"[click] {name} cannot be clicked");
        else button.onClick.Invoke();
    }

    private static void Show(string name)
    {
        var go = Host.SceneObjects.FirstOrDefault(o => o.name.Replace(" ", "") == name);
        Console.WriteLine(go == null
            ? $"[show] {name} not found"
            : $"[show] {name} active={go.activeSelf} position={go.transform.position} rotation={go.transform.eulerAngles} scale={go.transform.localScale}");
    }

    /// <summary>Prints each UI text, panel, camera and cursor lock that changed since the last look.</summary>
    private static void Watch(Dictionary<object, string> seen, bool print)
    {
        void Note(object key, string label, string state)
        {
            if (seen.TryGetValue(key, out var before) && before == state) return;
            seen[key] = state;
            if (print) Console.WriteLine($"{label}{state}");
        }

        foreach (var text in Host.SceneObjects.Select(o => o.GetComponent<TextMeshProUGUI>()).Where(c => c != null))
            Note(text, $"[text] {text.name}: ", text.text);
        foreach (var panel in Host.SceneObjects.Select(o => o.GetComponent<CanvasGroup>()).Where(c => c != null))
            Note(panel, $"[panel] {panel.name} ", panel.alpha > 0 ? "shown" : "hidden");
        Note("camera", "[camera] ", Host.CameraInUse?.name ?? "none");
        Note("cursor", "[cursor] ", Cursor.lockState.ToString());
    }
}
