/*
 * Runs one level from standard input: Main builds a Level for the kind and scene named in the
 * arguments, then reads commands a line at a time, hands each to Play and, after each one, prints
 * Status unless a scene load was asked for. Play turns a command into frames, a value change, or a
 * hit or touch on the flying plane, and Status reads the HUD texts, panels, prefs, time scale and
 * audio pause back out.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the engine's and the player's part for one level. Arguments: flight or landing, then the
/// level's scene name. Reads one command a line (see README) and prints a status line after each.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Without arguments the level is a flight level, and any kind but flight or landing ends
        // the run with exit code 2 before a level is built.
        string kind = args.Length > 0 ? args[0] : "flight";
        if (kind != "flight" && kind != "landing")
        {
            Console.Error.WriteLine("usage: flight|landing [Level0..Level9]");
            return 2;
        }
        Level level = new Level(kind == "landing", args.Length > 1 ? args[1] : "Level0");
        bool started = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Lines before the first command that isn't pref only store values, so this frame lets
            // each behaviour's Awake and Start see them.
            if (!started && words[0] != "pref")
            {
                started = true;
                Engine.Frame(0.1f);
            }
            string answer = Play(level, words);
            if (answer != null)
                Console.WriteLine(answer);
            // A LoadLevel call from the level's scripts ends the run with 0, after the answer but
            // without a status line.
            if (Application.sceneAsked != null)
                return 0;
            Console.WriteLine(Status(level));
        }
        return 0;
    }

    /// <summary>Carries out one command; returns the answer to one that is unknown or doesn't fit.</summary>
    static string Play(Level level, string[] words)
    {
        // An argument is taken only when the line has exactly two words, so wait 1 2 leaves arg
        // null, fails the parse and gets the not-a-command answer.
        string arg = words.Length == 2 ? words[1] : null;
        switch (words[0])
        {
            case "pref" when words.Length == 3 && int.TryParse(words[2], out int value):
                PlayerPrefs.SetInt(words[1], value);
                return null;
            // With the invariant culture, a point is the decimal separator on any locale;
            // Level.Wait runs Math.Round(seconds × 10) frames, which rounds to even, so wait 0.25
            // runs 2 frames.
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Level.Wait(seconds);
                return null;
            case "starter" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float position):
                level.gui.starter.value = position;
                return null;
            case "checkpoint":
                // Picks the first active checkpoint; when none is active, the answer says so and
                // nothing is hit.
                GameObject showing = Array.Find(level.checkpoints, c => c.activeSelf);
                if (showing == null)
                    return "No checkpoint is showing.";
                level.Hit(showing);
                return null;
            // A guard that fails falls out of the switch to the last return, so star after the
            // star has gone, or park on a flight level, is answered as not a command.
            case "star" when level.star.activeSelf:
                level.Hit(level.star);
                return null;
            case "park" when level.spot != null:
                level.Hit(level.spot);
                return null;
            case "runway":
                level.Touch(level.runway);
                return null;
            case "ground":
                level.Touch(level.ground);
                return null;
            case "button" when arg != null:
                level.gui.ButtonFunc(arg);
                return null;
        }
        return "Not a command for this level: " + string.Join(" ", words);
    }

    static string Status(Level level)
    {
        // Panels are listed in the order pause, complete, fail, each with a leading space, and as
        // none when no panel shows; missing score or Reward prefs read as 0.
        string panels = (level.pausePanel.activeSelf ? " pause" : "") + (level.completePanel.activeSelf ? " complete" : "")
            + (level.failPanel.activeSelf ? " fail" : "");
        return string.Format(CultureInfo.InvariantCulture,
            "[timer {0} | counters {1} {2} | panels:{3} | score {4} | Reward {5} | timeScale {6} | audio {7}]",
            level.timerText.text, level.counter1.text, level.counter2.text, panels == "" ? " none" : panels,
            PlayerPrefs.GetInt("score"), PlayerPrefs.GetInt("Reward"), Time.timeScale, AudioListener.pause ? "paused" : "on");
    }
}
