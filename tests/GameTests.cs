/*
 * Drives the game end to end through text commands. Each test feeds lines such as click, wait,
 * enter, slide and key to Commands.Run, then checks several things: scene objects by name, saved
 * PlayerPrefs values, Host fields and text captured from the console. The constructor resets
 * shared static state before every test. PlayLevel and Board bring a level to the point where the
 * player holds the controls, and most driving tests build on that. Wait values are chosen to land
 * just before or just after a timed event.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenFulcrum.Track;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, played through the example's scenes and commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to Console after the constructor redirects it; asserts search it
    /// for lines such as "open URL:", "ad:" and "sound:".
    /// </summary>
    StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so this undoes what earlier tests left: a pause
    /// lowers Time.timeScale, the volume button sets the listener to 0, and levels save unlocks and
    /// scores. Parallel runs are disabled because all of this state is static.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        // Runs after the resets, so it starts from cleared prefs, normal time and full volume.
        Commands.Start();
    }

    /// <summary>
    /// Lines run strictly in order, and each line sees the effects of the ones before it.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Commands.Run(line);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden panel reads as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Fails the test by throwing if the object is missing or has no Text component.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Returns null when no active object of the type exists.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    /// <summary>
    /// Can be called several times in one test to play a fresh round.
    /// </summary>
    static void PlayLevel(int level)
    {
        Commands.Start();
        // Without this, only level 1 is selectable, because on a fresh save Level2's button is not
        // interactable.
        PlayerPrefs.SetInt("UnlockedLevels", level);
        Run("click GameStart.PlayLevel", "click LevelManger.SelectLevel " + level);
    }

    /// <summary>
    /// The doors open at about 4 s and passengers walk by 6 s, so 6.1 s passes before the trigger
    /// entries. The last passenger reaching OutTarget2 hands over the controls.
    /// </summary>
    static void Board() => Run("wait 6.1", "enter Passenger OutTarget1", "enter Passenger InTarget1", "enter LastPassenger OutTarget2");

    /// <summary>
    /// Tests tell track segments apart by this track's GameObject name: Turn, Subway, Stop or
    /// DeadEnd.
    /// </summary>
    static Track CartTrack() => Find<TrackCart>()._currentTrack;

    [Fact]
    public void ClockHidesAZeroHour()
    {
        // 3725.4 s is 1 h 2 min 5 s (3600 + 120 + 5, with the fraction dropped) and prints with
        // hours. 65 s has a zero hour, so only minutes and seconds print.
        var game = new GameObject("clock").AddComponent<GameController>();
        Assert.Equal("01:02:05", game.convertToHHMMSS(3725.4f));
        Assert.Equal("01:05", game.convertToHHMMSS(65));
    }

    [Fact]
    public void MainMenuShowsItsButtonsAndAnswersThem()
    {
        // Buttons appear in stages: Volume at once, Rate within 0.5 s, Exit by 2 s and the native
        // panel only after 3.1 s.
        Assert.True(Shown("Volume"));
        Assert.False(Shown("Rate"));
        Run("wait 0.5");
        Assert.True(Shown("Rate"));
        Assert.False(Shown("More"));
        Run("wait 1.5");
        Assert.True(Shown("Exit"));
        Assert.False(Shown("NativePanel"));
        Run("wait 1.1");
        Assert.True(Shown("NativePanel"));

        Run("click GameStart.Volume_Button");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("VolumeOff", GameObject.Find("Volume").GetComponent<Image>().sprite.name);
        Run("click GameStart.Volume_Button");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("VolumeOn", GameObject.Find("Volume").GetComponent<Image>().sprite.name);

        // Escape brings up the rate window first, and dismissing it moves on to the exit window.
        Run("key Escape");
        Assert.True(Shown("RateWindow"));
        Run("click GameStart.RateLater");
        Assert.False(Shown("RateWindow"));
        Assert.True(Shown("ExitWindow"));
        Run("click GameStart.ExitLater");
        Assert.False(Shown("ExitWindow"));

        Run("click GameStart.Rate", "click GameStart.More");
        Assert.Contains("open URL: https://play.google.com/store/apps/details?id=", output.ToString());
        Assert.Contains("open URL: https://play.google.com/store/apps/developer?id=", output.ToString());
        Run("click GameStart.ExitNow");
        Assert.True(Host.quit);

        Run("click GameStart.PlayLevel");
        Assert.Equal("LevelSelection", Host.scene);
        // Leaving for level selection also logs an interstitial ad.
        Assert.Contains("ad: interstitial 0", output.ToString());
    }

    [Fact]
    public void OnlyUnlockedLevelsCanBeChosen()
    {
        // Level 2 is locked on a fresh save, so choosing it leaves the scene unchanged.
        Run("click GameStart.PlayLevel", "click LevelManger.SelectLevel 2");
        Assert.Equal("LevelSelection", Host.scene);
        Assert.False(GameObject.Find("Level2").GetComponent<Button>().interactable);

        Run("click LevelManger.SelectLevel 1");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNumber"));
        Assert.Equal("Main Scene", Host.scene);

        // After level 1 is played, Level2 is open, Level3 is still locked and level 1 has 3 stars
        // saved.
        Run("click GuiControl.lavelSlection");
        Assert.Equal("LevelSelection", Host.scene);
        Assert.True(GameObject.Find("Level2").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("Level3").GetComponent<Button>().interactable);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStars1"));

        // Completing a level below the unlocked count must not lower it: 5 stays 5 after level 3.
        PlayerPrefs.SetInt("UnlockedLevels", 5);
        LevelManger.ins.LevelCompleted(3);
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void LevelStartsWithItsOwnObjectsThenOpensTheDoors()
    {
        PlayLevel(3);
        var game = Find<GameController>();
        var train = Find<TrainController>();
        Assert.True(Shown("Level3"));
        Assert.False(Shown("Level1"));
        Assert.Equal(new Vector3(200, 0, 0), train.transform.position);
        // Level numbers start at 1 and startingTracks at 0, so level 3 starts on index 2.
        Assert.Same(game.startingTracks[2], CartTrack());
        Assert.Equal("Station 3", TextOf("StationName"));
        Assert.Equal("02:20", TextOf("Time"));
        Assert.Equal("70 kmp", train.speedLmt_txt.text);
        Assert.True(Shown("FrontCamera"));
        Assert.False(Shown("MainCamera"));
        Assert.False(Shown("Controls"));

        var door = GameObject.Find("LeftDoor").GetComponent<Animator>();
        // The door opens between 3.9 s and 4.1 s. The passenger's animator has no state until
        // walking begins, by 6.1 s.
        Run("wait 3.9");
        Assert.False(door.GetBool("B open"));
        Run("wait 0.2");
        Assert.True(door.GetBool("B open"));
        Assert.Null(GameObject.Find("Passenger").GetComponent<Animator>().state);
        Run("wait 2");
        Assert.Equal("Walk", GameObject.Find("Passenger").GetComponent<Animator>().state);
    }

    [Fact]
    public void PassengersBoardAndTheLastOneGivesTheControls()
    {
        PlayLevel(1);
        var passengers = (Passengers[])UnityEngine.Object.FindObjectsOfType(typeof(Passengers));
        Run("wait 6.1", "enter Passenger OutTarget1", "wait 1");
        // One second after leaving through OutTarget1, the first passenger stands at z of about 2.
        Assert.Equal(2, passengers[0].transform.position.z, 1);

        Run("enter Passenger InTarget1");
        Assert.False(Shown("Passenger"));
        Assert.True(passengers[1].isSit);
        Assert.False(Shown("Controls"));

        // Only the last passenger swaps the front camera for the main one and shows the controls.
        Run("enter LastPassenger OutTarget2");
        Assert.False(Shown("LastPassenger"));
        Assert.True(Shown("MainCamera"));
        Assert.False(Shown("FrontCamera"));
        Assert.True(Shown("Controls"));
    }

    [Fact]
    public void SlidersDriveTheTracksAndTheReadout()
    {
        PlayLevel(1);
        Board();
        Run("slide Brake 0.05", "slide Acceleration 0.2");
        // The asserted targets are 30 times the slider values: 0.2 gives 6 and 0.05 gives 1.5.
        Assert.Equal(6, CartTrack().acceleration.targetSpeed, 3);
        Assert.Equal(1.5, CartTrack().brakes.targetSpeed, 3);
        Assert.Equal("0 kmp", TextOf("Speed"));
        Assert.Equal(0.2, GameObject.Find("AccelerationFill").GetComponent<Image>().fillAmount, 3);

        Run("slide Brake 1");
        Assert.Equal("18 kmp", TextOf("Speed"));

        // After 20 s at full acceleration, the target is 40, the readout shows 100 kmp, and the
        // cart sits at the very end of DeadEnd, with distance equal to length.
        Run("slide Acceleration 1", "wait 20");
        Assert.Equal(40, CartTrack().acceleration.targetSpeed);
        Assert.Equal("100 kmp", TextOf("Speed"));
        Assert.Equal("DeadEnd", CartTrack().gameObject.name);
        Assert.Equal(CartTrack().length, Find<TrackCart>().distance);
    }

    [Fact]
    public void TurnYachtsAndSpeedWarningOnLevelOne()
    {
        PlayLevel(1);
        Board();
        Run("slide Acceleration 1", "slide Brake 1", "wait 2");
        // The turn button and waypoint following stay off until the cart is on Turn, somewhere
        // between 2 s and 3.5 s.
        Assert.False(Shown("TurnButton"));
        Assert.False(Find<followWayPoint>().canFollow);
        Run("wait 1.5");
        Assert.Equal("Turn", CartTrack().gameObject.name);
        Assert.True(Shown("TurnButton"));
        Assert.True(Find<followWayPoint>().canFollow);

        var train = Find<TrainController>();
        Run("click TrainController.TakeTurn");
        // TakeTurn links the checked track's next track to the first entry of _NextTracks.
        Assert.Same(train._NextTracks[0], train._checkTracks[0]._nextTrack);

        Run("enter Train Warning");
        // The warning panel and its sound show up at once and are gone after 2.1 s.
        Assert.True(Shown("SpeedWarning"));
        Assert.Contains("sound: warning", output.ToString());
        Run("wait 2.1");
        Assert.False(Shown("SpeedWarning"));
    }

    [Fact]
    public void LevelTwoGoesThroughTheSubwayWithoutATurn()
    {
        PlayLevel(2);
        Board();
        Run("slide Acceleration 1", "slide Brake 1", "wait 3.5");
        // On level 2, Subway swaps in the subway camera. Turn follows with no turn button, and the
        // main camera returns within 1.5 s.
        Assert.Equal("Subway", CartTrack().gameObject.name);
        Assert.True(Shown("SubwayCamera"));
        Assert.False(Shown("MainCamera"));

        Run("wait 3.5");
        Assert.Equal("Turn", CartTrack().gameObject.name);
        Assert.False(Shown("TurnButton"));
        Run("wait 1.5");
        Assert.False(Shown("SubwayCamera"));
        Assert.True(Shown("MainCamera"));
        Run("click GameController.frontCam");
        Assert.False(Shown("MainCamera"));
    }

    [Fact]
    public void StopTrackWinsAndSavesTheTotal()
    {
        PlayerPrefs.SetInt("TotalScore", 300);
        PlayLevel(1);
        // The saved total of 300 appears on the HUD. After the win, the level-up screen shows 1500
        // and 1500 is saved as the new total.
        Assert.Equal("300", TextOf("TotalScore"));
        Board();
        Run("slide Acceleration 1", "slide Brake 1", "wait 3.5", "click TrainController.TakeTurn", "wait 11");
        // On Stop, the acceleration target is forced to 0 and the view goes to the front camera
        // without controls.
        Assert.Equal("Stop", CartTrack().gameObject.name);
        Assert.Equal(0, CartTrack().acceleration.targetSpeed);
        Assert.True(Shown("FrontCamera"));
        Assert.False(Shown("Controls"));
        Run("click GameController.minCam");
        Assert.True(Shown("MainCamera"));

        Run("wait 4");
        // DropPassenger appears within 4 s, and the level-up screen follows after 8 more seconds.
        Assert.True(Shown("DropPassenger"));
        Assert.False(Shown("LevelUpCanvas"));
        Run("wait 8");
        Assert.Equal("1500", TextOf("LevelUpScore"));
        Run("wait 5");
        Assert.Equal(1500, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void StopTriggerWins()
    {
        PlayLevel(1);
        Board();
        // The stop trigger object disappears and the controls go; the level-up screen is up within
        // 4.2 s.
        Run("enter Train stop", "wait 1.1");
        Assert.False(Shown("stop"));
        Assert.False(Shown("Controls"));
        Run("wait 3.1");
        Assert.True(Shown("LevelUpCanvas"));
        // Pausing and resuming on the level-up screen leaves the native panel hidden.
        Run("click GuiControl.Pause", "click GuiControl.Resume");
        Assert.False(Shown("NativePanel"));
    }

    [Fact]
    public void TimeCrashAndFallFailTheLevel()
    {
        PlayLevel(1);
        Run("wait 0.5");
        // The clock counts down from 02:00. Failure arrives between 120.5 s and 122.5 s.
        Assert.Equal("01:59", TextOf("Time"));
        Run("wait 120");
        Assert.False(Shown("LevelFailCanvas"));
        Run("wait 2");
        Assert.True(Shown("LevelFailCanvas"));
        Assert.False(Shown("Controls"));

        PlayLevel(1);
        Board();
        Run("enter Train yacht");
        // A yacht crash shows the explosion on the subway camera, and the fail screen follows
        // within 5.1 s.
        Assert.True(Shown("Explosion"));
        Assert.True(Shown("SubwayCamera"));
        Assert.False(Shown("MainCamera"));
        Run("wait 5.1");
        Assert.True(Shown("LevelFailCanvas"));

        PlayLevel(1);
        Board();
        Run("slide Acceleration 1", "slide Brake 1", "wait 15", "enter Train Fall");
        // Falling at DeadEnd zeroes the speed readout, removes the controls and shows a score of
        // 0.
        Assert.Equal("DeadEnd", CartTrack().gameObject.name);
        Assert.Equal("0 kmp", Find<TrainController>().speed.text);
        Assert.False(Shown("Controls"));
        Run("wait 5.1");
        Assert.True(Shown("LevelFailCanvas"));
        Assert.Equal("0", TextOf("LevelFailScore"));
    }

    [Fact]
    public void InGameMenuPausesRestartsAndLeaves()
    {
        PlayLevel(1);
        Run("click GuiControl.Pause");
        Assert.True(Shown("PauseWindow"));
        Assert.True(Shown("NativePanel"));
        // Pause uses 0.0001 rather than 0, and resume puts back 1.
        Assert.Equal(0.0001f, Time.timeScale);
        Run("click GuiControl.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseWindow"));
        Assert.False(Shown("NativePanel"));
        Assert.Contains("ad: native ad closed", output.ToString());

        Run("click GuiControl.HintWindow_remove", "click GuiControl.TimeHintWindow_remove");
        Assert.False(Shown("HintWindow"));
        Assert.False(Shown("TimeHint"));

        Run("wait 2", "click GuiControl.Restart");
        Assert.Equal("Main Scene", Host.scene);
        // Restart resets the clock to 02:00 even after 2 s have passed.
        Assert.Equal("02:00", TextOf("Time"));
        Run("click GuiControl.MainMenu");
        Assert.Equal("Main Menu", Host.scene);
        PlayLevel(1);
        Run("click GuiControl.HomeButton");
        Assert.Equal("Main Menu", Host.scene);
    }

    [Fact]
    public void CamerasHornFollowAndEmergencyBrake()
    {
        PlayLevel(1);
        Board();
        Run("click GameController.frontCam");
        // The front camera pairs with MainView; the main camera pairs with Dashboard and
        // FrontView.
        Assert.True(Shown("FrontCamera"));
        Assert.False(Shown("MainCamera"));
        Assert.True(Shown("MainView"));
        Assert.False(Shown("Dashboard"));
        Run("click GameController.minCam", "wait 3");
        Assert.False(Shown("FrontCamera"));
        Assert.True(Shown("Dashboard"));
        Assert.True(Shown("FrontView"));
        var camera = GameObject.Find("MainCamera").transform.position;
        // Three seconds after the switch, the main camera sits at z -10 with y between 4.9 and 5.
        Assert.Equal(-10, camera.z, 3);
        Assert.InRange(camera.y, 4.9, 5);

        Run("click GameController.TrainHorn");
        Assert.Contains("sound: horn", output.ToString());

        Run("slide Acceleration 1", "slide Brake 1", "click TrainController.EmergencyBrakeEnter");
        // The emergency brake zeroes both the acceleration target and its slider. After release,
        // full acceleration gives a target of about 30.
        Assert.Equal(0, CartTrack().acceleration.targetSpeed);
        Assert.Equal(0, GameObject.Find("Acceleration").GetComponent<Slider>().value);
        Run("click TrainController.EmergencyBrakeExit", "slide Acceleration 1");
        Assert.Equal(30, CartTrack().acceleration.targetSpeed, 1);

        Run("wait 12");
        // After 12 s, the other train has moved to (0, 0, 200).
        Assert.Equal(new Vector3(0, 0, 200), GameObject.Find("OtherTrain").transform.position);
    }
}
