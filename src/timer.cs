/*
 * Runs the level clock. Start resets the static counters and finds LevelUI, GamePlay and
 * GameAssets; two seconds later StartDelay loads the level time into timeLeft and sets startime.
 * While GameStart is true and the game is not paused, Update moves timeLeft in the direction
 * chosen by LevelUI.timeType, adds to the elapsed _timer that LevelUI shows on success, and calls
 * GamePlay.TimeOver once timeLeft reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class timer : MonoBehaviour
{
    string timedis;
    float sec;
    int min;
    int hou;
    LevelUI _levelUi;
    /// <summary>
    /// Static, so they are reset in Start; LevelUI reads _timer directly.
    /// </summary>
    public static float _timer;
    public static float timeLeft;
    GamePlay _gamePlay;
    public bool startime;
    GameAssets _gameAssets;

    Text Timer;
    void Start()
    {
        _timer = 0;
        timeLeft = 0;
        sec = 0;
        min = 0;
        hou = 0;
        _levelUi = FindObjectOfType(typeof(LevelUI)) as LevelUI;
        _gamePlay = FindObjectOfType(typeof(GamePlay)) as GamePlay;
        _gameAssets = FindObjectOfType(typeof(GameAssets)) as GameAssets;

        Timer = gameObject.GetComponent<Text>();
        Invoke("StartDelay", 2f);
    }

    private void Update()
    {
        if (_gamePlay.GameStart && !_levelUi._pause)
        {
            if (startime)
            {

                if (_levelUi.timeType == LevelUI.TimeType.timeIncrease)
                {
                    timeLeft += Time.deltaTime;
                }
                else
                {
                    timeLeft -= Time.deltaTime;
                }
                _timer += Time.deltaTime;

                // Once TimeOver clears GameStart, this block stops running, so the call happens
                // once per round.
                if (timeLeft <= 0)
                {

                    _gamePlay.TimeOver();

                }
            }
        }
        if (startime)
        {
            sec -= Time.deltaTime;

            if (Mathf.Floor(sec) >= 60)
            {
                sec = 0;
                min = min + 1;
            }

            if (min >= 60)
            {
                min = 0;
                hou = hou + 1;

            }


            // Floors the remaining time, so 12.7 shows "TIME : 12"; this line runs even while
            // paused.
            timedis = Mathf.Floor(timeLeft).ToString();

            Timer.text = "TIME : " + timedis;

			Timer.horizontalOverflow = HorizontalWrapMode.Overflow; 

        }
    }

    void StartDelay()
    {

        timeLeft = _gameAssets.getLevelTime();
        startime = true;
    }

}
