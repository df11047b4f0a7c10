using UnityEngine;
using EVP;

/// <summary>
/// Holds the level data set in the scene and the player's progress saved in PlayerPrefs: the level
/// being played (0-19), the furthest level reached, best times and the steering mode.
/// </summary>
public class GameAssets : MonoBehaviour
{
    public GameObject player;
    public float[] levelTime;
    public string[] levelMode;
    [HideInInspector]
    public int Currentlevel;
    [HideInInspector]
    public int LevelNumber;

    Vector3 startPosition;

    // Runs after LevelUI's Start, so the level shows its title and saved control set from the start.
    void Start()
    {
        Currentlevel = PlayerPrefs.GetInt("CurrentLevel");
        LevelNumber = PlayerPrefs.GetInt("LevelUnlocked");
        startPosition = player.transform.position;
        LevelUI levelUI = GetComponent<LevelUI>();
        levelUI.updateLevelNumberTittle();
        levelUI.setDefaultController();
    }

    public int getCurrentLevel()
    {
        return Currentlevel;
    }

    public float getLevelTime()
    {
        return levelTime[Currentlevel];
    }

    public string getLevelModeText()
    {
        return levelMode[Currentlevel];
    }

    public int getLevelBestTime()
    {
        return PlayerPrefs.GetInt("BestTime" + Currentlevel);
    }

    /// <summary>
    /// Saves the time when the level has none yet or the new one is lower.
    /// </summary>
    public void SetLevelBestTime(int time)
    {
        if (time < PlayerPrefs.GetInt("BestTime" + Currentlevel, int.MaxValue))
        {
            PlayerPrefs.SetInt("BestTime" + Currentlevel, time);
        }
    }

    public void SetDefaultController(int controller)
    {
        PlayerPrefs.SetInt("Controller", controller);
    }

    public int getCurrentController()
    {
        return PlayerPrefs.GetInt("Controller");
    }

    public GameObject getPlayer()
    {
        return player;
    }

    /// <summary>
    /// Puts the car at the checkpoint, or where it started the level, and lets it drive again.
    /// </summary>
    public void ChangePlayerPostion(bool checkPointClear, Transform checkPointPostion)
    {
        player.transform.position = checkPointClear ? checkPointPostion.position : startPosition;
        player.GetComponent<RigidbodyPause>().pause = false;
        player.GetComponent<Rigidbody>().isKinematic = false;
    }
}
