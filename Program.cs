// The start: does the host's part outside Unity. LevelScene lays out the scene "Level" as the Unity
// scene does; Main loads it and plays it from typed commands.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;

public static class LevelScene
{
    /// <summary>
    /// Registers the layout and requests the load. The scene is only built at the end of the Frame
    /// call here, when Engine clears the old objects and runs Build, so the new behaviours get
    /// their Start on the next frame.
    /// </summary>
    public static void Load()
    {
        SceneManager.Register("Level", Build);
        SceneManager.LoadScene("Level");
        Engine.Frame();
    }

    /// <summary>
    /// Objects made here are later found by name (GameManager, Car, Timer and the Text fields), so
    /// renaming one breaks lookups such as Main's GameObject.Find.
    /// </summary>
    static void Build()
    {
        GameObject manager = new GameObject("GameManager");
        LevelUI levelUI = manager.AddComponent<LevelUI>();
        GameAssets gameAssets = manager.AddComponent<GameAssets>();
        manager.AddComponent<AD>();
        manager.AddComponent<GamePlay>();

        levelUI._ui = new GameObject[3];
        levelUI._gameControll = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            levelUI._ui[i] = new GameObject("UI" + i);
            levelUI._ui[i].AddComponent<Animator>();
            levelUI._gameControll[i] = new GameObject("Controls" + i);
        }
        // The end screen: child 1 is its title, child 2 holds the elapsed time at child 3.
        GameObject endScreen = new GameObject("EndScreen", levelUI._ui[0]);
        new GameObject("Background", endScreen);
        new GameObject("EndTitle", endScreen).AddComponent<Text>();
        GameObject timePanel = new GameObject("TimePanel", endScreen);
        for (int i = 0; i < 3; i++) new GameObject("TimeLabel" + i, timePanel);
        new GameObject("EndTime", timePanel).AddComponent<Text>();

        levelUI.checkPointPostion = new GameObject("CheckPoint").transform;
        levelUI.checkPointPostion.position = new Vector3(0, 0, 500);
        // Each name must match a non-public instance field of LevelUI, or GetField returns null
        // and SetValue throws. Each Text sits on its own object named after the field, so it can
        // be found by name.
        foreach (string field in new[] { "LevelNumberField", "LevelBestTime", "LevelDifficltyMode" })
        {
            typeof(LevelUI).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(levelUI, new GameObject(field).AddComponent<Text>());
        }

        GameObject car = new GameObject("Car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<RigidbodyPause>();
        car.AddComponent<VehicleStandardInput>();
        // GameAssets.Start keeps this as the position the car returns to when no checkpoint is
        // cleared.
        car.transform.position = new Vector3(0, 0, 10);
        gameAssets.player = car;
        gameAssets.levelTime = new float[20];
        gameAssets.levelMode = new string[20];
        // Level i gets 60 + 5i seconds and a mode by band: levels 0-6 EASY, 7-13 MEDIUM, 14-19
        // HARD. Level 8, for example, has 100 seconds in MEDIUM.
        for (int i = 0; i < 20; i++)
        {
            gameAssets.levelTime[i] = 60 + 5 * i;
            gameAssets.levelMode[i] = i < 7 ? "EASY" : i < 14 ? "MEDIUM" : "HARD";
        }

        new GameObject("SceneLoader").AddComponent<bl_SceneLoader>();
        GameObject clock = new GameObject("Timer");
        clock.AddComponent<Text>();
        clock.AddComponent<timer>();
    }
}

public static class Program
{
    /// <summary>
    /// Runs one command per input line until input ends. Each command advances the frame loop or
    /// sends a message, and a scene load it requests happens inside that frame loop.
    /// </summary>
    public static void Main()
    {
        LevelScene.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ');
            float seconds;
            KeyCode key;
            // Looked up for every line because a reload replaces GameManager, and a scene with no
            // registered layout leaves it null.
            GameObject manager = GameObject.Find("GameManager");
            // Anything but exactly two words falls through to the usage text. That includes double
            // spaces, which Split turns into empty words. The swap also keeps words[1] in range.
            if (words.Length != 2) words = new[] { "" };
            // Invariant culture makes a dot the decimal point whatever the locale; key names parse
            // without regard to case.
            if (words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                Engine.Play(seconds);
            else if (words[0] == "key" && Enum.TryParse(words[1], true, out key))
                Engine.Press(key);
            else if (words[0] == "send" && manager != null)
                manager.SendMessage(words[1]);
            else
                Console.WriteLine("commands: wait SECONDS | key P | key U | send METHOD (to GameManager, in the level)");
        }
    }
}
