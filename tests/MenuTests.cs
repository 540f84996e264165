/*
 * Plays the Splash and MainMenu scenes through the Session host: each test begins on the splash,
 * most reach the menu with Menu, then click buttons and check active panels, ads, banners, audio
 * and prefs. With ads left on, each menu action waits behind an interstitial that close dismisses,
 * while Menu(ads: false) lets buttons act at once. The last test calls the Functions range mapping
 * directly.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Session
{
    [Fact]
    public void SplashSetsUpTheAdsShowsTheSecondInterstitialThenLoadsTheMenu()
    {
        // The splash puts up four banners, one in each corner in this order.
        Assert.Equal(new[] { AdPosition.TopLeft, AdPosition.TopRight, AdPosition.BottomLeft, AdPosition.BottomRight }, Banners);
        Assert.True(AdsManager.Instance.isInterstitialLoaded() && AdsManager.Instance.isInterstitialLoaded_2nd());
        Assert.Contains("ad: Heyzap started", said);
        // Nothing is shown at 3.9 seconds, and by 4.1 seconds the second interstitial, not the
        // first, is on screen.
        Run("wait 3.9");
        Assert.False(AdShown);
        Run("wait 0.2");
        Assert.Equal("test-interstitial-2nd", InterstitialAd.onScreen.Single().adUnitId);
        // The scene changes between 5.8 and 6.1 seconds even though the ad is never closed.
        Run("wait 1.7");
        Assert.Equal("Splash", Scene);
        Run("wait 0.3");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void AdPanelShowsAndHidesBannersReloadsTheSplashAndShowsAds()
    {
        // Hiding banners 1 and 4 leaves top-right and bottom-left, and showing 1 again brings
        // top-left back.
        Run("click HideBanner1", "click HideBanner4");
        Assert.Equal(new[] { AdPosition.TopRight, AdPosition.BottomLeft }, Banners);
        Run("click ShowBanner1");
        Assert.Contains(AdPosition.TopLeft, Banners);
        // Heyzap with nothing fetched only reports that; Splash reloads the splash scene, yet a
        // single AdsManager remains afterwards.
        Run("click Heyzap", "click Splash", "wait 0.1");
        Assert.Contains("ad: Heyzap interstitial not fetched", said);
        Assert.Equal(2, said.Count(line => line == "scene loaded: Splash"));
        Assert.Single(Engine.Objects, g => g.GetComponent<AdsManager>() != null);
        Run("click ShowInterstitial");
        Assert.True(AdShown);
        Run("close");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MenuActionsShowALoadedAdFirstAndResumeWhenItCloses()
    {
        Menu();
        // With a loaded ad, Play shows it and stores Play as the pending action; close then runs
        // it, resets AdsSetting to None and leaves a fresh interstitial loaded.
        Run("click Play");
        Assert.True(AdShown);
        Assert.Equal("Play", PlayerPrefs.GetString("AdsSetting"));
        Assert.False(Active("HeliSelection"));
        Run("close");
        Assert.True(Active("HeliSelection"));
        Assert.Equal("None", PlayerPrefs.GetString("AdsSetting"));
        Assert.True(AdsManager.Instance.isInterstitialLoaded());
        Run("click Back", "close");
        Assert.True(Active("MainScene"));
        // Escape also waits behind an ad before the quit prompt opens.
        Run("key Escape", "close");
        Assert.True(Active("QuitGame"));
        // Each click here is followed by close for its ad.
        Run("click No", "click Play", "close", "click Battle", "close");
        Assert.True(Active("LevelSelection"));
        Run("click LevelBack", "close");
        Assert.True(Active("HeliSelection"));
    }

    [Fact]
    public void WithoutAdsMenuButtonsChangeScreensAtOnce()
    {
        Menu(ads: false);
        Run("click Play");
        Assert.False(AdShown);
        Assert.True(Active("HeliSelection") && Active("MiscellaneousSound") && !Active("MainScene"));
        // Play also switches the audio mixer to the HeliSelection snapshot.
        Assert.Equal("HeliSelection", AudioMixerSnapshot.current.name);
        Run("click Back");
        Assert.True(Active("MainScene") && !Active("HeliSelection"));
        Run("click Play", "click Battle");
        Assert.True(Active("LevelSelection"));
        // The bottom-left banner shows on level selection and goes away when leaving it.
        Assert.Contains(AdPosition.BottomLeft, Banners);
        Run("click LevelBack");
        Assert.True(Active("HeliSelection"));
        Assert.DoesNotContain(AdPosition.BottomLeft, Banners);
    }

    [Fact]
    public void SoundButtonTogglesThePrefTheVolumeAndTheSprite()
    {
        Menu();
        // Each click flips the pref and the listener volume between 0 and 1 and swaps the sprite.
        Run("click Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundOff", Find("Sound").GetComponent<Image>().sprite.name);
        Run("click Sound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("SoundOn", Find("Sound").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void EscapeOpensAndClosesTheQuitPromptAndYesQuits()
    {
        Menu(ads: false);
        Run("key Escape");
        Assert.True(Active("QuitGame"));
        // A second Escape closes the prompt again.
        Run("key Escape");
        Assert.False(Active("QuitGame"));
        Run("key Escape", "click No");
        Assert.False(Active("QuitGame"));
        Run("key Escape", "click Yes");
        Assert.True(Engine.quitting);
        Assert.Contains("quit", said);
    }

    [Fact]
    public void MoreGamesOpensTheLink()
    {
        Menu();
        Run("click MoreGames");
        Assert.Contains("opened URL: " + Scenes.MoreGamesUrl, said);
    }

    [Fact]
    public void HelicopterChoiceWrapsAroundAndLocksUnboughtOnes()
    {
        Menu(ads: false);
        // Next from helicopter 0 shows helicopter 1, priced 3000 and locked, so Battle is disabled
        // and clicking it opens nothing.
        Run("click Play", "click Next");
        Assert.True(Active("Helicopter1") && !Active("Helicopter0"));
        Assert.Equal("3000", Label("Price"));
        Assert.True(Active("LockedIcon") && Active("Purchase") && !Enabled("Battle"));
        Run("click Battle");
        Assert.False(Active("LevelSelection"));
        // Two more clicks of Next wrap from helicopter 2 back to 0, and Previous from 0 wraps to
        // 2.
        Run("click Next", "click Next");
        Assert.True(Active("Helicopter0"));
        Assert.Equal("FREE", Label("Price"));
        Assert.True(Enabled("Battle") && !Active("LockedIcon"));
        Run("click Previous");
        Assert.True(Active("Helicopter2"));
        Assert.Equal("5000", Label("Price"));
        // Browsing does not change the saved choice.
        Assert.Equal(0, PlayerPrefs.GetInt("HelicopterNo"));
        // NextHeliCopter moves from Choice0 to Choice2 in two steps and hides itself on the last
        // one.
        Run("click NextHeliCopter", "click NextHeliCopter");
        Assert.True(Active("Choice2") && !Active("Choice0"));
        Assert.False(Active("NextHeliCopter"));
    }

    [Fact]
    public void PurchaseTakesTheCashOnlyWhenThereIsEnough()
    {
        PlayerPrefs.SetInt("Cash", 4000);
        Menu(ads: false);
        // With 4000 cash, Previous lands on helicopter 2 at 5000, which costs too much, so Cash
        // stays and Battle stays disabled.
        Run("click Play", "click Previous", "click Purchase");
        Assert.Equal(4000, PlayerPrefs.GetInt("Cash"));
        Assert.False(Enabled("Battle"));
        // A second Previous reaches helicopter 1 at 3000, leaving 1000 cash and making it the
        // chosen helicopter.
        Run("click Previous", "click Purchase");
        Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("$1000", Label("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("HelicopterNo"));
        Assert.True(Enabled("Battle") && !Active("Purchase") && !Active("LockedIcon"));
    }

    [Fact]
    public void LevelSelectionLoadsAnUnlockedLevelAfterTheLoadingScreen()
    {
        Menu();
        Run("click Play", "close", "click Battle", "close");
        Assert.False(Enabled("2"));
        // Level 1 shows the Loading panel and an ad and saves Level as 1; Gameplay loads between
        // 2.8 and 3.1 seconds even with the ad still open.
        Run("click 1");
        Assert.True(Active("Loading") && AdShown);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Run("wait 2.8");
        Assert.Equal("MainMenu", Scene);
        Run("wait 0.3");
        Assert.Equal("Gameplay", Scene);
    }

    [Fact]
    public void SplashAndResolutionKeepTheScreenAwakeAndTheSplashButtonOpensTheMenu()
    {
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Run("click MainMenu");
        Assert.Equal("MainMenu", Scene);
        // After the setting is reset, a newly added Resolution sets the screen to never sleep
        // again on the next frame and loads MainMenu a second time.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Scenes.Add<Resolution>(Scenes.Make("Resolution"));
        Run("wait 0");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(2, said.Count(line => line == "scene loaded: MainMenu"));
    }

    [Fact]
    public void FunctionsMapValuesIntoARangeAndBack()
    {
        // In this case 15 in the range 10 to 20 maps to (15 - 10) / (20 - 10) = 0.5, and 0.5 maps
        // back to 10 + 0.5 * 10 = 15.
        Assert.Equal(0.5f, Functions.normalizaValue(15f, 10f, 20f));
        Assert.Equal(15f, Functions.dNormalizeValue(0.5f, 10f, 20f));
    }
}
