/*
 * Runs the gameplay scene under xUnit through the GameTest base. Each test loads a level, feeds
 * scripted commands (entering or leaving triggers, clicking handlers, pressing keys, waiting
 * seconds) and then asserts which objects are shown, where they sit and what the UI text reads.
 * Step calls a level's task handler directly, so a test can walk through a level's tasks without
 * driving into each trigger. Timed behaviour is pinned by asserting just before and just after a
 * delay. PlayerPrefs, Time.timeScale and Game fields are read afterwards to check unlocks, coins
 * and pausing.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Advances the given level by one task through Game.taskHandler, then runs one frame through
    /// Host before the caller asserts. Repeated calls walk the level's task sequence in order.
    /// </summary>
    static void Step(int level)
    {
        Game.taskHandler(level);
        Host.Frame();
    }

    [Fact]
    public void LevelStartsAtItsSpawnPointsOnFootOrInTheTruck()
    {
        // Level 3 starts in the truck, so the on-foot player must be hidden and the vehicle camera
        // must follow FireTruck.
        Level(3);
        Assert.True(Shown("Level3") && Shown("FireTruck") && Shown("VehicleControls") && !Shown("Player"));
        Assert.Equal(Find("Level3/TruckSpawn").transform.position, Find("FireTruck").transform.position);
        Assert.Equal("FireTruck", Find("VehicleCamera").GetComponent<RCC_Camera>().playerCar.name);

        Level(1);
        Assert.True(Shown("Player") && Shown("ThirdPersonControls") && Shown("CivilClothes") && !Shown("VehicleControls"));
        Assert.Equal(Find("Level1/FootSpawn").transform.position, Find("Player").transform.position);
        Assert.True(Shown("LoadingScreen"));
        // The loading screen covers the first 2 seconds of level 1, and the first objective text
        // is shown once it is gone.
        Run("wait 2");
        Assert.False(Shown("LoadingScreen"));
        Assert.Equal(Game.objectiveText[0], TextOf("ObjectiveText"));
        // After the objective is confirmed, the buttons stay hidden at 1.9 s and appear by 2.0 s,
        // which pins the delay to that window.
        Run("click Gameplay Ok_dailoug_pressed", "wait 1.9");
        Assert.False(Shown("Objective") || Shown("GameplayButtons1"));
        Run("wait 0.1");
        Assert.True(Shown("GameplayButtons1") && Shown("GameplayButtons3"));
    }

    [Fact]
    public void OnFootTasksRunTheNextStepAndShowTheNextTrigger()
    {
        Level(1);
        // Task1 swaps civil clothes for firefighter clothes behind a fade, hides its own trigger
        // and shows Task2's.
        Run("enter Task1 Player");
        Assert.True(Shown("FirefighterClothes") && Shown("FadeToBlack") && !Shown("CivilClothes"));
        Assert.True(!Shown("Level1/Task1") && Shown("Level1/Task2"));
        Run("wait 4", "enter Task2 Player");
        Assert.False(Shown("FadeToBlack"));
        Assert.Equal(Game.secObjective[0], TextOf("SecObjectiveText"));
        Assert.True(Shown("TruckEntry") && Shown("Level1/Task3"));
    }

    [Fact]
    public void EnteringTheTruckDrivesItAndTheCarEntryGivesFootControlsBack()
    {
        Level(1);
        // Truck control is enabled between 1.9 and 2.0 seconds after entering TruckEntry, and not
        // before.
        Run("enter Task1 Player", "enter Task2 Player", "enter TruckEntry Player", "wait 1.9");
        Assert.False(Find("FireTruck").GetComponent<RCC_CarControllerV3>().canControl);
        Run("wait 0.1");
        Assert.True(Find("FireTruck").GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(Shown("VehicleControls") && Shown("Driver") && !Shown("Player") && !Shown("TruckEntry") && !Shown("ThirdPersonControls"));
        Assert.Equal("FireTruck", Find("VehicleCamera").GetComponent<RCC_Camera>().playerCar.name);
        Assert.Equal(Game.secObjective[1], TextOf("SecObjectiveText"));

        Level(4);
        // Puts level 4 into the driving state first, so CarEntry has a vehicle to take the player
        // out of and the joystick must be unblocked.
        Game.loadCarControls();
        Run("enter CarEntry Player", "wait 2");
        Assert.True(Shown("ThirdPersonControls") && !Shown("VehicleControls"));
        Assert.False(Find("Joystick").GetComponent<InvectorJoystick>().stopMovement);
    }

    [Fact]
    public void ParkingFillsResetsOnExitFiresOnceAndTheFinalSpotCompletes()
    {
        Level(6);
        // Half a second inside Task1 fills the bar to between 0.2 and 0.5.
        Run("enter Task1 FireTruck", "wait 0.5");
        Assert.True(Shown("BarFill"));
        Assert.InRange(Game.imageFiller.fillAmount, 0.2f, 0.5f);
        // Leaving the spot resets the fill to 0 and hides the bar, so the next entry starts from
        // empty.
        Run("exit Task1 FireTruck");
        Assert.Equal(0, Game.imageFiller.fillAmount);
        Assert.False(Shown("BarFill") || Shown("BarBackground"));
        // After the reset the trigger is still shown at 1.5 s but is gone by 1.7 s, so a full fill
        // takes between 1.5 and 1.7 seconds of standing still.
        Run("enter Task1 FireTruck", "wait 1.5");
        Assert.True(Shown("Level6/Task1"));
        Run("wait 0.2");
        Assert.True(!Shown("Level6/Task1") && Shown("Level6/Task2") && Shown("CutsceneEntry6"));
        Run("wait 1");
        // Staying in the spot for another second leaves the counter at 1, so a filled spot
        // advances the level only once.
        Assert.Equal(1, Game.levelTasks);

        // The final spot shows no fill bar and completes the level between 2 and 5 seconds after
        // entry.
        Run("click Gameplay enableLevelCompleteTrigger", "enter FinalSpot FireTruck", "wait 2");
        Assert.False(Shown("BarFill") || Shown("LevelComplete"));
        Run("wait 3");
        Assert.True(Shown("LevelComplete"));
    }

    [Fact]
    public void CutscenesFadeHandOverPassengersStartTheTimerAndComplete()
    {
        Level(6);
        // Timeline from this step: fade at 3 s, fade gone at 4 s, cutscene and first passenger
        // hidden by 7 s, timer and second button set shown by 8 s.
        Step(6);
        Assert.True(Shown("CutsceneEntry6") && Shown("CutsceneEntry6/Shot"));
        Run("wait 3");
        Assert.True(Shown("FadeToBlack"));
        Run("wait 1");
        Assert.False(Shown("FadeToBlack"));
        Run("wait 3");
        Assert.False(Shown("CutsceneEntry6") || Shown("Passenger1"));
        Run("wait 1");
        Assert.True(Shown("Timer") && Shown("GameplayButtons2"));
        // The timer starts at 200, compared with zero decimal places.
        Assert.Equal(200, Find("Timer").GetComponent<TimeScript>().TimerVal, 0);

        // The exit cutscene shot runs and completes the level between 5.9 and 6.0 seconds after
        // this step.
        Step(6);
        Run("wait 5.9");
        Assert.True(Shown("CutsceneExit6/Shot") && !Shown("LevelComplete"));
        Run("wait 0.1");
        Assert.True(Shown("LevelComplete"));
    }

    [Fact]
    public void CutSceneStuffHandlerWalksPassengersAlongTheTrucksPaths()
    {
        Level(6);
        // The first call freezes the truck and the joystick and sends Passenger1 along PathIn
        // while Passenger2 is shown.
        Run("click Gameplay CutSceneStuffHandler");
        Assert.True(Find("FireTruck").GetComponent<Rigidbody>().isKinematic);
        Assert.True(Find("Joystick").GetComponent<InvectorJoystick>().stopMovement);
        Assert.Equal("PathIn", Find("Passenger1").GetComponent<SWS.splineMove>().pathContainer.name);
        Assert.True(Shown("Passenger2") && !Shown("Passenger1"));
        // The second call sends Passenger2 along PathOut. Half a second later it must be walking
        // with x between 1 and 9, and half a second after that the truck is no longer kinematic.
        Run("click Gameplay CutSceneStuffHandler", "wait 0.5");
        SWS.splineMove walker = Find("Passenger2").GetComponent<SWS.splineMove>();
        Assert.True(walker.enabled && Shown("Passenger3"));
        Assert.Equal("PathOut", walker.pathContainer.name);
        Assert.InRange(walker.transform.position.x, 1f, 9f);
        Run("wait 0.5");
        Assert.False(Find("FireTruck").GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TimerCountsDownOnScreenAndFailsTheLevelAtZero()
    {
        Level(2);
        Run("enter Task1 Player", "wait 2", "click Gameplay Ok_dailoug_pressedSec");
        Assert.True(Shown("Timer") && Shown("FireTruck"));
        // The timer shows 200 at start, and 1.5 seconds later the text must read 198.
        Run("wait 1.5");
        Assert.Equal("198", TextOf("Timer"));
        // With 0.5 s left, the level has not failed at 0.4 s but has failed by 0.6 s, and the text
        // then reads 0.
        Find("Timer").GetComponent<TimeScript>().TimerVal = 0.5f;
        Run("wait 0.4");
        Assert.False(Shown("LevelFailed"));
        Run("wait 0.2");
        Assert.True(Shown("LevelFailed"));
        Assert.Equal("0", TextOf("Timer"));
    }

    [Fact]
    public void FailShowsItsDialogOnceAndCompleteCanNoLongerHappen()
    {
        Level(1);
        Run("enter FailZone Player");
        Assert.True(Shown("LevelFailed") && !Shown("Level1") && !Shown("GameplayButtons1"));
        Assert.Contains("Vibrate", Output);
        Assert.Equal("LevelFail", Find("FailComplete").GetComponent<AudioSource>().clip.name);
        Run("wait 1");
        // Asks for completion after the level has already failed. The single interstitial match,
        // the unchanged unlockLevel of 1 and the absent complete dialog show that the fail outcome
        // holds.
        Game.level_fail_test = true;
        Game.level_complete_dailoug();
        Run("wait 2");
        Assert.Single(Regex.Matches(Output, "Ad shown: interstitial\n"));
        Assert.False(Shown("LevelComplete"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockLevel"));
        // Time.timeScale is held at 1e-7 rather than 0 once a result dialog is up.
        Assert.Equal(1e-7f, Time.timeScale);
    }

    [Fact]
    public void CompleteUnlocksAddsCoinsRatesOnceAndReturnsToTheTuktukPanel()
    {
        Level(3);
        // Setting the completion flag lets the next frames finish level 3 without playing it. The
        // completion unlocks level 4 and shows 700 coins.
        Game.level_complete_test = true;
        Run("wait 0.1");
        Assert.Equal(4, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal("700", TextOf("CoinsText"));
        Assert.True(Shown("RateUs") && !Shown("LevelComplete"));
        // The rate dialog comes before the complete dialog. Answering it reveals LevelComplete,
        // and a later fail call is ignored.
        Run("click Gameplay rateUSButton", "click Gameplay not_now_rate");
        Assert.Contains("open URL https://example.com/rate", Output);
        Assert.True(Shown("LevelComplete") && !Shown("RateUs"));
        Run("click Gameplay level_fail_dailoug");
        Assert.False(Shown("LevelFailed"));

        // Next returns to menu scene 1 with level 4 selected and the tuktuk panel open instead of
        // the main menu.
        Run("click Gameplay next_button_pressed", "wait 0.1");
        Assert.Equal(1, Scene());
        Assert.Equal(4, PlayerPrefs.GetInt("Selected_level"));
        Assert.True(Shown("TuktukSelection") && !Shown("MainMenu"));

        // Replaying level 3 unlocks nothing more and does not ask to rate again.
        Run("click Menus Select_btn", "click Menus PlayLevel 3", "wait 0.1");
        Game.level_complete_test = true;
        Run("wait 0.1");
        Assert.Equal(4, PlayerPrefs.GetInt("unlockLevel"));
        // The replay adds 200 coins to the first 700, yet unlockLevel stays at 4 and no rate
        // dialog appears.
        Assert.Equal(700 + 200, Coins());
        Assert.True(Shown("LevelComplete") && !Shown("RateUs"));
    }

    [Fact]
    public void AfterTheLastLevelNextKeepsItSelectedAndLevelSelectionOpens()
    {
        Level(12);
        Game.level_complete_test = true;
        // Level 12 is the last, so Next keeps 12 selected instead of moving past it, and opening
        // selection must not log an exception.
        Run("wait 0.1", "click Gameplay next_button_pressed", "wait 0.1");
        Assert.Equal(12, PlayerPrefs.GetInt("Selected_level"));
        Run("click Menus Select_btn");
        Assert.True(Shown("LevelSelection"));
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void PauseSlowsTimeAndResumeRestartAndHomeLeaveIt()
    {
        Level(1);
        // Escape pauses the game and stops the music, and the slowed time scale is checked half a
        // second later.
        Run("key Escape");
        Assert.True(Shown("Pause"));
        Assert.False(Find("Music").GetComponent<AudioSource>().isPlaying);
        Run("wait 0.5");
        Assert.Equal(1e-7f, Time.timeScale);
        Run("click Gameplay resume_game_play");
        Assert.True(!Shown("Pause") && Shown("GameplayButtons1") && Time.timeScale == 1);
        Assert.True(Find("Music").GetComponent<AudioSource>().isPlaying);
        // The restart reloads scene 2, so the output holds two loads: the first one and this one.
        Run("click Gameplay restart_game_play");
        Assert.Equal(2, Regex.Matches(Output, "Load scene 2").Count);
        // Going home from pause returns to scene 1 with time restored to 1.
        Run("click Gameplay pause_game_play", "click Gameplay home");
        Assert.Equal(1, Scene());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SprayWaterAimsTheHoseAtTheLevelsFire()
    {
        Level(1);
        Run("click Gameplay sprayWater_ON");
        Transform hose = Find("Hose").transform;
        // The hose is placed on the player, and the joystick is blocked while the fire slider is
        // up.
        Assert.Equal(Find("Player").transform.position, hose.position);
        Assert.True(Shown("FireSlider") && Find("Joystick").GetComponent<InvectorJoystick>().stopMovement);
        // The fire is at +10 x and +100 z from the player: a turn of atan(0.1) about y.
        double half = Math.Atan2(10, 100) / 2;
        // A rotation by angle a about y has y = sin(a/2) and w = cos(a/2), checked to 4 places.
        Assert.Equal(Math.Sin(half), hose.rotation.y, 4);
        Assert.Equal(Math.Cos(half), hose.rotation.w, 4);
        Run("click Gameplay sprayWater_OFF");
        Assert.False(Shown("Hose") || Shown("FireSlider"));
        Assert.False(Find("Joystick").GetComponent<InvectorJoystick>().stopMovement);
    }

    [Fact]
    public void TrafficPausesForThePlayerAndTheTruckTakesPassengersIn()
    {
        Level(1);
        Transform car = Find("Traffic").transform;
        Run("enter Traffic Player");
        // While the player is inside its trigger the traffic car holds its z. One second after the
        // player leaves, it has moved between 4 and 6 units along z.
        float stopped = car.position.z;
        Run("wait 1");
        Assert.Equal(stopped, car.position.z);
        Run("exit Traffic Player", "wait 1");
        Assert.InRange(car.position.z, stopped + 4, stopped + 6);
        // A passenger entering the truck's trigger is hidden.
        Run("enter FireTruck Passenger1");
        Assert.False(Shown("Passenger1"));
    }

    [Fact]
    public void SoundFollowsTheSceneAndButtons()
    {
        Level(1);
        Assert.Equal("GameplayMusic", Find("Music").GetComponent<AudioSource>().clip.name);
        Assert.Equal("ButtonClick", Find("Click").GetComponent<AudioSource>().clip.name);
        Game.level_complete_test = true;
        Run("wait 0.1");
        Assert.Equal("LevelComplete", Find("FailComplete").GetComponent<AudioSource>().clip.name);
        Run("click Gameplay next_button_pressed", "wait 0.1");
        Assert.False(Find("FailComplete").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("MenuMusic", Find("Music").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void OnFootLevelsFadeChangeClothesThenObjectiveCutsceneAndExit()
    {
        // Each level runs in order through four steps: the fade, the secondary objective with
        // TruckEntry, the entry cutscene, and the exit cutscene after one second.
        foreach (int level in new[] { 1, 4, 8, 9, 11, 2, 7 })
        {
            Level(level);
            Step(level);
            Assert.True(Shown("FadeToBlack"));
            // Levels 2 and 7 fade without putting on firefighter clothes; the other levels do.
            Assert.Equal(level != 2 && level != 7, Shown("FirefighterClothes"));
            Step(level);
            Assert.True(Shown("SecObjective") && Shown("TruckEntry"));
            Step(level);
            Assert.True(Shown("CutsceneEntry" + level));
            Step(level);
            Run("wait 1");
            Assert.True(Shown("CutsceneExit" + level));
        }
    }

    [Fact]
    public void LevelsTwoAndSevenPutThePlayerBackOnFootAtStepTen()
    {
        foreach (int level in new[] { 2, 7 })
        {
            Level(level);
            Game.loadCarControls();
            Find("Player").SetActive(false);
            // Jumps straight to task 10 while driving. That step brings the player back on foot at
            // TruckEntry and drops the vehicle camera, and one more step leaves the counter at 12.
            Game.levelTasks = 10;
            Step(level);
            Assert.True(Shown("Player") && Shown("ThirdPersonControls") && !Shown("VehicleCamera"));
            Assert.Equal(Find("TruckEntry").transform.position, Find("Player").transform.position);
            Step(level);
            Assert.Equal(12, Game.levelTasks);
        }
    }

    [Fact]
    public void TruckLevelsGoStraightToTheCutscenesAndLevelFiveSkipsTheFade()
    {
        // Truck levels have no on-foot steps: the first step opens the entry cutscene and the
        // second the exit cutscene.
        foreach (int level in new[] { 3, 6, 10, 12 })
        {
            Level(level);
            Step(level);
            Assert.True(Shown("CutsceneEntry" + level));
            Step(level);
            Run("wait 1");
            Assert.True(Shown("CutsceneExit" + level));
        }
        Level(5);
        // Level 5 opens on the secondary objective and TruckEntry without a fade, then reaches
        // both cutscenes one step later each.
        Step(5);
        Assert.True(Shown("SecObjective") && Shown("TruckEntry") && !Shown("FadeToBlack"));
        Step(5);
        Assert.True(Shown("CutsceneEntry5"));
        Step(5);
        Run("wait 1");
        Assert.True(Shown("CutsceneExit5"));
    }
}
