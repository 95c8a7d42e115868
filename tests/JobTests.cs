/*
 * Drives the example host through xUnit tests, one per game behaviour, by feeding it the commands
 * a player would type and comparing the console lines each command prints. Play builds a fresh
 * Host, which resets the engine's static state, and captures its output. Level brings a run
 * straight into a level with a bus chosen. Timed events are checked against the fixed 0.0625 s
 * frame: the test waits one frame short of the event, then one more, counting the frame each
 * command itself runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in, PlayerPrefs, Menu.bus_counter and the console are shared by every run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the example host from the menu scene, and what each command prints.</summary>
class Play
{
    Host host;
    /// <summary>
    /// Everything printed while the Host was built and the menu's first frame ran.
    /// </summary>
    public readonly string Start;

    public Play()
    {
        // Engine.Reset leaves this static alone, so a bus chosen in an earlier test would
        // otherwise carry over.
        Menu.bus_counter = 0; // as in a new process
        Start = Out(() => host = new Host());
    }

    /// <summary>A level with that bus chosen, a frame past its start, so the clock shows 00:59.</summary>
    public static Play Level(int bus, int index = 3)
    {
        var play = new Play();
        // The bus click loads mode_selection in its own frame; the load replaces it with the
        // level, whose clock starts at 01:00, and one frame later reads 00:59.
        play.Do($"click onclick_bus_{bus}", $"load {index}", "wait 0.0625");
        return play;
    }

    public string Do(params string[] commands) => Out(() => Array.ForEach(commands, host.Do));

    public static string Out(Action run)
    {
        var was = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        // Restored in finally, so a throwing command can't leave the console redirected for later
        // tests.
        try { run(); } finally { Console.SetOut(was); }
        // Trimming and \n line ends keep the expected strings the same on every platform.
        return text.ToString().Trim().ReplaceLineEndings("\n");
    }
}

public class MenuJobs
{
    [Fact]
    public void TheMenuAsksForTheBannerAd() =>
        Assert.Equal("scene menu loaded\nad asked for: banner", new Play().Start);

    [Fact]
    public void EachLinkOpensItsOwnUrl()
    {
        var urls = new Play().Do("click rate_us", "click car_park", "click schl_trip", "click winter_cargo",
            "click facebook", "click twitter", "click instagram").Split('\n');
        // Each click prints one URL line, so seven distinct lines mean no two links share a URL.
        Assert.Equal(7, urls.Distinct().Count());
        Assert.All(urls, url => Assert.StartsWith("open URL: https://", url));
    }

    [Fact]
    public void PlayShowsLoadingForTwoSecondsThenTheBuses()
    {
        var play = new Play();
        Assert.Equal("ad asked for: load\nMENU hidden\nLOADING shown", play.Do("click onclick_play"));
        // The click's own frame plus these 30 frames reach 1.9375 s, one frame short of two
        // seconds.
        Assert.Equal("", play.Do("wait 1.875"));
        Assert.Equal("BUS_SELECTION shown\nLOADING hidden", play.Do("wait 0.0625"));
        Assert.Equal("MENU shown\nBUS_SELECTION hidden", play.Do("click onclick_back_menu"));
    }

    [Fact]
    public void ABusIsKeptAndTheModesOpen()
    {
        var play = new Play();
        play.Do("click onclick_play", "wait 2");
        // The menu changes print in the unloading report, before the load line; Score_mode then
        // moves from its built empty text to 0.
        Assert.Equal("MENU shown\nBUS_SELECTION hidden\nscene mode_selection loaded\nScore_mode text 0",
            play.Do("click onclick_bus_3"));
        Assert.Equal(3, Menu.bus_counter);
    }

    [Fact]
    public void ExitAsksForAnAdNoGoesBackAndYesEndsTheGame()
    {
        var play = new Play();
        Assert.Equal("ad asked for: level complete\nMENU hidden\nEXIT shown", play.Do("click OnCLicl_exit"));
        Assert.Equal("MENU shown\nEXIT hidden", play.Do("click OnCLiclNo"));
        // Main builds a new Host reading this input; the quit on the first line stops the loop
        // before the second line is read.
        Console.SetIn(new StringReader("click OnCLiclYes\nclick rate_us\n"));
        var run = Play.Out(Host.Main);
        Assert.EndsWith("Application.Quit: the game ends", run);
        Assert.DoesNotContain("open URL", run);
    }

    [Fact]
    public void AVolumeButtonSetsTheVolumeAndLightsThatManyBars()
    {
        var play = new Play();
        Assert.Equal("MENU hidden\nSetting shown", play.Do("click onclick_Setting"));
        Assert.Equal("SoundsBar4 hidden\nSoundsBar5 hidden\nSoundsBar6 hidden\nSoundsBar7 hidden\nSoundsBar8 hidden\n" +
            "sound_menu volume 0.3", play.Do("click Button3"));
        Assert.Equal("MENU shown\nSetting hidden", play.Do("click back2_menufrm_sound"));
    }
}

public class ModeJobs
{
    [Fact]
    public void ClearedLevelsShowTheScoreAndUnlockTheirModes()
    {
        var play = Play.Level(1, 7);
        // PlayerPrefs outlive scene loads within a run, so this clear's score is still there when
        // mode_selection is built.
        play.Do("hit clear", "wait 1");
        Assert.Equal("scene mode_selection loaded\nmode2_lock hidden\nScore_mode text 100", play.Do("load mode_selection"));
        play.Do("load 15", "hit clear", "wait 1");
        Assert.Equal("scene mode_selection loaded\nmode2_lock hidden\nmode3_lock hidden\nScore_mode text 200",
            play.Do("load mode_selection"));
    }

    [Fact]
    public void AModeShowsItsLevelsAloneAndBackReturns()
    {
        var play = new Play();
        play.Do("load mode_selection");
        Assert.Equal("MODES hidden\nLEVELS shown\nMODE_1 shown", play.Do("click MODE1_on"));
        Assert.Equal(1, PlayerPrefs.GetInt("mode1"));
        Assert.Equal("MODE_1 hidden\nMODE_3 shown", play.Do("click MODE3_on"));
        Assert.Equal("MODES shown\nLEVELS hidden\nMODE_3 hidden", play.Do("click back_to_mode"));
        Assert.Equal("scene menu loaded\nad asked for: banner", play.Do("click back_to_mode_scene"));
    }

    [Fact]
    public void ALockedModeShowsItsMessageForTwoSeconds()
    {
        var play = new Play();
        play.Do("load mode_selection");
        Assert.Equal("mode3_text shown", play.Do("click mode3_lock_press"));
        Assert.Equal("", play.Do("wait 1.875"));
        // Click frame, 30 frames, then this one: exactly two seconds after the click.
        Assert.Equal("mode3_text hidden", play.Do("wait 0.0625"));
    }
}

public class LevelJobs
{
    [Fact]
    public void TheChosenBusKeepsItsTwoTagGroups()
    {
        var play = new Play();
        play.Do("click onclick_bus_2");
        // Only changes print, so child1, child5 and the buses left hidden don't appear.
        Assert.Equal("scene level3 loaded\nclock text 01:00\nBus2 shown\nchild hidden\nchild2 hidden\nchild3 hidden\n" +
            "child4 hidden\nchild6 hidden\nchild7 hidden", play.Do("load 3"));
        // No bus: none shown, nothing hidden; Pick finds no player, and that error is printed once.
        var none = new Play().Do("load 3", "wait 1");
        Assert.DoesNotMatch("shown|hidden", none);
        // Pick.Update throws on each of the frames with one message, which Engine.Error prints
        // only the first time.
        Assert.Single(none.Split('\n'), line => line.StartsWith("error: NullReferenceException in Pick.Update"));
    }

    [Fact]
    public void TheClockCountsDownAndExpiryFailsWithOneAd()
    {
        var play = Play.Level(1);
        Assert.Equal("clock text 00:58", play.Do("wait 1"));
        // Fifty-nine seconds run the clock down to 00:00, failing the level; a later fail hit must
        // ask for no second ad.
        Assert.Equal("ad asked for: level failed\nfailed shown\ncanvas shown\nplayscreen hidden\nclock text 00:00",
            play.Do("wait 59"));
        Assert.DoesNotContain("ad asked for", play.Do("hit fail", "wait 3"));
    }

    [Fact]
    public void PauseStopsTheClockAndResumeRunsIt()
    {
        var play = Play.Level(1);
        Assert.Equal("ad asked for: pause\npaused shown\ncanvas shown\nplayscreen hidden", play.Do("click pausescrn"));
        // Nothing prints in five seconds, so the clock holds at 00:59 while paused.
        Assert.Equal("", play.Do("wait 5"));
        Assert.Equal("paused hidden\ncanvas hidden\nplayscreen shown", play.Do("click resume"));
        Assert.Equal("clock text 00:58", play.Do("wait 1"));
    }

    [Fact]
    public void ACrashTurnsTheBusRedThenFails()
    {
        var play = Play.Level(4);
        play.Do("hit fail");
        Assert.DoesNotContain("material", play.Do("wait 0.375"));
        // Counting the hit's frame, red appears on the 8th frame, 0.5 s after the hit, and failed
        // on the 48th, at 3 s.
        Assert.Equal("Bus4 material red", play.Do("wait 0.0625"));
        Assert.DoesNotContain("failed", play.Do("wait 2.4375"));
        Assert.StartsWith("ad asked for: level failed\nfailed shown", play.Do("wait 0.0625"));
    }

    [Fact]
    public void TheFinishClearsTheLevelAndWritesItsKey()
    {
        var play = Play.Level(1, 9);
        Assert.Equal("AudioSource clear_sound plays", play.Do("hit clear"));
        Assert.DoesNotContain("cleared", play.Do("wait 0.875"));
        // The hit's frame plus 14 frames is 0.9375 s; the cleared panel shows on the 16th frame,
        // one second after the hit.
        Assert.StartsWith("ad asked for: level complete\ncleared shown\ncanvas shown\nplayscreen hidden", play.Do("wait 0.0625"));
        Assert.Equal((100, 1), (PlayerPrefs.GetInt("GameScore"), PlayerPrefs.GetInt("level7")));
        play.Do("load 10", "hit clear", "wait 1");
        Assert.Equal((200, 0), (PlayerPrefs.GetInt("GameScore"), PlayerPrefs.GetInt("level8")));
    }

    [Fact]
    public void RestartNextAndMenuLoadTheirScenes()
    {
        var play = Play.Level(1, 24);
        Assert.StartsWith("scene level24 loaded", play.Do("click restart"));
        Assert.StartsWith("scene level25 loaded", play.Do("click next"));
        // Index 26 is past the last index the Host registers, so the request fails and loadedLevel
        // stays 25.
        Assert.StartsWith("error: scene with build index 26 is not in the build", play.Do("click next"));
        Assert.Equal(25, Application.loadedLevel);
        Assert.StartsWith("scene menu loaded", play.Do("click menucall"));
    }

    [Fact]
    public void TheParkButtonShowsOnlyInsideTheOpenSquare()
    {
        var play = Play.Level(1);
        // pickPoint sits at x 10, z 10: 8.5 and 11.9 lie within 2 of it, while 8 and 12 lie
        // exactly 2 away and hide the button.
        Assert.Equal("ParkButton shown", play.Do("move 8.5 11.9"));
        Assert.Equal("ParkButton hidden", play.Do("move 8 10"));
        Assert.Equal("ParkButton shown", play.Do("move 10 10"));
        Assert.Equal("ParkButton hidden", play.Do("move 10 12"));
        // Set directly on the live script; with it at 1 the point that showed the button before
        // now prints nothing.
        UnityEngine.Object.FindObjectOfType<Pick>().buttonCounter = 1;
        Assert.Equal("", play.Do("move 10 10"));
    }
}
