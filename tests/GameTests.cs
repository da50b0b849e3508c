/*
 * Each test starts a fresh run of the program in a fresh data folder and then plays it through
 * Program.Run, the same path the console takes. The constructor sends preferences and screenshots
 * to a new temporary folder, sets the platform back to the desktop default and captures the
 * console so printed sounds, intents and exceptions can be searched. NewProgram then clears the
 * engine and the game's static state and boots to scene_start. HoldTo and Cross work out hold
 * lengths from the platforms' geometry. Assertions read scene objects, static game state such as
 * STATE_GAME, arr_bars and arr_stick, and the captured output.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// Plays the game as the start joins it: its scenes, the engine's frames, the player's taps, keys
/// and clicks. The engine's state is static, so the tests of this one class run one at a time;
/// preferences and screenshots go to a temporary folder.
/// </summary>
public class GameTests : IDisposable {

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty folder.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter console = new StringWriter();

    public GameTests() {
        // Application reads both variables on every access: GAME_DATA places prefs.txt and the
        // screenshot here, and a null GAME_PLATFORM fails the enum parse, which gives LinuxPlayer
        // until a test sets another platform.
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        Console.SetOut(console);
        NewProgram();
    }

    public void Dispose() {
        Directory.Delete(data, true);
    }

    // A new start of the program: the engine and the game's static state begin again.
    static void NewProgram() {
        Engine.Reset();
        // Static fields outlive Engine.Reset, so GameScore's private gameScore is cleared by
        // reflection.
        typeof(GameScore).GetField("gameScore", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // UIStartManager's static music flag is cleared for the same reason.
        UIStartManager.IsHaveMusicBk = false;
        Program.Boot();
    }

    static void Play(string command) {
        // Asserting on the result makes an unknown command fail the test instead of printing the
        // usage text.
        Assert.True(Program.Run(command));
    }

    static float Width(GameObject go) {
        // The sprite width Scenes gave the object, such as 1.5 for bar_right and 0.1 for the
        // stick.
        return go.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
    }

    // Holds until the stick's tip reaches x: the touch-down frame sets its scale to 1, then each
    // frame held and the release frame add 0.4.
    static void HoldTo(float tip) {
        GameController game = Engine.Find<GameController>();
        // The stick's base is taken 0.195 in from bar_right's right edge; with bar_right at -3.09
        // and 1.5 wide that is -2.535.
        float stickBase = game.bar_right.transform.localPosition.x + Width(game.bar_right) / 2 - 0.195f;
        // The tip is base + 0.1 * (1 + 0.4 * growths); for bar_randFirst at 1.2, ((1.2 + 2.535) /
        // 0.1 - 1) / 0.4 = 90.875, which rounds to 91.
        int growths = (int)Math.Round(((tip - stickBase) / Width(game.p_stick) - 1) / 0.4f);
        // A hold of S gives round(S*60) held frames plus the release frame, so S = (growths - 1) /
        // 60; 91 growths give hold 1.5. Invariant culture matches the parse in Run.
        Play("hold " + ((growths - 1) / 60f).ToString(CultureInfo.InvariantCulture));
    }

    // Drops the stick on the middle of the next platform, moved to x first when given.
    static void Cross(float? x = null) {
        // The bar with the largest x counts as the next platform; at the start that is
        // bar_randFirst, since the prefabs bar0 to bar8 are not in the scene.
        GameObject next = GameObject.FindGameObjectsWithTag("bar").OrderBy(b => b.transform.localPosition.x).Last();
        if (x != null) {
            next.transform.localPosition = new Vector3(x.Value, -6.5f, 0);
        }
        HoldTo(next.transform.localPosition.x);
        // wait 4 runs 241 frames, which gives the walk and the scroll time to finish.
        Play("wait 4");
    }

    [Fact]
    public void StartLoadsTheMainSceneAndKeepsOneMusicObject() {
        Play("start");
        Assert.Equal("scene_main", Engine.scene);
        Assert.Equal("0", Engine.Find<GameController>().txt_score.text);
        Play("home");
        Play("start");
        // Objects kept over a load stay in Engine.objects, so a music clone made on each visit
        // would be counted twice here.
        Assert.Single(Engine.objects, o => o.name == "MusicBk(Clone)");
        // Guard prints every caught exception with the word exception, so its absence means no
        // script call threw.
        Assert.DoesNotContain("exception", console.ToString());
    }

    [Fact]
    public void AHoldThatReachesTheNextPlatformScoresAndScrollsBack() {
        Play("start");
        GameController game = Engine.Find<GameController>();
        GameObject next = game.bar_randFirst;
        Cross();
        Assert.Equal("1", game.txt_score.text);
        // The best score is written to prefs.txt in this test's folder.
        Assert.Equal(1, PlayerPrefs.GetInt("score", 0));
        GameObject spawned = (GameObject)BarController.arr_bars[^1];
        // The spawned bar is an Instantiate copy of a prefab, hence the suffix, and the next line
        // shows it joined the scene.
        Assert.EndsWith("(Clone)", spawned.name);
        Assert.Contains(spawned, Engine.objects);
        Assert.True(spawned.transform.localPosition.x > next.transform.localPosition.x);
        // After the scroll, the hero stands back at x -3, within 0.05.
        Assert.InRange(game.tran_hero.localPosition.x, -3.05f, -2.95f);
        // 0 is the state from which a press moves the game to 1, as the restart test shows.
        Assert.Equal(0, GameController.STATE_GAME);
    }

    [Fact]
    public void AHoldTooShortDropsTheHeroAndShowsTheGameOverPanel() {
        PlayerPrefs.SetInt("score", 7);
        Play("start");
        NinJaController hero = Engine.Find<NinJaController>();
        Transform camera = hero.cameraShake.transform;
        // hold 0.1 gives 7 growths, a stick 0.1 * (1 + 2.8) = 0.38 long, which ends far short of
        // bar_randFirst's left edge at 0.45.
        Play("hold 0.1");
        bool shaken = false;
        for (int i = 0; i < 240; i++) {
            Engine.Step();
            // The camera starts at x 0 and y 0, so any offset means it was shaken; the
            // or-assignment keeps the first sighting.
            shaken |= camera.localPosition.x != 0 || camera.localPosition.y != 0;
        }
        Assert.True(hero.transform.localPosition.y <= -4.5f);
        Assert.True(shaken);
        Assert.True(hero.gameOver.activeSelf);
        Assert.Equal("Score : 0", hero.txt_current.text);
        // The best score comes from the preference set before start, and the round's own score of
        // 0 does not replace it.
        Assert.Equal("Best : 7", hero.txt_best.text);
    }

    [Theory]
    [InlineData("restart", "scene_main")]
    [InlineData("home", "scene_start")]
    public void RestartAndHomeResetTheRoundAndLoadTheirScene(string button, string scene) {
        Play("start");
        Cross();
        // A touch-down frame with no release leaves the stick growing, state 1, when the button is
        // clicked.
        Engine.Press();
        Engine.Step();
        Assert.Equal(1, GameController.STATE_GAME);
        Play(button);
        Assert.Equal(scene, Engine.scene);
        Assert.Equal(0, GameScore.instance().score);
        Assert.Equal(0, GameController.STATE_GAME);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void EscapeReleasedTwiceWithinHalfASecondQuits(int secondsBetween, bool quits) {
        Play("wait 1");
        // Each esc releases the key for one frame; with wait 0 the two releases are 2 frames (1/30
        // s) apart, and with wait 1 they are 62 frames apart.
        Play("esc");
        Play("wait " + secondsBetween);
        Play("esc");
        Assert.Equal(quits, Engine.quit);
    }

    [Fact]
    public void OnAndroidTheButtonsStartTheirIntentsAndShareSendsTheScreenshot() {
        // The platform is read on every access, so setting it here changes what the buttons do
        // from now on.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
        string view = "startActivity: android.content.Intent.setAction(android.content.Intent.ACTION_VIEW).setData(android.net.Uri.parse(https://play.google.com/store/apps/";
        Play("rate");
        Play("other");
        Play("more");
        Play("share");
        Play("share");
        Play("wait 2");
        string output = console.ToString(), screenshot = Path.Combine(data, "screenshot.png");
        Assert.Contains(view + "details?id=com.example.stickhero))", output);
        Assert.Contains(view + "details?id=com.example.doublerunner))", output);
        Assert.Contains(view + "dev?id=YOUR_DEVELOPER_ID))", output);
        Assert.True(File.Exists(screenshot));
        Assert.Contains("startActivity: android.content.Intent.createChooser(android.content.Intent.setAction(android.content.Intent.ACTION_SEND)"
            + ".putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse(file://" + screenshot + "))"
            + ".putExtra(android.content.Intent.EXTRA_TEXT, Jump Up).setType(image/png), Jump Up)", output);
        // Two shares in a row, then two seconds, yield a single send intent.
        Assert.Single(output.Split('\n'), l => l.Contains("ACTION_SEND"));
        // The device rejects the file:// URI; a share after that one still runs.
        Play("share");
        Assert.Equal(2, console.ToString().Split('\n').Count(l => l.Contains("ACTION_SEND")));
    }

    [Fact]
    public void OnIPhoneRateAndOtherOpenTheAppStorePage() {
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
        Play("rate");
        Play("other");
        // Rate and other each print one itms-apps line, so the count is 2.
        Assert.Equal(2, console.ToString().Split('\n').Count(l => l.StartsWith("open URL: itms-apps://itunes.apple.com/app/id")));
    }

    [Fact]
    public void ScrollingWrapsWallsAndRemovesWhatPassesTheLeftEdge() {
        Play("start");
        GameController game = Engine.Find<GameController>();
        GameObject wall = GameObject.FindGameObjectsWithTag("wall")[0], firstBar = game.bar_right;
        // Placed near the left bound so that the scroll of one crossing wraps it to the right end,
        // past 15.
        wall.transform.localPosition = new Vector3(-10, 0, 0);
        // At 3.6 the tip is inside the platform and under 4.5; from base -2.535 that takes 151
        // growths, a 2.5 s hold.
        Cross(3.6f);
        Assert.True(wall.transform.localPosition.x > 15);
        GameObject firstStick = (GameObject)GameController.arr_stick[0];
        Cross(3.6f);
        // By the second crossing the first bar and stick have scrolled past the left edge, so they
        // are gone from both lists; Destroy takes them out of Engine.objects at the end of that
        // frame.
        Assert.False(BarController.arr_bars.Contains(firstBar) || GameController.arr_stick.Contains(firstStick));
        Assert.DoesNotContain(firstBar, Engine.objects);
        Assert.DoesNotContain(firstStick, Engine.objects);
    }

    [Fact]
    public void TheHeroShowsWalkFramesOnlyWhileWalking() {
        Play("start");
        SpriteRenderer hero = Engine.Find<NinJaController>().GetComponent<SpriteRenderer>();
        HoldTo(Engine.Find<GameController>().bar_randFirst.transform.localPosition.x);
        // Until the state reaches 3, only stand frames show; the loop stops at 300 frames if it
        // never does.
        for (int i = 0; i < 300 && GameController.STATE_GAME != 3; i++) {
            Assert.StartsWith("stand", hero.sprite.name);
            Engine.Step();
        }
        Engine.Step();
        Assert.StartsWith("walk", hero.sprite.name);
        Play("wait 4");
        Assert.StartsWith("stand", hero.sprite.name);
    }

    [Fact]
    public void TheBestScoreOutlivesTheProgramAndRisesOnlyWhenBeaten() {
        Play("start");
        Cross();
        Cross();
        // NewProgram resets the engine and the statics but keeps GAME_DATA, so the best score of 2
        // is read back from prefs.txt.
        NewProgram();
        Play("start");
        Assert.Equal(2, GameScore.instance().maxScore);
        Cross();
        // A round of 1 is below the best of 2, so the stored value stays 2.
        Assert.Equal(2, PlayerPrefs.GetInt("score", 0));
    }

    [Theory]
    [InlineData(0f, 0.9f)]
    [InlineData(3.9f, 4.6f)]
    public void AStickTipPastThePlatformOrPast4Point5Misses(float platformX, float tip) {
        // Platforms are 1.5 wide: at 0 the platform spans -0.75 to 0.75, so tip 0.9 overshoots; at
        // 3.9 it spans 3.15 to 4.65, so tip 4.6 lands on it but is past 4.5.
        Play("start");
        GameController game = Engine.Find<GameController>();
        game.bar_randFirst.transform.localPosition = new Vector3(platformX, -6.5f, 0);
        HoldTo(tip);
        Play("wait 4");
        // Both misses end in state 5 with no point scored.
        Assert.Equal(5, GameController.STATE_GAME);
        Assert.Equal("0", game.txt_score.text);
    }

    [Theory]
    [InlineData(-3.09f)]
    [InlineData(4f)]
    public void ANewPlatformLiesBetweenItsLowerAndUpperBounds(float currentX) {
        Play("start");
        Transform current = Engine.Find<GameController>().bar_right.transform;
        current.localPosition = new Vector3(currentX, -6.5f, 0);
        float edge = currentX + Width(current.gameObject) / 2;
        // addBar draws at random, so 50 draws test the bounds; each draw appends its bar to
        // arr_bars.
        for (int i = 0; i < 50; i++) {
            Engine.Find<BarController>().addBar(current);
            GameObject bar = (GameObject)BarController.arr_bars[^1];
            // Bars are 0.5 to 2.1 wide. With currentX -3.09 (edge -2.34) and a 1.5 bar, lower is
            // 5.35 and upper is 3.66; with currentX 4 (edge 4.75), lower is 6.3 and upper is
            // 10.75.
            float lower = Math.Max(4.6f + Width(bar) / 2, 0.8f + Width(bar) / 2 + edge), upper = edge + 6;
            // Min and Max order the two bounds, since lower can exceed upper, and 1e-4 allows for
            // float rounding.
            Assert.InRange(bar.transform.localPosition.x, Math.Min(lower, upper) - 1e-4f, Math.Max(lower, upper) + 1e-4f);
        }
    }
}
