// The host, in Unity's place: registers the game's scenes, loads the first and runs frames from typed commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Last value printed for each display line; Print writes only on change, and Start resets them
    /// so a second Start prints its first scene afresh.
    /// </summary>
    static string level, screen, story; // as last shown

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "BaseScene");
        while (!Engine.stopped) Command(Console.ReadLine());
    }

    public static void Start(string firstScene)
    {
        // Reset drops any earlier scenes, so the calls below give BaseScene index 0, Level1 1 and
        // Level2 2, the numbers OnLevelWasLoaded receives.
        Engine.Reset();
        Engine.AddScene("BaseScene", Scenes.BaseScene);
        Engine.AddScene("Level1", Scenes.Level1);
        Engine.AddScene("Level2", Scenes.Level2);
        level = story = null;
        // Empty rather than null, so an empty first screen matches it and prints no bare "Screen:
        // " line.
        screen = "";
        Engine.Start(firstScene);
        Show();
    }

    // fire, enter NAME, leave NAME, wait SECONDS or quit; no more input (null) quits too.
    public static void Command(string line)
    {
        // ReadLine gives null at the end of input, so piped commands end through the same Quit,
        // which sets Engine.stopped and ends the Main loop.
        if (line == null || line == "quit")
        {
            Application.Quit();
        }
        else if (line == "fire")
        {
            // Fire1 reads 1 for exactly one frame and 0 after it.
            Input.axes["Fire1"] = 1;
            Frame();
            Input.axes["Fire1"] = 0;
        }
        else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Runs whole frames of Engine.step: "wait 1" runs t = 0.125 … 1, eight frames, while
            // "wait 0.1" runs none.
            for (float t = Engine.step; t <= seconds && !Engine.stopped; t += Engine.step) Frame();
        }
        else if (line.StartsWith("enter ") || line.StartsWith("leave "))
        {
            // The player walks into or out of the object's trigger.
            GameObject obj = GameObject.Find(line.Substring(6));
            if (obj == null) Console.WriteLine("There is no " + line.Substring(6) + " here");
            else obj.SendMessage(line.StartsWith("enter ") ? "OnTriggerEnter" : "OnTriggerExit", null);
            Frame();
        }
        else Console.WriteLine("Commands: fire, enter NAME, leave NAME, wait SECONDS, quit");
    }

    static void Frame()
    {
        Engine.Frame();
        Show();
    }

    static void Show()
    {
        TextMesh text = UnityEngine.Object.FindObjectOfType(typeof(TextMesh)) as TextMesh;
        Print("Level: ", Application.loadedLevelName, ref level);
        Print("Screen: ", string.Join(" | ", GUI.shown), ref screen);
        Print("Story: ", text == null ? null : text.text, ref story);
    }

    static void Print(string what, string now, ref string before)
    {
        // A null prints nothing but is still stored, so text that comes back later is printed
        // again.
        if (now != null && now != before) Console.WriteLine(what + now);
        before = now;
    }
}
