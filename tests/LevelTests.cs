/*
 * Tests drive the level through the calls Main uses: Engine.Play, Engine.Press and SendMessage to
 * GameManager. They then check the Text values, PlayerPrefs and car state that result. Console
 * output is captured, so counts of printed lines show how often an ad, an animation trigger or a
 * save happened. PlayerPrefs is static and Load resets only the current level, unlocked level,
 * controller and coin keys, so a test that depends on a best time writes it before loading. The
 * helpers look objects up by name on every call, so after a reload they reach the new scene's
 * objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;
using Xunit;

/// <summary>
/// Each test lays out a fresh level with the start's own scene and drives it as Main does.
/// Engine state is static, so the tests stay in this one class and run one at a time.
/// </summary>
public class LevelTests
{
    StringWriter printed = new StringWriter();

    /// <summary>
    /// The console is redirected first so the prefs writes are captured too. The extra Frame runs
    /// the Start methods of the behaviours the load just built, which is when GameAssets reads
    /// these prefs.
    /// </summary>
    void Load(int level = 0, int unlocked = 0, int controller = 0)
    {
        Console.SetOut(printed);
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("LevelUnlocked", unlocked);
        PlayerPrefs.SetInt("Controller", controller);
        PlayerPrefs.SetInt("Coin", 0);
        LevelScene.Load();
        Engine.Frame();
    }

    /// <summary>
    /// Splits the output on the text plus a newline and counts the cuts, so it matches any line
    /// ending with the text: output holding such a line twice splits into three pieces and gives 2.
    /// </summary>
    int Count(string line) { return printed.ToString().Split(line + Environment.NewLine).Length - 1; }
    static void Send(string message) { GameObject.Find("GameManager").SendMessage(message); }
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static GamePlay Play { get { return GameObject.Find("GameManager").GetComponent<GamePlay>(); } }
    static GameObject Car { get { return GameObject.Find("Car"); } }
    static bool Paused { get { return Car.GetComponent<RigidbodyPause>().pause; } }
    static bool[] ControlsShown { get { return new[] { 0, 1, 2 }.Select(i => GameObject.Find("Controls" + i).activeSelf).ToArray(); } }

    [Fact]
    public void ClockStartsAfterTwoSecondsAndTimesOut()
    {
        Load();
        Engine.Play(1.9f);
        // The clock writes nothing in its first two seconds; level 0 has 60 seconds in the layout
        // table.
        Assert.Null(Text("Timer"));
        Engine.Play(0.2f);
        Assert.Equal("TIME : 59", Text("Timer"));
        Engine.Play(60);
        Assert.Equal("TIME : 0", Text("Timer"));
        Assert.Equal("TIME OVER", Text("EndTitle"));
        Assert.False(Play.GameStart);
    }

    [Fact]
    public void ClockCountingUpNeverTimesOut()
    {
        Load();
        GameObject.Find("GameManager").GetComponent<LevelUI>().timeType = LevelUI.TimeType.timeIncrease;
        Engine.Play(100);
        Assert.Equal("TIME : 158", Text("Timer"));
        Assert.True(Play.GameStart);
    }

    [Fact]
    public void StartShowsLevelTitleAndSavedControls()
    {
        // Written before Load, which leaves best times alone; level 8 shows as 9 and falls in the
        // MEDIUM band of levels 7 to 13.
        PlayerPrefs.SetInt("BestTime8", 42);
        Load(level: 8, controller: 2);
        Assert.Equal("LEVEL : 9", Text("LevelNumberField"));
        Assert.Equal("BEST TIME : 42", Text("LevelBestTime"));
        Assert.Equal("MODE : MEDIUM", Text("LevelDifficltyMode"));
        Assert.Equal(new[] { false, false, true }, ControlsShown);
        Assert.Equal(2, Car.GetComponent<VehicleStandardInput>().steeringMode);
    }

    [Fact]
    public void EndingsShowTheirScreenPauseTheCarAndRunOnce()
    {
        Load();
        Send("LevelFailed");
        // After the first ending the later sends change nothing, which the single ad and fade
        // counts confirm.
        foreach (string ending in new[] { "LevelFailed", "TimeOver", "ShowTheEnd", "LevelComplete" }) Send(ending);
        Assert.Equal("GAME OVER", Text("EndTitle"));
        Assert.True(Paused);
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Play.GameStart);
        Assert.Equal(1, Count("interstitial shown"));
        Assert.Equal(1, Count("UI1 animator: Fade"));

        Load();
        Send("TimeOver");
        Assert.Equal("TIME OVER", Text("EndTitle"));
        Assert.True(Paused);

        Load();
        Send("ShowTheEnd");
        Assert.Equal("YOU CRASHED", Text("EndTitle"));
        // Only the crash ending leaves the car's rigidbody kinematic.
        Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Play.GameStart);
    }

    [Fact]
    public void CompletingTheFurthestLevelUnlocksTheNextAndSavesTheTime()
    {
        PlayerPrefs.SetInt("BestTime2", 1000);
        Load(level: 2, unlocked: 2);
        // Five seconds of play with the clock starting at two gives the time 3, which replaces the
        // seeded 1000 as lower; completing level 2 with 2 unlocked raises the unlocked level to 3.
        Engine.Play(5);
        Send("LevelComplete");
        Assert.Equal("SUCCESS", Text("EndTitle"));
        Assert.Equal("3", Text("EndTime"));
        Assert.Equal(3, PlayerPrefs.GetInt("BestTime2"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(500, PlayerPrefs.GetInt("Coin"));
        Assert.True(Paused);
    }

    [Fact]
    public void ReplayPaysLessKeepsALowerBestTimeAndTheLastLevelCompletesTheGame()
    {
        // The best time of 2 stays because 3 is not lower, and replaying level 1 below the
        // unlocked 5 leaves the unlock unchanged.
        PlayerPrefs.SetInt("BestTime1", 2);
        Load(level: 1, unlocked: 5);
        Engine.Play(5);
        Send("LevelComplete");
        Assert.Equal(2, PlayerPrefs.GetInt("BestTime1"));
        Assert.Equal(5, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coin"));

        // Level 19 is the last of the 20 table entries, so the unlocked level stays at 19.
        Load(level: 19, unlocked: 19);
        Send("LevelComplete");
        Assert.Equal("GAME COMPLETED", Text("EndTitle"));
        Assert.Equal(19, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(5000, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void ContinueAfterAdPutsTheCarBackAndReArmsTheEndings()
    {
        Load();
        // Moved away so the return to the start position (0, 0, 10) that GameAssets.Start recorded
        // can be seen; with a cleared checkpoint the car goes to (0, 0, 500) instead.
        Car.transform.position = new Vector3(3, 0, 80);
        Send("ShowTheEnd");
        Send("ContinueAfterAd");
        Assert.Equal(new Vector3(0, 0, 10), Car.transform.position);
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Play.GameStart);
        Assert.Equal(2, Count("interstitial loaded"));

        Send("LevelFailed");
        Assert.Equal("GAME OVER", Text("EndTitle"));
        GameObject.Find("GameManager").GetComponent<LevelUI>().checkPointClear = true;
        Send("ContinueAfterAd");
        Assert.Equal(new Vector3(0, 0, 500), Car.transform.position);
        Assert.False(Paused);
    }

    [Fact]
    public void CloseShowsGameOver()
    {
        Load();
        Send("_Close");
        Assert.Equal("GAME OVER", Text("EndTitle"));
        Assert.Equal(1, Count("UI0 animator: Game_Over = True"));
        Assert.True(Paused);
    }

    [Fact]
    public void PauseOpensOnceUntilResumed()
    {
        Load();
        // After 2.5 seconds the clock is running; while paused, 70 more seconds leave it at 59,
        // and one second after _resume takes it to 58.
        Engine.Play(2.5f);
        Engine.Press(KeyCode.P);
        Engine.Press(KeyCode.P);
        Assert.Equal("PAUSE", Text("EndTitle"));
        Assert.Equal(1, Count("UI0 animator: Pause"));
        Assert.True(Paused);
        Engine.Play(70);
        Assert.Equal("TIME : 59", Text("Timer"));
        Assert.True(Play.GameStart);
        Send("_resume");
        Assert.False(Paused);
        Engine.Play(1);
        Assert.Equal("TIME : 58", Text("Timer"));
        Engine.Press(KeyCode.P);
        Assert.Equal(3, Count("UI0 animator: Pause"));
    }

    [Fact]
    public void ControlKeyCyclesAndSavesTheSteeringMode()
    {
        Load(controller: 1);
        // The mode steps from 1 to 2, then wraps to 0, saving each value and showing only the
        // matching control set.
        Engine.Press(KeyCode.U);
        Assert.Equal(2, PlayerPrefs.GetInt("Controller"));
        Assert.Equal(new[] { false, false, true }, ControlsShown);
        Engine.Press(KeyCode.U);
        Assert.Equal(0, PlayerPrefs.GetInt("Controller"));
        Assert.Equal(new[] { true, false, false }, ControlsShown);
        Assert.Equal(0, Car.GetComponent<VehicleStandardInput>().steeringMode);
    }

    [Fact]
    public void SavedControlOutOfRangeShowsNoSet()
    {
        Load(controller: 5);
        Assert.Equal(new[] { false, false, false }, ControlsShown);
        Engine.Press(KeyCode.U);
        Assert.Equal(new[] { false, true, false }, ControlsShown);
    }

    [Fact]
    public void NextAndRetryReloadTheLevelAfterTheFade()
    {
        Load();
        GameObject manager = GameObject.Find("GameManager");
        Send("_next");
        // At 0.4 seconds the reload has not happened, so GameManager is the same object; by 2.7
        // seconds level 1 is loaded, and its 65 table seconds show as 64.
        Engine.Play(0.4f);
        Assert.Same(manager, GameObject.Find("GameManager"));
        Engine.Play(2.3f);
        Assert.Equal("LEVEL : 2", Text("LevelNumberField"));
        Assert.Equal("TIME : 64", Text("Timer"));

        manager = GameObject.Find("GameManager");
        Send("_retry");
        // Retry reloads sooner, within 0.6 seconds, and keeps the level.
        Engine.Play(0.6f);
        Assert.NotSame(manager, GameObject.Find("GameManager"));
        Assert.Equal("LEVEL : 2", Text("LevelNumberField"));
    }

    [Theory]
    [InlineData("_menu")]
    [InlineData("_level")]
    public void MenuButtonsLoadTheMainMenu(string button)
    {
        Load();
        Send(button);
        Engine.Play(0.6f);
        // MainMenu has no registered layout, so it loads empty and GameManager is gone.
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("GameManager"));
    }
}
