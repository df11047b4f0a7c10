/*
 * Ends a round at most once: each outcome method returns at once unless GameStart is true, has
 * LevelUI show the matching screen, clears GameStart and shows an interstitial through AD.
 * ContinueAfterAd undoes this by resuming through LevelUI, setting GameStart again and requesting
 * the next interstitial. timer reads GameStart to decide whether the clock runs.
 */
using UnityEngine;
using CnControls;

public class GamePlay : MonoBehaviour
{

    int ParkingAreaLeft;
    public bool GameStart;
    LevelUI _levelUI;
    [HideInInspector]
    public GameObject PlayerVehicle;
    [HideInInspector]
    public int CarNumber;
    [HideInInspector]
    public int currentlevel;
    int levelname;

    AD Ad;
    // Use this for initialization
    void Start()
    {
        Ad = gameObject.GetComponent(typeof(AD)) as AD;
        System.Console.WriteLine("HelloWorld");  
      GameStart = true;

        _levelUI = GetComponent<LevelUI>();
        // The first interstitial is requested here so it can be shown when a round ends.
        Ad.RequestInterstitial();

    }

    public void LevelFailed()
    {
      // If TimeOver fires after LevelComplete, GameStart is already false, so it returns here and
      // the first screen stays.
      if(!GameStart) { return; }
        _levelUI._GameOver();
       GameStart = false;
       Ad.ShowInterstitial();
    }

    public void LevelComplete()
    {
      if(!GameStart) { return; }
        _levelUI._LevelComplete();
       GameStart = false;
        Ad.ShowInterstitial();

    }
    public void TimeOver()
    {
      if(!GameStart) { return; }
        _levelUI._TimeOver();
      GameStart = false;
        Ad.ShowInterstitial();

    }

    public void ShowTheEnd()
    {
         if(!GameStart) { return; }
        _levelUI._CrashScreen();
        Ad.ShowInterstitial();
        GameStart = false;
    }
    public void ContinueAfterAd()
    {
      _levelUI.Continue();

        GameStart = true;
        Ad.RequestInterstitial();
    }
}
