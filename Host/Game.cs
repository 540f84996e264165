// The host: does Unity's part for the game's scripts and no more. It builds the three scenes in code
// (Scenes), runs frames of 1/30 s and takes typed commands, one a line, in place of taps.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public static void Main()
    {
        Engine.Report = Console.WriteLine;
        Start();
        string line;
        // Reading stops when Engine.quitting is set or when input runs out, so piping a file of
        // commands ends the run at its last line.
        while (!Engine.quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// A fresh engine and ad stand-ins, the build list registered, and the splash scene loaded and started.
    /// </summary>
    public static void Start()
    {
        // Clearing the engine, both ad lists and the Heyzap flags lets Start be called again for a
        // fresh game.
        Engine.Reset();
        BannerView.onScreen.Clear();
        InterstitialAd.onScreen.Clear();
        Heyzap.HZInterstitialAd.fetched = Heyzap.HZIncentivizedAd.fetched = false;
        // The registration order gives the build indices: Splash is 0, MainMenu 1 and Gameplay 2,
        // which is why LoadScene(0) below opens the splash.
        Engine.AddScene("Splash", Scenes.Splash);
        Engine.AddScene("MainMenu", Scenes.MainMenu);
        Engine.AddScene("Gameplay", Scenes.Gameplay);
        SceneManager.LoadScene(0);
        // One frame runs before any command is read.
        Engine.Frame();
    }

    /// <summary>
    /// One command, then one frame.
    /// </summary>
    public static void Run(string line)
    {
        // A quoted run counts as one word with its quotes trimmed, so `hit Helicopter0 "Enemy
        // Bullet"` gives hit, Helicopter0 and Enemy Bullet. Trim also strips stray quotes from the
        // ends of bare words.
        var words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        // A blank line does nothing and runs no frame.
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            // Do returns null when the command took effect and otherwise a message saying why it
            // did not.
            string complaint = Do(words[0], words.Skip(1).ToArray());
            if (complaint != null)
            {
                Engine.Report(complaint);
            }
        }
        catch (Exception e)
        {
            // As in Unity's console: a script's exception is reported and the game goes on.
            Engine.Report("error: " + e.Message);
        }
        // The frame runs even after a complaint or an exception, so every non-blank line advances
        // the game by exactly one frame.
        Engine.Frame();
    }

    private static string Do(string command, string[] args)
    {
        // The first argument, or an empty string when there is none, so lookups by name fail with
        // a message rather than a null.
        string name = args.FirstOrDefault() ?? "";
        // While an interstitial is on screen, only the input commands are refused. wait, close,
        // show and the message commands still work.
        if (InterstitialAd.onScreen.Count > 0 && (command == "click" || command == "key" || command == "drag"))
        {
            return "an ad covers the screen: close it first";
        }
        switch (command)
        {
            case "wait":
                if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    return "usage: wait SECONDS";
                }
                // Starting at 1 leaves the last frame to Run, so the total is round(seconds /
                // step). For example, wait 1 at 1/30 s runs 29 frames here and 1 in Run, 30 in
                // all. A zero or negative wait still gets Run's one frame.
                for (int i = 1; i < Math.Round(seconds / Engine.step); i++)
                {
                    Engine.Frame();
                }
                return null;
            case "click":
                // The same name can belong to several buttons, such as MainMenu in the pause, win
                // and lose dialogs. Only active objects count, and the first match in
                // Engine.Objects order with a Button is taken.
                var button = Engine.Objects.Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    return "no active button " + name;
                }
                if (!button.interactable)
                {
                    return name + " is not interactable";
                }
                button.onClick.Invoke();
                return null;
            case "key":
                if (!Enum.TryParse(name, out KeyCode key))
                {
                    return "unknown key " + name;
                }
                // The key is not handed to any script here. It is left in Input.pressed for the
                // scripts to read through Input.
                Input.pressed = key;
                return null;
            case "drag":
                // The first active object with a drag handler takes the swipe. Begin and end are
                // called only when that handler also implements them, and all three get the same
                // single delta.
                var swipe = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<IDragHandler>()).FirstOrDefault(h => h != null);
                if (swipe == null || args.Length < 2 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                    || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                {
                    return "usage: drag DX DY, on a screen with a swipe area";
                }
                var data = new PointerEventData { delta = new Vector2(dx, dy) };
                (swipe as IBeginDragHandler)?.OnBeginDrag(data);
                swipe.OnDrag(data);
                (swipe as IEndDragHandler)?.OnEndDrag(data);
                return null;
            case "close":
                // The newest ad on the list is closed first, so stacked interstitials close in
                // reverse order of showing.
                var ad = InterstitialAd.onScreen.LastOrDefault();
                if (ad == null)
                {
                    return "no ad on screen";
                }
                ad.Close();
                return null;
            case "show":
                Show();
                return null;
            case "hit":
            case "crash":
            case "enter":
            case "seen":
            case "unseen":
                var target = GameObject.Find(name);
                if (target == null)
                {
                    return "no active object " + name;
                }
                // The tag is checked only after the target is found, so a missing target is
                // reported before a missing tag.
                if ((command == "hit" || command == "crash") && args.Length < 2)
                {
                    return "usage: " + command + " NAME TAG";
                }
                switch (command)
                {
                    case "hit":
                        // For example, `hit Helicopter0 "Enemy Bullet"` costs a helicopter 10
                        // health as Scenes sets it up, so the tenth such hit sends the loss.
                        target.SendMessage("OnParticleCollision", Tagged(args[1]));
                        break;
                    case "crash":
                        target.SendMessage("OnCollisionEnter", new Collision { gameObject = Tagged(args[1]) });
                        break;
                    case "enter":
                        var player = GameObject.FindGameObjectWithTag("Player");
                        if (player == null)
                        {
                            return "no player here";
                        }
                        // The trigger is given the Collider of the object found with the Player
                        // tag, which Scenes adds to each helicopter.
                        target.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
                        break;
                    default:
                        target.SendMessage(command == "seen" ? "OnBecameVisible" : "OnBecameInvisible");
                        break;
                }
                return null;
            default:
                return "unknown command " + command + " (wait, click, key, drag, hit, crash, enter, seen, unseen, close, show)";
        }
    }

    /// <summary>
    /// An active object with the tag, or one made for this frame alone.
    /// </summary>
    private static GameObject Tagged(string tag)
    {
        var other = GameObject.FindGameObjectWithTag(tag);
        if (other == null)
        {
            // Destroyed as soon as it is made: as in Unity, the destruction takes effect only
            // after the current frame's updates, so the SendMessage that follows still gets a live
            // object.
            other = new GameObject(tag) { tag = tag };
            UnityEngine.Object.Destroy(other);
        }
        return other;
    }

    private static void Show()
    {
        var scene = SceneManager.GetActiveScene();
        Engine.Report("scene " + scene.buildIndex + " " + scene.name + ", time scale " + Time.timeScale);
        Engine.Report("banners: " + string.Join(", ", BannerView.onScreen.Select(b => b.position + " " + b.size.Width + "x" + b.size.Height)));
        Engine.Report("ad on screen: " + (InterstitialAd.onScreen.LastOrDefault()?.adUnitId ?? "none"));
        // Only root objects are listed here. Their children follow through the recursion, indented
        // under them.
        foreach (var root in Engine.Objects.Where(g => g.transform.parent == null).ToList())
        {
            Show(root, 1);
        }
        Engine.Report("prefs: " + string.Join(", ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)));
    }

    private static void Show(GameObject g, int depth)
    {
        // An inactive object is left out together with its whole subtree, even where children are
        // active themselves.
        if (!g.activeSelf)
        {
            return;
        }
        // Indented two spaces per level, so roots, at depth 1, start two spaces in.
        var line = new StringBuilder(new string(' ', depth * 2) + g.name);
        if (g.tag != "Untagged")
        {
            line.Append(" [" + g.tag + "]");
        }
        var text = g.GetComponent<Text>();
        if (text != null)
        {
            line.Append(" \"" + text.text + "\"");
        }
        var button = g.GetComponent<Button>();
        if (button != null)
        {
            line.Append(button.interactable ? " (button)" : " (button, not interactable)");
        }
        var image = g.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            line.Append(" sprite " + image.sprite.name);
        }
        var particles = g.GetComponent<ParticleSystem>();
        // A particle system is listed only while it plays or still holds particles.
        if (particles != null && (particles.isPlaying || particles.particleCount > 0))
        {
            line.Append(" (particles" + (particles.isPlaying ? " playing, " : ", ") + particles.particleCount + " held)");
        }
        foreach (var sound in g.components.OfType<AudioSource>().Where(a => a.isPlaying))
        {
            line.Append(" (sound " + sound.clip?.name + ")");
        }
        // Printed only when the object has a Renderer and its material's colour matches a Color.
        if (g.GetComponent<Renderer>()?.material.colour is Color colour)
        {
            line.Append($" colour ({colour.r}, {colour.g}, {colour.b})");
        }
        // Values left at the defaults (position zero, scale one) are omitted to keep each line
        // short.
        if (g.transform.position != Vector3.zero)
        {
            line.Append(" at " + g.transform.position);
        }
        if (g.transform.localScale != Vector3.one)
        {
            line.Append(" scale " + g.transform.localScale);
        }
        Engine.Report(line.ToString());
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Show(g.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
