/*
 * These tests play the game through Program.Begin and Program.Do, the same path as typed input.
 * They read results back through Named, Show and PlayerPrefs. Scenes, prefs, time scale, volume
 * and the passenger counters all live in static state, so parallel runs are switched off. Each
 * test therefore starts with Begin, which reloads the menu, and Play adds the route into
 * "gameplay". Because everything runs on a scaled clock, waits are simulated seconds. Many checks
 * hinge on the exact frame in which a scene load or panel change happens.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, through the example's scenes and its typed commands.
public class GameTests
{
    static void Do(params string[] commands)
    {
        // A null reply means the command ran without complaint. A misspelt command or object name
        // returns a message and fails the test here.
        foreach (var command in commands) Assert.Null(Program.Do(command));
    }

    /// <summary>
    /// Throws when nothing has that name, which also fails the test.
    /// </summary>
    static bool Active(string name) => Program.Named(name).activeInHierarchy;
    static string Text(string name) => Program.Named(name).GetComponent<Text>().text;
    static string Show(string name) => Program.Do("show " + name);

    // As a new run of the program with these saved prefs.
    static void Begin(params string[] prefs)
    {
        // Time scale and volume are static and outlive scene loads. A previous test can leave the
        // time scale at 0.0001 after a pause or failure.
        Time.timeScale = AudioListener.volume = 1;
        Program.Begin(prefs);
    }

    // Begins and goes on to "gameplay" through LevelPlay.
    static void Play(params string[] prefs)
    {
        Begin(prefs);
        // The half-second wait lets the level panel take over before LevelPlay is pressed. The
        // assert then confirms that "gameplay" (index 1) is loaded.
        Do("click Play", "wait 0.5", "click LevelPlay", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void PlatformTurnsFifteenDegreesASecondWhateverTheFrameRate()
    {
        Begin();
        // The first run is 120 frames of 1/60 s (t from 1/120 while below 2). The second is 10
        // frames of 0.1 s. Three seconds at -15° per second gives -45° whatever the frame length,
        // checked to two decimal places.
        Engine.Run(2, 1 / 60f);
        Engine.Run(1, 1 / 10f);
        Assert.Equal(-45, Program.Named("Platform").transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void BrowsingShowsOneVehicleAtATimeWithItsPriceWhenUnbought()
    {
        Begin("V2L=1");
        // Left on vehicle 0 stays on vehicle 0. Starting from 2, five Rights stop at vehicle 6,
        // and six Lefts return to 0.
        Do("click Left");
        Assert.True(Active("Vehicle0") && Active("Play") && !Active("Lock") && !Active("Buy"));
        Do("click Right");
        Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(i => Active("Vehicle" + i)));
        Assert.Contains("text \"1000\"", Show("Price"));
        Assert.True(Active("Lock") && Active("Buy") && !Active("Play"));
        Do("click Right");
        Assert.True(!Active("Lock") && !Active("Buy") && Active("Play"));
        Do("click Right", "click Right", "click Right", "click Right", "click Right");
        Assert.True(Active("Vehicle6") && Text("Price") == "15000");
        Do(Enumerable.Repeat("click Left", 6).ToArray());
        Assert.True(Active("Vehicle0") && !Active("Vehicle1") && Active("Play") && !Active("Lock"));
        Assert.Contains("text(disabled)", Show("Price"));
    }

    [Fact]
    public void BuyingTakesThePriceOrSaysInsufficient()
    {
        Begin("PlayerCoin=3500");
        // 3500 coins minus the 3000 for vehicle 2 leaves 500, both shown and saved. Vehicle 3
        // costs 5000 and is refused. Its pref stays unset, so GetInt reads 0.
        Do("click Right", "click Right", "click Buy");
        Assert.Equal("500", Text("Coins"));
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal(1, PlayerPrefs.GetInt("V2L"));
        Assert.True(!Active("Lock") && !Active("Buy") && Active("Play"));

        Do("click Right", "click Buy");
        Assert.True(Active("Insufficient") && Active("Lock") && Active("Buy"));
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal(0, PlayerPrefs.GetInt("V3L"));
        Do("click Close");
        Assert.False(Active("Insufficient"));
    }

    [Fact]
    public void PlayAndBackSwitchPanelsAfterTheBlackScreen()
    {
        Begin("V1L=1");
        // The waits follow the asserted timeline. The black screen is gone by 0.35 s. After Play
        // the panels are still unchanged at 0.1 s and swapped by 0.25 s, and the black screen is
        // off by 0.55 s.
        Do("wait 0.35");
        Assert.False(Active("BlackScreen"));
        Do("click Right", "click Play", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("SV"));
        Assert.True(Active("BlackScreen") && Active("VehiclePanel") && !Active("LevelPanel"));
        Do("wait 0.15");
        Assert.True(Active("LevelPanel") && !Active("VehiclePanel") && Active("BlackScreen"));
        Do("wait 0.3");
        Assert.False(Active("BlackScreen"));

        Begin();
        Do("click Back", "wait 0.25");
        Assert.True(Active("MainPanel") && !Active("VehiclePanel"));
    }

    [Fact]
    public void LevelScreenShowsCoinsAndLocksFromTheSavedLock()
    {
        // With lock=3, levels up to 4 are open: Lock4 is hidden, Level4's button is enabled, and
        // from Level5 on they stay locked. Without the pref, GetInt gives 0 and only Level1 is
        // open.
        Begin("PlayerCoin=6000", "lock=3");
        Do("click Play", "wait 0.6");
        Assert.Equal("6000", Text("Score"));
        Assert.True(!Active("Lock4") && Active("Lock5") && Active("Lock30"));
        Assert.True(Program.Named("Level4").GetComponent<Button>().enabled);
        Assert.False(Program.Named("Level5").GetComponent<Button>().enabled);
        Assert.Matches("^BlackScreen inactive .* alpha 0$", Show("BlackScreen"));

        Begin();
        Do("click Play", "wait 0.6");
        Assert.True(Active("Lock2"));
    }

    [Fact]
    public void ChoosingALevelSavesItsMissionAndLoadsGameplay()
    {
        Begin("lock=3");
        // Level5 is locked, so its click changes nothing. Calling the handler directly with "11"
        // saves nothing either.
        Do("click Play", "wait 0.5", "click Level5");
        Assert.Equal(0, Application.loadedLevel);
        Program.Named("LevelPanel").GetComponent<LevelSelection>().OnClickLevel("11");
        Assert.False(PlayerPrefs.Saved.ContainsKey("SM") || Active("Loading"));

        // Pressing outside a frame leaves the load pending until the end of the next Frame. Level3
        // saves SM 2 with terrain 3.
        Program.Named("Level3").GetComponent<Button>().Press();
        Assert.True(Active("Loading"));
        Assert.Equal(new[] { 2, 3, 0, 0, 1 }, new[] { "SM", "TerrianId", "SnowId", "RainId", "EnvId" }.Select(PlayerPrefs.GetInt));
        Engine.Frame(1 / 60f);
        Assert.Equal(1, Application.loadedLevel);

        Begin("lock=29");
        // Level12 goes through the second handler with "10". It is clicked inside a frame, so
        // gameplay loads within the same command.
        Do("click Play", "wait 0.5", "click Level12");
        Assert.Equal(new[] { 10, 1, 1 }, new[] { "SM", "TerrianId", "RainId" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void LevelPlayLoadsGameplayAndLevelBackShowsVehicles()
    {
        Begin();
        Do("click Play", "wait 0.5", "click LevelBack", "wait 0.25");
        Assert.True(Active("VehiclePanel") && !Active("LevelPanel"));
        Do("click Play", "wait 0.5", "click LevelPlay");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void GameplayStartsTheSavedMissionWithSoundFromSettings()
    {
        // SM=4 activates only Mission4, and Sound=1 mutes the listener. The next Play has no Sound
        // pref and leaves the volume at 1.
        Play("SM=4", "Sound=1");
        Assert.Equal(new[] { 4 }, Enumerable.Range(0, 11).Where(m => Active("Mission" + m)));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Play();
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void TimerCountsDownAndFailsTheMissionOnce()
    {
        Play();
        // The timer starts at 65 and reads 55 after 10 s. By 66 s it has run out, so the failed
        // panel appears and time is slowed to 0.0001.
        Do("wait 10");
        Assert.Equal("55", Text("Time"));
        Assert.False(Active("FailedPanel"));
        Do("wait 56");
        Assert.True(Active("FailedPanel"));
        Assert.Equal(0.0001f, Time.timeScale);
        // Hiding the panel by hand and waiting shows that it is not raised a second time.
        Program.Named("FailedPanel").SetActive(false);
        Do("wait 1");
        Assert.False(Active("FailedPanel"));
    }

    [Fact]
    public void ReachingTheLastStopCompletesTheMission()
    {
        Play("SM=2", "lock=5", "PlayerCoin=100");
        // Stop "2" is not the last one, so nothing completes there. At "3": earning 5000, 65 - 5 =
        // 60 s left, 100 + 5000 = 5100 coins, and lock stays 5.
        Do("wait 5", "drive 2", "wait 0.1");
        Assert.False(Active("CompletePanel"));
        Do("drive 3", "wait 0.1");
        Assert.True(Active("CompletePanel") && Active("NextBtn"));
        Assert.Equal("5000", Text("Earning"));
        Assert.Equal("60", Text("TimeLeft"));
        Assert.Equal(5100, PlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal(5, PlayerPrefs.GetInt("lock"));
        Assert.Equal(0.0001f, Time.timeScale);

        // Completing mission 10 raises lock to 11, and no Next button is offered after the last
        // mission.
        Play("SM=10", "lock=5");
        Do("drive 3", "wait 0.1");
        Assert.Equal(11, PlayerPrefs.GetInt("lock"));
        Assert.True(Active("CompletePanel") && !Active("NextBtn"));
    }

    [Fact]
    public void NextStartsTheNextMissionAndRestartReplaysIt()
    {
        Play("SM=3");
        // Next activates Mission4 and saves SM 4. Its timer reads 69 one second later, and Restart
        // replays it.
        Do("drive 3", "wait 0.1", "click NextBtn", "wait 1");
        Assert.True(!Active("Mission3") && Active("Mission4") && !Active("CompletePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("69", Text("Time"));
        Assert.Equal(4, PlayerPrefs.GetInt("SM"));
        Do("click Restart", "wait 0.1");
        Assert.True(Active("Mission4") && !Active("Mission3"));
    }

    [Fact]
    public void PauseAllButStopsTheGameAndResumeGoesOn()
    {
        Play();
        // At a time scale of 0.0001, twenty seconds advance the game only 0.002 s. The timer stays
        // at 65 and P2 barely leaves x = 6.
        Do("click PauseBtn", "wait 20");
        Assert.True(Active("PausePanel"));
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal("65", Text("Time"));
        Assert.True(Program.Named("P2").transform.position.x > 5.5f);
        Do("click Resume");
        Assert.False(Active("PausePanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartReplaysTheSavedMissionAndMainMenuShowsTheCoins()
    {
        Play("SM=6", "PlayerCoin=1000");
        // Restart resets the timer to 65. Finishing then earns 5000, so the menu shows 1000 +
        // 5000.
        Do("wait 5", "click Restart", "wait 0.1");
        Assert.True(Active("Mission6"));
        Assert.Equal("65", Text("Time"));
        Do("drive 3", "wait 0.1", "click MainMenu");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal("6000", Text("Coins"));
    }

    [Fact]
    public void PassengersWalkToTheBusAndRideInTheNextSeat()
    {
        Play("SM=0");
        // After 3 s both passengers are seated. Driving to stop "2" at (0, 0, 100) puts P1 on
        // Seat0 at (0, 1, 100), and P2 on the next seat.
        Do("wait 3", "drive 2");
        Assert.StartsWith("P1 active pos (0.0, 1.0, 100.0) rot (0.0, 0.0, 0.0) parent Seats anim SitDown,SitIdle", Show("P1"));
        Assert.Equal(Program.Named("Seat1").transform.position.z, Program.Named("P2").transform.position.z);
        Assert.Contains("anim SitDown,SitIdle", Show("P2"));
        Assert.Equal(2, Passanger.PassCounter);

        // The next mission's passengers board while the last one's still ride: they take the seats after them.
        Play("SM=2");
        Do("wait 3", "drive 3", "wait 0.1", "click NextBtn", "drive 1", "wait 4");
        Assert.Equal(new[] { 0f, -1, -2, -3 }, Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Passanger>() != null).Select(o => o.transform.position.z));
    }

    [Fact]
    public void APassengerGetsOffAtItsStopOnceTheBoardingWindowIsOver()
    {
        Play("SM=0");
        // P1 is still seated 11 s after reaching its stop and has stood up by 13 s, which drops
        // the counter to 1. It is still standing at 18 s and by 21 s is back on the ground and
        // idle. P2 rides on toward "3".
        Do("wait 3", "drive 2", "wait 11");
        Assert.Contains("parent Seats", Show("P1"));
        Do("wait 2");
        Assert.Contains("parent - anim SitIdle,StandUp", Show("P1"));
        Assert.Equal(1, Passanger.PassCounter);
        Do("wait 5");
        Assert.EndsWith("parent - anim SitIdle,StandUp", Show("P1"));
        Do("wait 3");
        Assert.StartsWith("P1 active pos (0.0, 0.0, 100.0) rot (0.0, 0.0, 0.0) parent - anim Idle", Show("P1"));
        Assert.Contains("parent Seats", Show("P2"));
    }

    [Fact]
    public void RiderTakesTheNextSeatOfItsOwnCountAndIsFrozen()
    {
        // The rider counts with its own static counter. It takes Seat0 at (0, 1, 0) and ends with
        // every constraint flag set.
        Play("SM=1");
        Do("wait 3");
        Assert.StartsWith("Rider active pos (0.0, 1.0, 0.0) rot (0.0, 0.0, 0.0) parent Seats anim SitDown,SitIdle", Show("Rider"));
        Assert.Equal(1, passangerC.PassCounter);
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation,
            Program.Named("Rider").GetComponent<Rigidbody>().constraints);
    }
}
