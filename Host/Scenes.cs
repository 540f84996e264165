// The host's scenes, built in code in place of Unity's scene files: the objects, names, tags and serialized
// fields that the scripts look up. Art, sounds and mixer snapshots are blank named placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    public const string MoreGamesUrl = "https://example.com/more-games";

    public static void Splash()
    {
        Add<AdsManager>(Make("AdsManager"));
        Add<AdInitialization>(Make("AdInitialization"), new
        {
            AppId = "test-app",
            BannerIdTopLeft = "test-banner-top-left",
            BannerIdTopRight = "test-banner-top-right",
            BannerIdBottomLeft = "test-banner-bottom-left",
            BannerIdBottomRight = "test-banner-bottom-right",
            HeyzapId = "test-heyzap",
            InterstitialId = "test-interstitial",
            InterstitialId_2nd = "test-interstitial-2nd",
            loadingtime = 6f
        });
        var splash = Add<global::Splash>(Make("Splash"));
        Button("MainMenu", splash.gameObject, splash.OnLoadMainMenu);
        var panel = Add<AdShow>(Make("AdPanel"));
        // Eleven buttons under AdPanel. The button variable is declared inside the loop, so each
        // listener hands AdsCall its own button's object.
        foreach (var name in "ShowInterstitial ShowBanner1 ShowBanner2 ShowBanner3 ShowBanner4 HideBanner1 HideBanner2 HideBanner3 HideBanner4 Splash Heyzap".Split(' '))
        {
            var button = Button(name, panel.gameObject, null);
            button.onClick.AddListener(() => panel.AdsCall(button.gameObject));
        }
    }

    public static void MainMenu()
    {
        var manager = Make("MainMenuManager");
        var audio = Add<AudioSource>(manager);
        var menu = Add<MainMenuManager>(manager);
        var canvas = Make("Canvas", rect: true);

        var main = Make("MainScene", canvas, rect: true);
        Button("Play", main, menu.onStart);
        var sound = Button("Sound", main, menu.onSound);
        Button("MoreGames", main, () => menu.onMoreGames(MoreGamesUrl));

        // QuitGame, HeliSelection and LevelSelection start inactive, so at first only Play, Sound
        // and MoreGames can be clicked.
        var quit = Make("QuitGame", canvas, active: false, rect: true);
        Button("Yes", quit, menu.OnYes);
        Button("No", quit, menu.OnNo);

        var heliSelection = Make("HeliSelection", canvas, active: false, rect: true);
        var previous = Button("Previous", heliSelection, menu.showPreviousHelicopter);
        Button("Next", heliSelection, menu.showNextHelicopter);
        var nextHeliCopter = Button("NextHeliCopter", heliSelection, menu.OnNextHeliCopter);
        var purchase = Button("Purchase", heliSelection, menu.purchaseHelicopter);
        var battle = Button("Battle", heliSelection, menu.OnBattle);
        Button("Back", heliSelection, menu.OnHeliSelectionBack);

        var levelSelection = Make("LevelSelection", canvas, active: false, rect: true);
        for (int level = 1; level <= 10; level++)
        {
            // A copy is needed because the for variable is shared by all iterations. Without it,
            // every listener would see the final value 11 instead of its own level.
            int chosen = level;
            Button(level.ToString(), levelSelection, () => menu.OnLevelSelection(chosen)).gameObject.AddComponent<MenuStars>();
        }
        var levelBack = Button("LevelBack", levelSelection, menu.onLevelSelectionBack);

        var container = Make("HelicopterContainer");
        for (int i = 0; i < 3; i++)
        {
            // Only Choice0 starts active.
            Make("Choice" + i, container, active: i == 0);
        }
        // Each property name must match a MainMenuManager field exactly as spelled there, or Set
        // throws MissingFieldException. The three prices line up with the three Choice objects and
        // HelicopterObjs, with the first helicopter free.
        Set(menu, new
        {
            _heliSelection = Named<AudioMixerSnapshot>("HeliSelection"),
            _otherSounds = Named<AudioMixerSnapshot>("OtherSounds"),
            _onClickSound = Named<AudioClip>("Click"),
            _soundSprites = new[] { Named<Sprite>("SoundOff"), Named<Sprite>("SoundOn") },
            _soundButton = sound.GetComponent<Image>(),
            _mainScene = main,
            _levelSelectionScene = levelSelection,
            _heliSelectionScene = heliSelection,
            _nextButton = nextHeliCopter.gameObject,
            _previousButton = previous.gameObject,
            _lockedIcon = Make("LockedIcon", heliSelection, rect: true),
            _helicopterPriceText = Text("Price", heliSelection),
            _currentCashText = Text("Cash", heliSelection),
            _helicopterPrices = new[] { 0, 3000, 5000 },
            _helicopterContainer = container.transform,
            _purchaseButton = purchase.gameObject,
            _levelSelectionContainer = levelSelection,
            _levelSelectionBack = levelBack.gameObject,
            _battle = battle,
            _loading = Make("Loading", canvas, active: false, rect: true),
            _quitGame = quit,
            _localAudioSource = audio,
            Miscellenoussound = Make("MiscellaneousSound", active: false),
            HelicopterObjs = Enumerable.Range(0, 3).Select(i => Make("Helicopter" + i, active: false)).ToArray()
        });
    }

    /// <summary>
    /// Level n's prefab has this many units, and each one must fall to win it.
    /// </summary>
    public static int Units(int level)
    {
        // Integer division: level 1 gives 2, level 2 gives 2, level 3 gives 3 and level 10 gives
        // 6. The same count sets the number of units built, CentralMind's target and the objective
        // text.
        return (level + 3) / 2;
    }

    public static void Gameplay()
    {
        // The ten levels and the Blip are built under this inactive root, so none of them is
        // active in the scene as built.
        var prefabs = Make("Prefabs", active: false);
        var blip = Make("Blip", prefabs, rect: true);
        Add<Blip>(blip);

        var manager = Make("Gamemanager", tag: "Gamemanager");
        var game = Add<Gamemanager>(manager);
        var controls = Add<ControlManager>(manager);

        var rig = Make("Camera Rotation Point");
        // The camera sits 5 up and 20 back from the rotation point it is parented to.
        Make("Main Camera", rig, "MainCamera").transform.localPosition = new Vector3(0f, 5f, -20f);
        // Three helicopters, all tagged Player and all built inactive.
        var helicopters = Enumerable.Range(0, 3).Select(i => Make("Helicopter" + i, rig, "Player", false)).ToArray();
        foreach (var helicopter in helicopters)
        {
            // With 100 health and 10 per enemy bullet, the tenth hit takes the health to 0 and
            // sends the loss.
            Add<PlayerHealth>(helicopter, new { _health = 100f, _enemyFireDemage = 10f });
            Add<Collider>(helicopter);
        }
        var weapons = Make("Weapons", rig);
        for (int i = 1; i <= 2; i++)
        {
            // The loop builds two of each weapon: a gun muzzle, a bullet system and a small
            // missile with its own Smoke child.
            Add<ParticleSystem>(Make("Gun" + i, weapons, "Gun Muzzle"));
            Weapon(Make("Bullet" + i, weapons, "Bullet"));
            var missile = Make("SmallMissile" + i, weapons, "Small Missile");
            Add<ParticleSystem>(Make("Smoke", missile));
            Weapon(missile);
        }

        var canvas = Make("Canvas", rect: true);
        // The four dialogs start inactive, while the HUD below stays active. Restart and MainMenu
        // appear in several dialogs, and the host's click picks whichever is active.
        var objective = Make("ObjectiveDialog", canvas, active: false, rect: true);
        var objectiveText = Text("Objective", objective);
        Button("StartGame", objective, game.OnStartGame);
        var pause = Make("PauseDialog", canvas, active: false, rect: true);
        Button("Resume", pause, game.OnResume);
        Button("Restart", pause, game.OnRestart);
        Button("MainMenu", pause, game.OnMainMenu);
        var win = Make("WinDialog", canvas, active: false, rect: true);
        var next = Button("Next", win, game.OnNext);
        Button("MainMenu", win, game.OnMainMenu);
        var lose = Make("LoseDialog", canvas, active: false, rect: true);
        Button("Restart", lose, game.OnRestart);
        Button("MainMenu", lose, game.OnMainMenu);

        var hud = Make("HUD", canvas, rect: true);
        Add<MultiRes>(hud, new { _scaleRation = new Vector2(1f, 1f) });
        Button("Pause", hud, game.OnPause);
        Button("Shoot", hud, controls.OnShooting);
        Button("StopShooting", hud, controls.OnStopShooting);
        Button("Missile", hud, controls.OnShootMissile);
        Add<MainCameraSwipe>(Make("SwipeArea", hud, rect: true), new
        {
            _defaultRotationSpeed = 2f,
            _draggedRotationSpeed = 10f,
            _rotationSmoothingFactor = 5f,
            _minYRotation = -60f,
            _maxYRoation = 60f,
            _minXRotation = -20f,
            _maxXRotation = 30f
        });
        var minimap = Make("Minimap", hud, "Minimap", rect: true);
        // A 200 by 200 rect centred on the minimap's origin.
        minimap.GetComponent<RectTransform>().rect = new Rect(-100f, -100f, 200f, 200f);
        Add<Minimap>(minimap, new { _target = rig.transform, _zoomLevel = 0.5f });
        Add<DeadTimeAS>(Make("StartSmoke"), new { LifeTime = 3f });

        // Each array below has one entry per level 1 to 10. For example, level 1 reads "Destroy
        // all 2 enemy units", with 5 small missiles, 2 big ones (2 + 1/2 is 2) and 500 coins.
        // Level 10 has 6 units, 14 and 7 missiles, and 5000 coins.
        var levels = Enumerable.Range(1, 10);
        Set(game, new
        {
            _clickSound = Named<AudioClip>("Click"),
            _dialogSnapShot = Named<AudioMixerSnapshot>("Dialog"),
            _gameplaySnapShot = Named<AudioMixerSnapshot>("Gameplay"),
            _objectiveDialog = objective,
            _objectives = levels.Select(n => "Destroy all " + Units(n) + " enemy units").ToArray(),
            _gameObjectives = objectiveText,
            _levels = levels.Select(n => Level(n, prefabs, blip)).ToArray(),
            _smallMissiles = levels.Select(n => 4 + n).ToArray(),
            _bigMissiles = levels.Select(n => 2 + n / 2).ToArray(),
            _coinsToAdd = levels.Select(n => 500 * n).ToArray(),
            _activateHelicopter = helicopters,
            _winDialog = win,
            _loseDialog = lose,
            _pauseDialog = pause,
            _next = next.gameObject,
            enemycount = Text("KillCount", hud)
        });
        Set(controls, new
        {
            _shootingClip = Named<AudioClip>("Shooting"),
            _smallFireSoundClip = Named<AudioClip>("SmallFire"),
            _shootingInvoke = 0f,
            _shootingRepeat = 0.1f,
            _smallMissileCountUI = Text("MissileCount", hud)
        });
    }

    /// <summary>
    /// A bullet or missile system with its water splash and ground sparks.
    /// </summary>
    private static void Weapon(GameObject weapon)
    {
        // The weapon's own particle system comes first. Its collision handler then gets the splash
        // and sparks systems, which are built as children of the weapon.
        Add<ParticleSystem>(weapon);
        Add<ParticleCollisionHandler>(weapon, new
        {
            _waterSplash = Add<ParticleSystem>(Make("WaterSplash", weapon)),
            _groundSparks = Add<ParticleSystem>(Make("GroundSparks", weapon)),
            _groundExplosionSound = Named<AudioClip>("GroundExplosion")
        });
    }

    private static GameObject Level(int n, GameObject prefabs, GameObject blip)
    {
        var level = Make("Level" + n, prefabs);
        var mind = Make("AI Mind", level, "AI Mind");
        // Both enemy guns carry the Enemy Bullet tag, which is the tag PlayerHealth checks before
        // taking damage.
        var guns = Enumerable.Range(1, 2).Select(i => Add<ParticleSystem>(Make("EnemyGun" + i, mind, "Enemy Bullet"))).ToArray();
        // The target equals the number of units built in the loop below, so the kill that takes
        // the last unit down reaches it.
        Add<CentralMind>(mind, new { _targetsToKill = Units(n), _enemyWeapons = guns });
        for (int i = 1; i <= Units(n); i++)
        {
            var unit = Make("Unit" + i, level);
            // Units spread along x at 40i - 60 (-20, 20, 60 and so on). Odd units sit at z 100 and
            // are Static, while even ones sit at z 400 and are Moving.
            unit.transform.localPosition = new Vector3(40f * i - 60f, 0f, i % 2 == 1 ? 100f : 400f);
            Add<Renderer>(unit);
            var healthBar = Make("HealthBar", unit, rect: true);
            // The health bar floats 4 units above its unit, with a Fill child whose RectTransform
            // is handed over as the bar.
            healthBar.transform.localPosition = new Vector3(0f, 4f, 0f);
            Add<IndependentEnemyUnity>(unit, new
            {
                _enemyPositioning = i % 2 == 1 ? IndependentEnemyUnity.Enemy_Position.Static : IndependentEnemyUnity.Enemy_Position.Moving,
                _playerTag = "Player",
                _explosionParticles = Add<ParticleSystem>(Make("Explosion", unit)),
                _maxHealth = 100f,
                _healthBar = Make("Fill", healthBar, rect: true).GetComponent<RectTransform>(),
                _healthBarTransfrom = healthBar.GetComponent<RectTransform>(),
                _localEnemyStack = Add<EnemyStacks>(unit),
                _explosionSound = Named<AudioClip>("Explosion"),
                _enemyBlip = blip,
                _mapRequied = true,
                _sendDestructionMessage = true
            });
        }
        return level;
    }

    public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true, bool rect = false)
    {
        // A RectTransform is passed as a component type at construction, for UI objects.
        var g = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        g.tag = tag;
        g.SetActive(active);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        return g;
    }

    public static T Add<T>(GameObject g, object fields = null) where T : Component
    {
        var component = g.AddComponent<T>();
        // The fields are written after AddComponent has returned.
        return fields == null ? component : Set(component, fields);
    }

    /// <summary>
    /// Sets serialized fields by name, private ones too, as Unity does when it loads a scene.
    /// </summary>
    public static T Set<T>(T component, object fields) where T : Component
    {
        // Each property of the anonymous object names a field. The lookup uses the compile-time T,
        // and reflection does not return private fields declared in a base class, so only fields
        // of T itself (and public inherited ones) can be set.
        foreach (var property in fields.GetType().GetProperties())
        {
            var field = typeof(T).GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(typeof(T).Name, property.Name);
            // SetValue throws ArgumentException when the value's type does not fit the field,
            // which is why literals such as 6f and arrays of the exact element type are used.
            field.SetValue(component, property.GetValue(fields));
        }
        return component;
    }

    private static Button Button(string name, GameObject parent, Action onClick)
    {
        var g = Make(name, parent, rect: true);
        // Every button gets an Image, so the menu's sound button Image exists and Show can print
        // sprites.
        g.AddComponent<Image>();
        var button = g.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static Text Text(string name, GameObject parent)
    {
        return Make(name, parent, rect: true).AddComponent<Text>();
    }

    private static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        // A blank asset whose only content is its name.
        return new T { name = name };
    }
}
