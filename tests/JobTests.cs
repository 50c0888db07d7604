/*
 * Drives the game's menu scene (0) and play scene (1) through text commands and checks what ends
 * up shown, playing, stored or printed. Each test begins with Load, which wipes stored values,
 * applies the test's own setup, loads a scene and runs one frame. Commands such as click, drive,
 * wait and key then go through Program.Run, and scene objects are checked by name with Shown and
 * Playing. Output captures console text, so printed ad requests and opened URLs can be asserted.
 * Engine state is static and shared, so tests run one at a time and rely on Load to reset it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, run through the example's scenes and commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Runs Scenes.Register once, before any test in the class runs.
    /// </summary>
    static JobTests()
    {
        Scenes.Register();
    }

    /// <summary>Fresh stored values (set by setup), then the scene loaded and started.</summary>
    static void Load(int scene, Action setup = null)
    {
        // Stored values are cleared before setup writes its own, so the setup's values are the
        // only ones present when the scene starts. HasQuit is reset because the exit test sets it,
        // and static state would otherwise carry it into later tests.
        PlayerPrefs.DeleteAll();
        Engine.HasQuit = false;
        if (setup != null)
            setup();
        // The scene loads after setup so its start code reads the setup's values. The single frame
        // lets start logic run before any assertion; the menu test relies on this, since the visit
        // count is already 1 right after Load(0).
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Commands run strictly in order, so a "wait" advances time before the next command is
    /// handled.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    /// <summary>
    /// Console.Out is swapped for a StringWriter only while act runs. The finally block restores it
    /// even if act throws, and the method returns everything written in between.
    /// </summary>
    static string Output(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// An object counts as shown when Find returns it. The tests treat hidden dialogs and markers
    /// as not found.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static bool Playing(string sound)
    {
        // Finds the object named after the sound and reports whether its AudioSource is playing.
        return GameObject.Find(sound).GetComponent<AudioSource>().isPlaying;
    }

    static void Park()
    {
        // Four seconds on the spot completes parking; the parking test shows both colliders and
        // the bar gone and PickPoint shown afterwards. Later tests use this to start from the
        // pick-up stage.
        Run("drive ParkingSpot", "wait 4");
    }

    [Fact]
    public void MenuStartHidesTheDialogsAsksForAdsAndCountsTheVisit()
    {
        // Load runs inside Output so the ad requests printed during the first frame are captured.
        string log = Output(() => Load(0));
        Assert.Contains("Ad: banner (0)", log);
        Assert.Contains("Ad: interstitial (0)", log);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("ExitDialog") || Shown("RateUsDialog") || Shown("HelpScreen"));
        // With stored values wiped, the visit count reads 0 and this visit raises it to 1.
        Assert.Equal(1, Preferences.Instance.RateUs);
    }

    /// <summary>
    /// Seven visits with isRate 1 open the prompt; eight visits, or isRate 0, do not. The count
    /// rises by one in every case.
    /// </summary>
    [Theory]
    [InlineData(7, 1, true)]
    [InlineData(8, 1, false)]
    [InlineData(7, 0, false)]
    public void RatePromptOpensOnEachSeventhVisitWhileIsRateIsOne(int visits, int isRate, bool opens)
    {
        Load(0, () => { Preferences.Instance.RateUs = visits; Preferences.Instance.isRate = isRate; });
        Assert.Equal(opens, Shown("RateUsDialog"));
        Assert.Equal(visits + 1, Preferences.Instance.RateUs);
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        Load(0);
        Run("click MainMenuUI Play", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("GameLogic"));
    }

    [Fact]
    public void RateUsOpensTheDialogThatRateNowAndLaterClose()
    {
        // isRate starts at 0 so that RateUsNow setting it to 1 can be seen.
        Load(0, () => Preferences.Instance.isRate = 0);
        Run("click MainMenuUI RateUs");
        Assert.True(Shown("RateUsDialog"));
        Run("click MainMenuUI RateUsLater");
        Assert.False(Shown("RateUsDialog"));
        Run("click MainMenuUI RateUs");
        // One click both prints the OpenURL for the rating link and closes the dialog.
        Assert.Contains("OpenURL " + ConsoliAds.Instance.RateUsURL(), Output(() => Run("click MainMenuUI RateUsNow")));
        Assert.False(Shown("RateUsDialog"));
        Assert.Equal(1, Preferences.Instance.isRate);
    }

    [Fact]
    public void SendEmailAndMoreFunOpenTheirAddresses()
    {
        Load(0);
        string log = Output(() => Run("click MainMenuUI SendEmail", "click MainMenuUI MoreFun"));
        // The subject "Feedback: " must arrive percent-encoded, with the space as %20. The next
        // check ensures no space was encoded as '+'.
        Assert.Contains("OpenURL mailto:" + ConsoliAds.Instance.supportEmail + "?subject=Feedback%3A%20", log);
        Assert.DoesNotContain("+", log);
        Assert.Contains("OpenURL " + ConsoliAds.Instance.MoreFunURL(), log);
    }

    [Fact]
    public void HelpAndLevelSelectionOpenAndClose()
    {
        Load(0);
        Run("click MainMenuUI Help");
        Assert.True(Shown("HelpScreen"));
        Run("click MainMenuUI CloseHelp");
        Assert.False(Shown("HelpScreen"));
        // The menu is hidden by hand so the test can see CloseLevelSelection turning it back on.
        GameObject.Find("MainMenu").SetActive(false);
        Run("click MainMenuUI CloseLevelSelection");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void EscapeOrExitShowTheExitDialogWhichQuits()
    {
        Load(0);
        // Escape opens the same exit dialog as the Exit button.
        Run("key Escape");
        Assert.True(Shown("ExitDialog"));
        Run("click MainMenuUI NoExit");
        Assert.False(Shown("ExitDialog"));
        Run("click MainMenuUI Exit");
        Assert.True(Shown("ExitDialog"));
        Run("click MainMenuUI YesExit");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void LevelStartShowsTheStoredLevelAndCountsDown()
    {
        Load(1, () => Preferences.Instance.Level = 3);
        Assert.True(Shown("Level3"));
        Assert.False(Shown("Level1"));
        Assert.Equal(GameObject.Find("Spawn3").transform.position, Player.Instance.transform.position);
        Assert.Equal(200, RemainingTime.TimeInSeconds);
        // Two whole seconds plus 0.1 to pass the boundary: 200 becomes 198 on the Timer text.
        Run("wait 2.1");
        Assert.Equal("198", GameObject.Find("Timer").GetComponent<UnityEngine.UI.Text>().text);
        // A stored level above six shows Level6.
        Load(1, () => Preferences.Instance.Level = 9);
        Assert.True(Shown("Level6"));
    }

    [Fact]
    public void PauseFreezesTheClockUntilResume()
    {
        Load(1);
        // The clock stays at 200 through two paused seconds. After resuming, 1.1 seconds brings it
        // to 199.
        Run("click GameLogic OnGamePause", "wait 2");
        Assert.True(Shown("PausedDialog") && Playing("GAMEPAUSE"));
        Assert.Equal(200, RemainingTime.TimeInSeconds);
        Run("click GameLogic OnGameResume", "wait 1.1");
        Assert.False(Shown("PausedDialog"));
        Assert.True(Playing("BG"));
        Assert.Equal(199, RemainingTime.TimeInSeconds);
    }

    [Fact]
    public void GameOverAtZeroAndAVideoAfterAReplayAddsTwentySecondsOnce()
    {
        Load(1);
        // 200 seconds run the clock out, and one more second passes zero.
        Run("wait 201");
        Assert.True(Shown("GameOverDialog") && Playing("GAMEOVER"));
        Assert.True(Player.Instance.rigidbody.isKinematic);
        Assert.Equal(0, Time.timeScale);
        // After a replay and a second run-out, the video adds 20 seconds and unfreezes the car.
        // Then 1.1 seconds gives 19, and 20 more reach 0 and show game over again.
        Run("click GameLogic OnGameReplay", "wait 201", "click GameLogic Btn_Watch_Video_For_Resume");
        Assert.Equal(20, RemainingTime.TimeInSeconds);
        Assert.False(Shown("GameOverDialog") || Player.Instance.rigidbody.isKinematic);
        Run("wait 1.1");
        Assert.Equal(19, RemainingTime.TimeInSeconds);
        Run("wait 20");
        Assert.True(Shown("GameOverDialog"));
        Assert.Equal(0, RemainingTime.TimeInSeconds);
    }

    [Fact]
    public void ParkingFillsTheBarOnlyWhileBothMarkersStayCovered()
    {
        Load(1);
        // 1.5 seconds only part-fills the bar. Leaving the spot hides the bar, resets the fill to
        // 0 and does not reveal PickPoint.
        Run("drive ParkingSpot", "wait 1.5");
        Assert.True(GameObject.Find("ParkingFill").transform.localScale.x > 0);
        Run("drive Spawn1", "wait 0.1");
        Assert.False(Shown("ParkingBar"));
        Assert.Equal(0, GameObject.Find("parkingcollider1").GetComponent<Parking>().inner.localScale.x);
        Assert.False(Shown("PickPoint"));
        Park();
        Assert.False(Shown("parkingcollider1") || Shown("parkingcollider2") || Shown("ParkingBar"));
        Assert.True(Shown("PickPoint"));
    }

    [Fact]
    public void PickUpPointBoardsTheChildrenThenTurnsOnTheNextPoint()
    {
        Load(1);
        Park();
        // Leaving after one second hides the bar, resets its fill and does not pause the clock.
        // Staying 2.6 seconds starts boarding: the car is frozen and the child walks to the
        // player's position.
        Run("drive PickPoint", "wait 1", "drive Spawn1", "wait 0.1");
        Assert.False(Shown("ProgressBar") || RemainingTime.IsPaused);
        Assert.Equal(0, GameObject.Find("PickPoint").GetComponent<PickPoint>().progressBarInner.transform.localScale.x);
        Run("drive PickPoint", "wait 2.6");
        Assert.True(Shown("AnimationCamera") && Playing("children") && Player.Instance.rigidbody.isKinematic);
        Assert.False(Shown("CarCamera") || Shown("GamePlayUI"));
        GameObject child = GameObject.Find("Child1");
        Assert.Equal("Walk", child.GetComponent<Animator>().state);
        Assert.Equal(Player.Instance.transform.position, child.GetComponent<NavMeshAgent>().destination);
        // Three more seconds end boarding, bring back the car camera and UI, and reveal
        // MiddleDropPoint.
        Run("wait 3");
        Assert.True(Shown("MiddleDropPoint") && Shown("CarCamera") && Shown("GamePlayUI"));
        Assert.False(Shown("PickPoint") || Shown("AnimationCamera") || Player.Instance.rigidbody.isKinematic);
    }

    [Fact]
    public void DropOffPointsLetTheBoysOutAndTheLastCompletesTheLevel()
    {
        Load(1);
        Park();
        // Six seconds cover the 2.6-second wait plus the 3-second boarding seen in the previous
        // test. Then 3.6 seconds at MiddleDropPoint set the boy running.
        Run("drive PickPoint", "wait 6", "drive MiddleDropPoint", "wait 3.6");
        GameObject boy = GameObject.Find("Boy1");
        Assert.Equal("Run", boy.GetComponent<Animator>().state);
        Assert.True(boy.GetComponent<NavMesh>().enabled);
        Run("wait 3.4");
        Assert.True(Shown("SchoolDropPoint"));
        Assert.False(Shown("MiddleDropPoint") || RemainingTime.IsPaused);
        Run("drive SchoolDropPoint", "wait 7");
        Assert.True(Shown("LevelCompleteDialog") && Shown("Star1") && Shown("Star2") && Shown("Next"));
        Assert.True(Playing("GAMECOMPLETE"));
        Assert.Equal(0, Time.timeScale);
        // Completing level 1 with nothing stored raises LevelUnlock to 2.
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
    }

    [Fact]
    public void PickUpPointWithNoNextPointCompletesTheLevel()
    {
        Load(1);
        // Clearing nextPoint on the first child of Level1's Point makes the pick-up point the last
        // one, so boarding ends the level.
        GameObject.Find("Level1").transform.FindChild("Point").GetChild(0).GetComponent<PickPoint>().nextPoint = null;
        Park();
        Run("drive PickPoint", "wait 6");
        Assert.True(Shown("LevelCompleteDialog"));
    }

    /// <summary>
    /// 51 seconds left give both stars, exactly 50 only the first, and 10 neither.
    /// </summary>
    [Theory]
    [InlineData(51, true, true)]
    [InlineData(50, true, false)]
    [InlineData(10, false, false)]
    public void StarsGoByTheSecondsLeft(int seconds, bool one, bool two)
    {
        Load(1);
        RemainingTime.TimeInSeconds = seconds;
        Run("click GameLogic OnLevelComplete");
        Assert.Equal(one, Shown("Star1"));
        Assert.Equal(two, Shown("Star2"));
    }

    /// <summary>
    /// Level 1 with 3 unlocked stays at 3 and offers Next. Level 6 with 6 unlocked stays at 6 and
    /// offers no Next.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 3, true)]
    [InlineData(6, 6, 6, false)]
    public void OnlyTheHighestUnlockedLevelUnlocksTheNextUpToSix(int level, int unlocked, int unlockedAfter, bool next)
    {
        Load(1, () => { Preferences.Instance.Level = level; Preferences.Instance.LevelUnlock = unlocked; });
        Run("click GameLogic OnLevelComplete");
        Assert.Equal(unlockedAfter, Preferences.Instance.LevelUnlock);
        Assert.Equal(next, Shown("Next"));
    }

    [Fact]
    public void NextLevelReplayAndMainMenuLoadTheirScenes()
    {
        Load(1);
        // Loading is shown first, and Level2 appears 0.1 seconds later. A replay keeps level 2 and
        // resets the clock to 200.
        Run("click GameLogic OnNextLevel");
        Assert.True(Shown("Loading"));
        Run("wait 0.1");
        Assert.True(Shown("Level2"));
        Assert.Equal(GameObject.Find("Spawn2").transform.position, Player.Instance.transform.position);
        Run("wait 5", "click GameLogic OnGameReplay", "wait 0.1");
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Equal(200, RemainingTime.TimeInSeconds);
        Run("click GameLogic MainMenu", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void HornBrakeAndReverseLights()
    {
        Load(1);
        Run("click GameLogic horn", "click GameLogic BrakeOn", "click GameLogic ReverseOn");
        Assert.True(Playing("horn") && Shown("BrakeLight1") && Shown("BrakeLight2") && Shown("ReverseLight1") && Shown("ReverseLight2"));
        Run("click GameLogic BrakeOff", "click GameLogic ReverseOff");
        Assert.False(Shown("BrakeLight1") || Shown("BrakeLight2") || Shown("ReverseLight1") || Shown("ReverseLight2"));
    }

    [Fact]
    public void CloseObjectiveLetsTimeRunAgain()
    {
        Load(1);
        // Pausing first makes the check show that closeObjective sets timeScale back to 1 even
        // from a pause.
        Run("click GameLogic OnGamePause", "click LevelManager closeObjective");
        Assert.Equal(1, Time.timeScale);
    }
}
