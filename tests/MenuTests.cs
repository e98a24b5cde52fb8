/*
 * Works the main menu, mode selection and level selection through the host from a fresh install,
 * where the deleted prefs file leaves the defaults in place. It checks the volume sliders and
 * their prefs, the help, exit and rate dialogs and their links, and the ads printed at start. It
 * also covers removing ads, unlocking free ride, and which levels saved progress opens, locks, or
 * lets a rewarded video unlock.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void VolumeSlidersSaveAndSetTheirSources()
    {
        Enter("MainMenu.ControlsHandling Setting");
        // With no prefs saved, both sliders start at 0.5.
        Assert.Equal(0.5f, Find<Slider>("music_slider").value);
        Assert.Equal(0.5f, Find<Slider>("sound_slider").value);

        // Each slider value is set and then its handler called; the handler stores the value under
        // Music or Sound and sets the matching menu source.
        Enter("MainMenu.music_slider 0.2", "MainMenu.MusicVolume", "MainMenu.sound_slider 0.7", "MainMenu.Soundvolume");
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.2f, Find<AudioSource>("music").volume);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(0.7f, Find<AudioSource>("sound").volume);
    }

    [Fact]
    public void MenuDialogsLinksAndAds()
    {
        // started holds what the boot in the GameTest constructor printed: the first interstitial
        // and banner, both numbered 0, and analytics set up.
        Assert.Contains("ConsoliAds: interstitial 0", started);
        Assert.Contains("ConsoliAds: banner 0", started);
        Assert.Contains("GameAnalytics: initialized", started);

        Enter("MainMenu.ControlsHandling Help");
        Assert.NotNull(Find("help"));
        Enter("MainMenu.ControlsHandling HelpCancel");
        Assert.Null(Find("help"));
        // Exit asks first with an exit panel and the next interstitial, numbered 1; Cancel closes
        // it.
        Assert.Contains("ConsoliAds: interstitial 1", Enter("MainMenu.ControlsHandling Exit"));
        Assert.NotNull(Find("exit"));
        Enter("MainMenu.ControlsHandling Cancel");
        Assert.Null(Find("exit"));

        Assert.Contains("OpenURL market://details?id=game", Enter("MainMenu.ControlsHandling Rate"));
        Assert.Contains("OpenURL market://search?q=pub:developer", Enter("MainMenu.ControlsHandling MoreApp"));
        Enter("MainMenu.ControlsHandling Play");
        Assert.Equal(1, Application.loadedLevel);
        // Back returns to the main menu, where Quit raises PlayerLoop.quit, the flag that ends the
        // Settle and Run loops.
        Enter("ModeSelection.ControlsHandling Back", "MainMenu.ControlsHandling Quit");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void RemoveAdsIsRefusedUnpaidAndHidesOnceSaved()
    {
        // Button.Press fires the remove-ads button's click; with isRemoveAds cleared by GameTest,
        // the store refuses and the button stays.
        Assert.Contains("the store refused RemoveAds", Enter("Button.Press", "wait 1"));
        Assert.NotNull(Find("remove_ads"));

        // With RemoveAds set to 1 before Restart, the new start prints no interstitial or banner
        // and the button is gone.
        PlayerPrefs.SetInt("RemoveAds", 1);
        string printed = Restart();
        Assert.DoesNotContain("interstitial", printed);
        Assert.DoesNotContain("banner", printed);
        Assert.Null(Find("remove_ads"));
    }

    [Fact]
    public void FreeRideUnlocksThroughARewardedVideo()
    {
        Enter("MainMenu.ControlsHandling Play");
        Assert.Equal(0, DataStorage.instance.current_mode);
        Assert.Equal("mode_button_1", Find<Image>("career").sprite.name);

        // Next on the locked free mode keeps scene 1 loaded; a tenth of a second later the mode is
        // 1, the lock is gone and the button images swap.
        Enter("ModeSelection.ControlsHandling Free", "ModeSelection.ControlsHandling Next");
        Assert.Equal(1, Application.loadedLevel);
        Enter("wait 0.1");
        Assert.Equal(1, DataStorage.instance.current_mode);
        Assert.Null(Find("lock"));
        Assert.Equal("mode_button_0", Find<Image>("career").sprite.name);
        Assert.Equal("mode_button_3", Find<Image>("free").sprite.name);

        // Back on career, Next moves on to level selection, scene 2.
        Enter("ModeSelection.ControlsHandling Career", "ModeSelection.ControlsHandling Next");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void SavedProgressDecidesWhichLevelsPlay()
    {
        // Saved progress is level 2 with one medal on level 1. So level 1 shows a yellow star,
        // level 2 shows the pressed image as current, and levels 3 and 4 each show a different
        // child active.
        Enter("DataStorage.Level 2", "DataStorage.Medals 1 1", "MainMenu.ControlsHandling Play", "ModeSelection.ControlsHandling Next");
        Transform[] level = { null, Find<Transform>("level_1"), Find<Transform>("level_2"), Find<Transform>("level_3"), Find<Transform>("level_4") };
        Assert.True(level[1].GetChild(1).gameObject.activeSelf);
        Assert.Equal("yellow_star", level[1].GetChild(1).GetChild(0).GetComponent<Image>().sprite.name);
        Assert.False(level[2].GetChild(1).gameObject.activeSelf);
        Assert.Equal("level_1", level[1].GetComponent<Image>().sprite.name);
        Assert.Equal("level_pressed_2", level[2].GetComponent<Image>().sprite.name);
        Assert.True(level[3].GetChild(2).gameObject.activeSelf);
        Assert.False(level[3].GetChild(3).gameObject.activeSelf);
        Assert.True(level[4].GetChild(3).gameObject.activeSelf);

        // LevelSelect 1 moves the pressed image from level 2 to level 1.
        Enter("LevelSelection.LevelSelect 1");
        Assert.Equal("level_pressed_1", level[1].GetComponent<Image>().sprite.name);
        Assert.Equal("level_2", level[2].GetComponent<Image>().sprite.name);

        // Select on level 4, past saved progress, keeps scene 2 loaded.
        Enter("LevelSelection.LevelSelect 4", "LevelSelection.ControlsHandling Select");
        Assert.Equal(2, Application.loadedLevel);

        // Choosing level 3, one past progress, prints rewarded video 2. A tenth of a second later
        // progress is 3, level 3 drops child 2, and level 4 swaps child 3 for child 2.
        Assert.Contains("ConsoliAds: rewarded video 2", Enter("LevelSelection.LevelSelect 3", "wait 0.1"));
        Assert.Equal(3, DataStorage.instance.Level());
        Assert.Equal("level_pressed_3", level[3].GetComponent<Image>().sprite.name);
        Assert.False(level[3].GetChild(2).gameObject.activeSelf);
        Assert.True(level[4].GetChild(2).gameObject.activeSelf);
        Assert.False(level[4].GetChild(3).gameObject.activeSelf);

        // Back from level selection returns to mode selection, scene 1.
        Enter("LevelSelection.ControlsHandling Back");
        Assert.Equal(1, Application.loadedLevel);
    }
}
