// The start: plays the host's part. It builds a scene, then runs commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed for any line that no branch of Run accepts.
    /// </summary>
    const string Usage = "usage: a | x | key a | stick X Y | wait N | show";

    public static void Main(string[] args)
    {
        // With no argument the game scene is built; an unknown name prints the usage and returns
        // before any input is read.
        switch (args.Length == 0 ? "game" : args[0])
        {
            case "game": SceneBuilder.Game(); break;
            case "basics": SceneBuilder.Basics(); break;
            case "sequences": SceneBuilder.Sequences(); break;
            default:
                Console.WriteLine("usage: dotnet run --project example [game|basics|sequences]");
                return;
        }
        string line;
        // Each input line is one command, read until standard input ends.
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// One command: a or x taps that button of joystick 1, key a the keyboard's A, each with one
    /// frame; stick holds joystick 1's left stick; wait runs frames; show prints the scene.
    /// </summary>
    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Rejoining the non-empty words normalises spacing, so " key   a " matches "key a".
        string joined = string.Join(" ", words);
        if (joined == "a" || joined == "x" || joined == "key a")
        {
            KeyCode key = joined == "a" ? KeyCode.Joystick1Button0 : joined == "x" ? KeyCode.Joystick1Button2 : KeyCode.A;
            // Both changes are queued and applied in order at the start of the next frame, so
            // during that frame the key reads as pressed and released (GetKeyDown and GetKeyUp
            // both true) but not as held.
            Input.Press(key);
            Input.Release(key);
            Host.RunFrame();
        }
        else if (words.Length == 3 && words[0] == "stick" && Number(words[1], out float x) && Number(words[2], out float y))
        {
            // No frame runs here; the values stay set until the next stick command, and they are
            // not range-checked.
            Input.SetAxis("L_XAxis_1", x);
            Input.SetAxis("L_YAxis_1", y);
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames) && frames >= 0)
        {
            // "wait 0" runs no frame, while a negative count falls through to the usage message.
            for (int i = 0; i < frames; i++)
                Host.RunFrame();
        }
        else if (joined == "show")
        {
            foreach (var go in Host.Roots.ToList())
                Show(go, "");
        }
        else
        {
            Console.WriteLine(Usage);
        }
    }

    static bool Number(string word, out float value)
    {
        // The invariant culture makes "0.5" parse the same on every locale, and Float also accepts
        // a sign and an exponent.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // Each active object indented under its parent, with what its renderers and animator show.
    static void Show(GameObject go, string indent)
    {
        // Children are reached only through this recursion, so an inactive object hides its whole
        // subtree.
        if (!go.activeSelf)
            return;
        Transform t = go.transform;
        string line = indent + go.name + " at " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale;
        var sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null)
            line += " | sprite " + sprite.sprite?.name + " " + sprite.color + (sprite.enabled ? "" : " hidden");
        var image = go.GetComponent<Image>();
        if (image != null)
            line += " | fill " + image.fillAmount.ToString("F2");
        var animator = go.GetComponent<Animator>();
        if (animator != null)
            line += " | animation " + animator.lastTrigger;
        Console.WriteLine(line);
        var lineRenderer = go.GetComponent<LineRenderer>();
        if (lineRenderer != null)
            Console.WriteLine(indent + "  line " + lineRenderer.startColor + ": " + string.Join(" ", Enumerable.Range(0, lineRenderer.numPositions).Select(lineRenderer.GetPosition)));
        foreach (var child in t.children.ToList())
            Show(child.gameObject, indent + "  ");
    }
}
