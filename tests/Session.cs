using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh (engine, prefs, ad stand-ins and the game's static flags) on the
/// splash scene, and plays it with the host's commands.
/// </summary>
public abstract class Session
{
    protected readonly List<string> said = new List<string>();

    protected Session()
    {
        Gamemanager.afterWin = Gamemanager.iswin = Gamemanager.ispaused = Gamemanager.isfailed = false;
        Engine.Report = said.Add;
        Game.Start();
    }

    /// <summary>
    /// Plays the commands; a script's exception that the host reports fails the test.
    /// </summary>
    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Game.Run(command);
        }
        Assert.DoesNotContain(said, line => line.StartsWith("error:"));
    }

    /// <summary>
    /// The main menu, after the splash and its ad; without ads, both interstitials fail to load from
    /// here on, so every action takes its direct path.
    /// </summary>
    protected void Menu(bool ads = true)
    {
        Run("wait 7", "close");
        if (!ads)
        {
            AdsManager.InterstitialId = AdsManager.InterstitialId_2nd = "";
            AdsManager.Instance.RequestInterstitial();
            AdsManager.Instance.RequestInterstitial_2nd();
        }
    }

    /// <summary>
    /// A level chosen through the menu, behind its objective dialog, each ad on the way closed.
    /// </summary>
    protected void ToLevel(int level, bool ads)
    {
        if (PlayerPrefs.GetInt("UnlockedLevels") < level)
        {
            PlayerPrefs.SetInt("UnlockedLevels", level);
        }
        Menu(ads);
        Run("click Play", "close", "click Battle", "close", "click " + level, "wait 3.5", "close");
    }

    /// <summary>
    /// The active object of that name, else the first one made.
    /// </summary>
    protected static GameObject Find(string name)
    {
        return Engine.Objects.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).First();
    }

    protected static bool Active(string name) => Find(name).activeInHierarchy;
    protected static string Label(string name) => Find(name).GetComponent<Text>().text;
    protected static bool Enabled(string name) => Find(name).GetComponent<Button>().interactable;
    protected static ParticleSystem Particles(string name) => Find(name).GetComponent<ParticleSystem>();
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static bool AdShown => InterstitialAd.onScreen.Count > 0;
    protected static AdPosition[] Banners => BannerView.onScreen.Select(b => b.position).ToArray();
}
