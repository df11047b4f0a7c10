/*
 * Drives the in-level panels and scene changes. _ui[0] is the main panel, driven by animator
 * triggers, and its nested Text child shows the round title; _ui[1] and _ui[2] fade whenever that
 * panel opens or closes. The outcome methods called by GamePlay set the title and freeze the
 * player through RigidbodyPause or Rigidbody, and _LevelComplete also writes unlock and coin
 * values to PlayerPrefs. The navigation methods fade _ui[0] and load a scene through
 * bl_SceneLoader after half a second. Keys read in LateUpdate open the pause panel or cycle
 * through three steering setups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ControlFreak2;
using ControlFreak2.Demos;
using EVP;
public class LevelUI : MonoBehaviour
{
    /// <summary>
    /// timer reads this to decide whether timeLeft counts up or down.
    /// </summary>
    public enum TimeType
    {
        timeIncrease, timeDecrease
    }

    /// <summary>
    /// Indexes 0 to 2 are used throughout, so the array needs at least three entries.
    /// </summary>
    public GameObject[] _ui;
    [SerializeField]
    Text LevelNumberField, LevelBestTime, LevelDifficltyMode;

    public KeyCode pause = KeyCode.P;
    public KeyCode _setting = KeyCode.U;

    string LoadingSceneName;
    /// <summary>
    /// Index, 0 to 2, of the active steering setup, kept equal to the active _gameControll entry
    /// and to the vehicle's steeringMode.
    /// </summary>
    int currentControl;

    public TimeType timeType = TimeType.timeDecrease;


    /// <summary>
    /// Filled on first use by _changeCarControl or setDefaultController.
    /// </summary>
    GameObject playerVehicle;
    GameAssets _gameAssets;


    bl_SceneLoader loader;

    /// <summary>
    /// While true, timer stops counting down or up.
    /// </summary>
    [HideInInspector]
    public bool _pause;
   /// <summary>
   /// One object per steering mode; the control methods leave only the selected one active.
   /// </summary>
   public GameObject[] _gameControll;

    /// <summary>
    /// Passed with checkPointClear to GameAssets.ChangePlayerPostion when Continue runs.
    /// </summary>
    public Transform checkPointPostion;

    public bool checkPointClear;

    // Use this for initialization
    void Start()
    {
        // GameAssets must sit on the same GameObject, since nearly every method goes through
        // _gameAssets.
        _gameAssets = GetComponent<GameAssets>();

        // Must be found before any navigation method runs, because LoadScene calls it.
        loader = FindObjectOfType(typeof(bl_SceneLoader)) as bl_SceneLoader;


    }

    public void updateLevelNumberTittle()
    {
        // getCurrentLevel is zero-based, so level index 0 is shown as "LEVEL : 1".
        LevelNumberField.text = "LEVEL : " + (_gameAssets.getCurrentLevel() + 1).ToString();
        LevelBestTime.text = "BEST TIME : " + _gameAssets.getLevelBestTime().ToString();
        LevelDifficltyMode.text = "MODE : " + _gameAssets.getLevelModeText();
    }

    void LateUpdate()
    {

        // Only opens the pause panel; closing it goes through _resume.
        if (CF2Input.GetKeyDown(pause))
        {

            _PausePanel();

        }
        if (CF2Input.GetKeyDown(_setting))
        {

            _changeCarControl();

        }

    }

    public void _menu()
    {

        _ui[0].GetComponent<Animator>().SetTrigger("Fade");
        LoadingSceneName = "MainMenu";
        // LoadScene waits half a second so the fade can play before the scene changes.
        StartCoroutine(LoadScene());

    }

    public void _level()
    {

        _ui[0].GetComponent<Animator>().SetTrigger("Fade");
        LoadingSceneName = "MainMenu";
        StartCoroutine(LoadScene());

    }

    public void _resume()
    {

        _pause = false;
        // Firing the Pause trigger again closes the panel, and the player is released below.
        _ui[0].GetComponent<Animator>().SetTrigger("Pause");
        _ui[1].GetComponent<Animator>().SetTrigger("Fade");
        _ui[2].GetComponent<Animator>().SetTrigger("Fade");
        _gameAssets.getPlayer().GetComponent<RigidbodyPause>().pause = false;

    }

    public void _retry()
    {

        _ui[0].GetComponent<Animator>().SetTrigger("Fade");
        Scene CurrentScene = SceneManager.GetActiveScene();
        // Reloads the active scene by its own name.
        LoadingSceneName = CurrentScene.name;
        StartCoroutine(LoadScene());

    }

    public void _next()
    {
        // Saves the next level index to CurrentLevel, then reloads the active scene rather than
        // loading another one.
        PlayerPrefs.SetInt("CurrentLevel", _gameAssets.getCurrentLevel() + 1);
        _ui[0].GetComponent<Animator>().SetTrigger("Fade");
        Scene CurrentScene = SceneManager.GetActiveScene();
        LoadingSceneName = CurrentScene.name;
        StartCoroutine(LoadScene());

    }

    /// <summary>
    /// Called by GamePlay.ContinueAfterAd; closes the end panel and moves the player through
    /// GameAssets using the checkpoint fields.
    /// </summary>
    public void Continue()
    {
        Debug.Log("Show Ad");
        _ui[0].GetComponent<Animator>().SetTrigger("TheEnd");
        _ui[1].GetComponent<Animator>().SetTrigger("Fade");
        _ui[2].GetComponent<Animator>().SetTrigger("Fade");
        changePlayerPostion();
    }

    public void _Close()
    {
        _ui[0].GetComponent<Animator>().SetBool("Game_Over", true);
        // The title Text is found at child 0, then child 1, of _ui[0]; the hierarchy must keep
        // that layout for every title set in this class.
        _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "GAME OVER";
        _gameAssets.getPlayer().GetComponent<RigidbodyPause>().pause = true;

    }
    public void _CrashScreen()
    {
        Debug.Log("Show crash Screen");
        _ui[0].GetComponent<Animator>().SetTrigger("TheEnd");
        _ui[1].GetComponent<Animator>().SetTrigger("Fade");
        _ui[2].GetComponent<Animator>().SetTrigger("Fade");
        _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "YOU CRASHED";
        // A crash freezes the body by making it kinematic rather than through RigidbodyPause.
        _gameAssets.getPlayer().GetComponent<Rigidbody>().isKinematic = true;
    }
    public void _GameOver()
    {

        _ui[0].GetComponent<Animator>().SetTrigger("GameOver");
        _ui[1].GetComponent<Animator>().SetTrigger("Fade");
        _ui[2].GetComponent<Animator>().SetTrigger("Fade");
        _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "GAME OVER";
        _gameAssets.getPlayer().GetComponent<RigidbodyPause>().pause = true;

    }

    public void _LevelComplete()
    {
      
        Debug.Log(_gameAssets.LevelNumber + "  " + _gameAssets.Currentlevel);
        // Levels below 19 take the normal success branch; 19 and above take the game-completed
        // branch.
        if (_gameAssets.Currentlevel < 19)
           
        {
            // When LevelNumber equals Currentlevel, the next index is saved as LevelUnlocked and
            // 500 coins are added (1200 becomes 1700); otherwise only 100 are added.
            if(_gameAssets.LevelNumber == _gameAssets.Currentlevel)
            {
                PlayerPrefs.SetInt("LevelUnlocked", _gameAssets.getCurrentLevel() + 1);
                PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 500);
            }
            else
            {
                PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 100);
            }
            
            _ui[0].GetComponent<Animator>().SetTrigger("Success");
            _ui[1].GetComponent<Animator>().SetTrigger("Fade");
            _ui[2].GetComponent<Animator>().SetTrigger("Fade");
            _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "SUCCESS";
            // Shows the elapsed timer._timer truncated to whole seconds, so 47.8 shows "47"; the
            // same value goes to SetLevelBestTime.
            _ui[0].transform.GetChild(0).transform.GetChild(2).transform.GetChild(3).GetComponent<Text>().text = ((int)timer._timer).ToString();
            _gameAssets.getPlayer().GetComponent<RigidbodyPause>().pause = true;
            _gameAssets.SetLevelBestTime((int)timer._timer);



        }
        else
        {
            // The last level reuses the GameOver trigger with a "GAME COMPLETED" title and a
            // 5000-coin reward.
            _ui[0].GetComponent<Animator>().SetTrigger("GameOver");
            _ui[1].GetComponent<Animator>().SetTrigger("Fade");
            _ui[2].GetComponent<Animator>().SetTrigger("Fade");
            _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "GAME COMPLETED";
            _gameAssets.SetLevelBestTime((int)timer._timer);
            _gameAssets.getPlayer().GetComponent<RigidbodyPause>().pause = true;
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 5000);

        }
      
    }

    public void _TimeOver()
    {
        _ui[0].GetComponent<Animator>().SetTrigger("GameOver");
        _ui[1].GetComponent<Animator>().SetTrigger("Fade");
        _ui[2].GetComponent<Animator>().SetTrigger("Fade");
        _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "TIME OVER";
        _gameAssets.getPlayer().GetComponent<RigidbodyPause>().pause = true;
    }

    public void _PausePanel()
    {
        // Only opens the panel when not paused, so repeated key presses do not re-fire the Pause
        // trigger; the car and the clock stay frozen until _resume clears the flag.
        if (!_pause)
        {
            _pause = true;
            _ui[0].GetComponent<Animator>().SetTrigger("Pause");
            _ui[1].GetComponent<Animator>().SetTrigger("Fade");
            _ui[2].GetComponent<Animator>().SetTrigger("Fade");
            _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = "PAUSE";
            _gameAssets.getPlayer().GetComponent<RigidbodyPause>().pause = true;
        }

    }

    /// <summary>
    /// Waits half a second, then hands the scene name set by the caller to bl_SceneLoader.
    /// </summary>
    IEnumerator LoadScene()
    {

        yield return new WaitForSeconds(0.5f);
        loader.LoadLevel(LoadingSceneName);

    }

    public void _changeCarControl()
    {
        if (playerVehicle == null)
        {
            playerVehicle = this.GetComponent<GameAssets>().getPlayer();
        }
        // Cycles 0, 1, 2, then back to 0.
        currentControl++;
        if (currentControl == 3)
        {
            currentControl = 0;
        }
        // Saves the new choice through GameAssets so setDefaultController can restore it.
        _gameAssets.SetDefaultController(currentControl);
        for (int i = 0; i < 3; i++)
        {
            if (i == currentControl)

            {
                playerVehicle.GetComponent<EVP.VehicleStandardInput>().steeringMode = i;
                _gameControll[i].SetActive(true);
            }
            else
            {
                _gameControll[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Restores the saved choice; if getCurrentController returns a value outside 0 to 2, all three
    /// setups are disabled and currentControl keeps its old value.
    /// </summary>
    public void setDefaultController()
    {
        if (playerVehicle == null)
        {
            playerVehicle = this.GetComponent<GameAssets>().getPlayer();
        }
        for (int i = 0; i < 3; i++)
        {
            if (i == _gameAssets.getCurrentController())
            {
                currentControl = i;
                playerVehicle.GetComponent<EVP.VehicleStandardInput>().steeringMode = i;
                _gameControll[i].SetActive(true);
            }
            else
            {
                _gameControll[i].SetActive(false);
            }
        }
    }

    public void changePlayerPostion()
    {
        _gameAssets.ChangePlayerPostion(checkPointClear, checkPointPostion);
    }


}
