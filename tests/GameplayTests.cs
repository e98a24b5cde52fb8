/*
 * Plays career and free-ride levels through the host and checks the rules of a round. These are
 * which level and luggage load, the countdown timer and when parking completes a level. They also
 * cover how best times, medals and unlocked levels are kept, the time-up video offer, pausing, and
 * the buttons that move between scenes. Shown reads which of the first five children of a luggage
 * object are active, one per luggage kind, so a single true marks the load on board.
 */
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
    static bool[] Shown(string luggage) => Enumerable.Range(0, 5).Select(i => Find(luggage).transform.GetChild(i).gameObject.activeSelf).ToArray();

    [Fact]
    public void LoadingHidesTheBannerThenLoadsGameplay()
    {
        Enter("MainMenu.ControlsHandling Play", "ModeSelection.ControlsHandling Next");
        // Select loads scene 4, and the printed text must show the banner hidden before the
        // rewarded video for scene 5 is loaded.
        string printed = Enter("LevelSelection.ControlsHandling Select");
        Assert.Contains("ConsoliAds: banner hidden\nConsoliAds: rewarded video loaded for scene 5", printed);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void CareerStartsTheChosenLevel()
    {
        // StartLevel(2) sets saved progress to 2 first, so Select opens level 2. That level puts
        // the truck at x 200 with the luggage at index 2 on both cab and trailer.
        Assert.Contains("GameAnalytics: Start Level 2", StartLevel(2));
        Assert.Null(Find("level_1"));
        Assert.NotNull(Find("level_2"));
        Assert.Equal(new Vector3(200, 0, 0), Find("truck").transform.position);
        bool[] pipes = { false, false, true, false, false };
        Assert.Equal(pipes, Shown("cab_luggage"));
        Assert.Equal(pipes, Shown("trailer_luggage"));
        // The level's timer starts at 01:59 and counts down with game time, so after ten seconds
        // it shows 01:49.
        Assert.Equal("01:59", Find<Text>("Time").text);
        Enter("wait 10");
        Assert.Equal("01:49", Find<Text>("Time").text);
    }

    [Theory]
    [InlineData(5, CarryLuggage.Logs)]
    [InlineData(7, CarryLuggage.None)]
    public void FreeRideSpawnsWithRandomLuggageAndNoTimer(int seed, CarryLuggage luggage)
    {
        // The wait lets free mode take effect before the seed is fixed, so the luggage drawn when
        // Next loads the level depends only on the seed: seed 5 gives Logs and seed 7 none.
        Enter("MainMenu.ControlsHandling Play", "ModeSelection.ControlsHandling Free", "wait 0.1");
        Random.InitState(seed);
        Enter("ModeSelection.ControlsHandling Next");
        Assert.Equal(4, Application.loadedLevel);
        Assert.Null(Find("Time"));
        // Free ride shows no Time text and starts the truck at z 400 rather than a level's
        // position.
        Assert.Equal(new Vector3(0, 0, 400), Find("truck").transform.position);
        Assert.Equal(luggage, GamePlayInfo.instance.current_luggage);
        Assert.Equal(Enumerable.Range(0, 5).Select(i => i == (int)luggage).ToArray(), Shown("cab_luggage"));
    }

    [Fact]
    public void ParkingSlowlyCompletesTheLevel()
    {
        StartLevel(0);
        // Parking while still moving after five seconds of throttle does not complete the level.
        Enter("SingleControl.VelocityInput 1", "wait 5", "ParkingHandling.OnTriggerStay cab", "wait 0.1");
        Assert.Null(Find("complete"));

        // After the handbrake and two seconds at rest, parking completes the level about 5 + 0.1 +
        // 2 = 7.1 seconds in. That gives a time of 00:07 and a best time between 7 and 7.2.
        string printed = Enter("SingleControl.HandBrake", "wait 2", "ParkingHandling.OnTriggerStay cab", "wait 0.1");
        Assert.NotNull(Find("complete"));
        Assert.Null(Find("parking_area"));
        Assert.Equal("level_complete", Find<AudioSource>("music").last_played.name);
        Assert.Contains("GameAnalytics: Complete Level 0", printed);
        Assert.Equal("00:07", Find<Text>("game_over_time").text);
        Assert.InRange(DataStorage.instance.BestTime(0), 7, 7.2f);
        Assert.Equal(2, DataStorage.instance.Medals(0));
        Assert.All(GamePlayInfo.instance.time_manager.stars, star => Assert.True(star.activeSelf));
        Assert.Equal(1, DataStorage.instance.Level());
    }

    [Fact]
    public void ReplaysKeepTheBestAndTheLastLevelShowsTheFinalPanel()
    {
        // Level 0's record is set to 2 medals and 30 seconds first, so the slower replays below
        // must not overwrite it.
        DataStorage.instance.Medals(0, 2);
        DataStorage.instance.BestTime(0, 30);
        Enter("DataStorage.Level 1", "MainMenu.ControlsHandling Play", "ModeSelection.ControlsHandling Next",
            "LevelSelection.LevelSelect 0", "LevelSelection.ControlsHandling Select");
        // Parking at about 50 seconds lights the second star but not the third.
        Enter("wait 50", "ParkingHandling.OnTriggerStay cab");
        Assert.True(GamePlayInfo.instance.time_manager.stars[1].activeSelf);
        Assert.False(GamePlayInfo.instance.time_manager.stars[2].activeSelf);
        // The level is restarted and run past its limit, the video buys more time, and parking
        // then lights only the first star.
        Enter("GameManager.ControlsHandling Restart", "wait 70", "GameManager.ControlsHandling WatchVideo", "wait 1", "ParkingHandling.OnTriggerStay cab");
        Assert.NotNull(Find("complete"));
        Assert.True(GamePlayInfo.instance.time_manager.stars[0].activeSelf);
        Assert.False(GamePlayInfo.instance.time_manager.stars[1].activeSelf);
        // Neither worse result replaces the record, and progress stays at 1 because level 0 was a
        // replay.
        Assert.Equal(2, DataStorage.instance.Medals(0));
        Assert.Equal(30, DataStorage.instance.BestTime(0));
        Assert.Equal(1, DataStorage.instance.Level());

        Enter("GameManager.ControlsHandling Home");
        // Level 9 ends on the final panel instead of complete and leaves progress at 9.
        StartLevel(9);
        Enter("ParkingHandling.OnTriggerStay cab");
        Assert.NotNull(Find("final"));
        Assert.Null(Find("complete"));
        Assert.Equal(9, DataStorage.instance.Level());
    }

    [Fact]
    public void TimeUpOffersAVideoOrFails()
    {
        StartLevel(0);
        // Level 0's timer starts at 00:59, so after 61 seconds it has run out; the offer appears
        // and the cab's RigidbodyPause holds it still.
        Enter("wait 61");
        Assert.NotNull(Find("rewarded"));
        Assert.True(Find<RigidbodyPause>("cab").pause);

        // Taking the video closes the offer, frees the cab and resets the timer, which reads 01:59
        // one second later.
        Enter("GameManager.ControlsHandling WatchVideo", "wait 1");
        Assert.Null(Find("rewarded"));
        Assert.False(Find<RigidbodyPause>("cab").pause);
        Assert.Equal("01:59", Find<Text>("Time").text);

        // Running out again and declining the video fails the level, which brings the fail panel,
        // its music and analytics event, and a silent brake until Ok.
        Enter("wait 120");
        string printed = Enter("GameManager.ControlsHandling CancelVideo");
        Assert.Null(Find("rewarded"));
        Assert.NotNull(Find("fail"));
        Assert.Equal("level_fail", Find<AudioSource>("music").last_played.name);
        Assert.Contains("GameAnalytics: Fail Level 0", printed);
        Assert.Equal(0, Find<AudioSource>("brake").volume);

        Enter("GameManager.ControlsHandling Ok");
        Assert.Null(Find("fail"));
        // Ok restores the brake to a third of the default sound slider of 0.5.
        Assert.Equal(0.5f / 3, Find<AudioSource>("brake").volume);
    }

    [Fact]
    public void PauseFreezesTheGameUntilResumed()
    {
        StartLevel(0);
        Assert.Contains("ConsoliAds: interstitial 4", Enter("GameManager.ControlsHandling Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("pause"));
        Assert.Equal(0, Find<AudioSource>("brake").volume);
        // At time scale 0, five seconds of waiting leave the timer at 00:59; after Resume the same
        // wait takes it to 00:54.
        Enter("wait 5");
        Assert.Equal("00:59", Find<Text>("Time").text);

        Enter("GameManager.ControlsHandling Resume", "wait 5");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("pause"));
        Assert.Equal(0.5f / 3, Find<AudioSource>("brake").volume);
        Assert.Equal("00:54", Find<Text>("Time").text);

        // Help also stops time, and closing it and then the objective panel brings the scale back
        // to 1.
        Enter("GameManager.ControlsHandling Help");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("help"));
        Enter("GameManager.ControlsHandling HelpCancel", "GameManager.ControlsHandling ObjectiveOk");
        Assert.Null(Find("help"));
        Assert.Null(Find("objective"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RateRestartNextAndHomeButtons()
    {
        StartLevel(3);
        // ActivePanel 5 opens the rate panel. Dismiss closes it without a rating, while Rate opens
        // the store link and records a rating of 1.
        Enter("GameManager.ActivePanel 5", "GameManager.ControlsHandling Dismiss");
        Assert.Null(Find("rate"));
        Enter("GameManager.ActivePanel 5");
        Assert.Contains("OpenURL market://details?id=game", Enter("GameManager.ControlsHandling Rate"));
        Assert.Null(Find("rate"));
        Assert.Equal(1, DataStorage.instance.Rating());

        // Restart reloads gameplay scene 4 with level 3's timer of 02:29; Next returns to level
        // selection, scene 2, with the current level moved on to 4.
        Enter("wait 1", "GameManager.ControlsHandling Restart");
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal("02:29", Find<Text>("Time").text);
        Enter("GameManager.ControlsHandling Next");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(4, DataStorage.instance.current_level);
        // Home from gameplay goes straight to the main menu, scene 0.
        Enter("LevelSelection.ControlsHandling Select", "GameManager.ControlsHandling Home");
        Assert.Equal(0, Application.loadedLevel);
    }
}
