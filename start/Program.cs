/*
 * Drives the game from text lines: Main boots the start scene, prints a status line, then runs
 * each line read and prints the new status, or the usage text when the command is not known. This
 * goes on until input ends or Engine.quit is set. Time passes only through Engine.Step, one 1/60 s
 * frame per call. Input set by Engine.Press, Release or ReleaseKey is seen only by the next Step,
 * so each of those calls is followed by a step.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Linq;

/// <summary>
/// The host's part: loads scene_start, turns each typed command into taps, keys, clicks and
/// frames, and prints one status line of what the screen shows.
/// </summary>
public static class Program {

    const string usage = "commands: start, home, restart, rate, more, other, share, hold S, wait S, esc";

    public static void Main() {
        Boot();
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            Console.WriteLine(Run(line) ? Status() : usage);
        }
    }

    /// <summary>
    /// LoadScene only records the name, and the builder runs at the end of the next frame, so the
    /// 30 frames of half a second leave scene_start built and its behaviours started.
    /// </summary>
    public static void Boot() {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("scene_start");
        Frames(0.5f);
    }

    /// <summary>
    /// Runs one command and at least one frame; false, with nothing run, when it is not known.
    /// </summary>
    public static bool Run(string command) {
        // Split drops empty words, so a blank line gives no words and ends at default, returning
        // false.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (words.Length == 2 && (words[0] == "hold" || words[0] == "wait")
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
            // hold S runs one touch-down frame, round(S*60) held frames and one release frame, so
            // hold 0.1 gives 1 + 6 + 1 = 8 frames; wait S runs the same without the touch-down
            // frame.
            bool hold = words[0] == "hold";
            if (hold) {
                Engine.Press();
                Engine.Step();
            }
            Frames(seconds);
            if (hold) {
                Engine.Release();
            }
            Engine.Step();
            return true;
        }
        // Any line that is not one word maps to the empty string, which only default matches.
        switch (words.Length == 1 ? words[0] : "") {
            case "esc":
                // The key release is reported only by the Step right after it.
                Engine.ReleaseKey(KeyCode.Escape);
                Engine.Step();
                return true;
            case "start": return Click<UIStartManager>(m => m.OnStartButtonClick());
            case "home": return Click<UIMainManager>(m => m.OnHomeButtonClick());
            case "restart": return Click<UIMainManager>(m => m.OnRestartButtonClick());
            case "rate": return Click<ShareRateCS>(s => s.OnRateButtonClick());
            case "more": return Click<ShareRateCS>(s => s.OnMoreButtonClick());
            case "other": return Click<ShareRateCS>(s => s.OnOtherButtonClick());
            case "share": return Click<ShareRateCS>(s => s.OnShareButtonClick());
            default: return false;
        }
    }

    /// <summary>
    /// Clicks the button of the scene shown, then lets half a second pass.
    /// </summary>
    static bool Click<T>(Action<T> click) where T : Component {
        T target = Engine.Find<T>();
        // A screen without that component still counts as a known command: the message is printed
        // and the frames still run.
        if (target == null) {
            Console.WriteLine("that button is not on this screen");
        } else {
            Engine.Guard(typeof(T).Name, () => click(target));
        }
        Frames(0.5f);
        return true;
    }

    static void Frames(float seconds) {
        // The count is Math.Round(seconds * 60), so 0.5 gives 30 frames, while 0 or a negative
        // time gives none.
        for (int i = 0; i < Math.Round(seconds * 60) && !Engine.quit; i++) {
            Engine.Step();
        }
    }

    public static string Status() {
        // Outside scene_main, only the scene name is printed.
        if (Engine.scene != "scene_main") {
            return Engine.scene;
        }
        NinJaController hero = Engine.Find<NinJaController>();
        string status = Engine.scene + " | state " + GameController.STATE_GAME
            + " | score " + Engine.Find<GameController>().txt_score.text
            + " | hero " + Point(hero.transform.localPosition) + " " + hero.GetComponent<SpriteRenderer>().sprite.name
            + " | platforms " + Xs("bar") + " | sticks " + Xs("stick")
            + " | camera offset " + Point(Engine.Find<CameraShake>().transform.localPosition);
        if (hero.gameOver.activeSelf) {
            status += " | GAME OVER: " + hero.txt_current.text + ", " + hero.txt_best.text;
        }
        return status;
    }

    static string Xs(string tag) {
        // X positions of the active objects with the tag, in ascending order and joined by spaces.
        return string.Join(" ", GameObject.FindGameObjectsWithTag(tag).Select(o => o.transform.localPosition.x).OrderBy(x => x).Select(F));
    }

    static string Point(Vector3 v) {
        return F(v.x) + "," + F(v.y);
    }

    static string F(float f) {
        // Two decimals in invariant culture, so -3.09 stays -3.09 and 1.2 becomes 1.20.
        return f.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
