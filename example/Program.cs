// The engine's part: builds the two scenes (Scenes.cs), runs frames and takes typed commands, one a
// line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Application.LoadLevel only records the index, and the scene is built at the start of the
        // next Engine.Frame, so Engine.Scenes must already hold both builders by then.
        Scenes.Register();
        Application.LoadLevel(0);
        // One frame runs before any input is read, so the menu is built and its scripts have had
        // Awake and Start before the first command.
        Engine.Frame();
        string line;
        // HasQuit is checked before reading, so no further line is consumed once a frame or
        // command has called Application.Quit.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>wait S, click OBJECT METHOD, key KEY, drive OBJECT, show.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces make no empty words and a blank line does
        // nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string command = words[0];
        double seconds;
        KeyCode key;
        // The invariant culture makes "0.5" parse with a dot on any machine; a wait with a missing
        // or bad number falls through to "unknown command".
        if (command == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // Sixty frames a second: "wait 1.5" runs 90 frames, "wait 0.001" rounds to 0 and runs
            // none, and the loop stops early if a frame quits.
            for (int i = 0; i < Math.Round(seconds * 60) && !Engine.HasQuit; i++)
                Engine.Frame();
        }
        else if (command == "click" && words.Length >= 3)
        {
            // The last word is the method and the words between are the object name, so "click All
            // Audio Sources X" looks up "All Audio Sources" and sends X.
            GameObject target = Find(string.Join(" ", words, 1, words.Length - 2));
            if (target != null)
                target.SendMessage(words[words.Length - 1]);
        }
        else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out key))
        {
            // The key is held for exactly one frame, so Input.GetKey reports it only during that
            // frame's Update; Enum.TryParse also accepts a number such as "0".
            Engine.HeldKeys.Add(key);
            Engine.Frame();
            Engine.HeldKeys.Remove(key);
        }
        else if (command == "drive" && words.Length >= 2)
        {
            // The bus is moved at once without running a frame, so triggers only notice the new
            // position on the next frame, for example after a wait.
            GameObject target = Find(string.Join(" ", words, 1, words.Length - 1));
            if (target != null && Player.Instance != null)
                Player.Instance.transform.position = target.transform.position;
        }
        else if (command == "show" && words.Length == 1)
            Show();
        else
            Console.WriteLine("unknown command: " + line);
    }

    static GameObject Find(string name)
    {
        // Only active objects are found; on a miss the message is printed and null is returned,
        // which Run then skips.
        GameObject found = GameObject.Find(name);
        if (found == null)
            Console.WriteLine("no active object " + name);
        return found;
    }

    /// <summary>Each active object by path, with what it shows; then the game's state.</summary>
    static void Show()
    {
        foreach (GameObject shown in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            string path = shown.name;
            // Each parent's name is prefixed in turn, for example "Bus/All Audio Sources/Skid
            // Sound AudioSource".
            for (Transform parent = shown.transform.parent; parent != null; parent = parent.parent)
                path = parent.gameObject.name + "/" + path;
            AudioSource sound = shown.GetComponent<AudioSource>();
            Text text = shown.GetComponent<Text>();
            Rigidbody body = shown.GetComponent<Rigidbody>();
            if (sound != null && sound.isPlaying)
                path += " [playing]";
            if (text != null)
                path += " \"" + text.text + "\"";
            if (shown.GetComponent<Image>() != null)
                path += " [fill " + shown.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            if (body != null)
                path += " at (" + shown.transform.position.x + ", " + shown.transform.position.y + ", " + shown.transform.position.z + ")" + (body.isKinematic ? " [kinematic]" : "");
            Console.WriteLine(path);
        }
        // Preferences reads PlayerPrefs, so an unset level and an unset unlock both show as 1.
        Console.WriteLine("timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ", clock " + RemainingTime.TimeInSeconds
            + ", level " + Preferences.Instance.Level + ", unlocked " + Preferences.Instance.LevelUnlock);
    }
}
