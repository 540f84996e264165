/*
 * Drives the Gameplay scene through the Session host: each test reaches a level with ToLevel,
 * plays commands with Run, and then checks scene objects, player prefs, time scale, banners and
 * interstitials. The private helpers build on that loop: Fire and KillAll repeat hit and crash
 * commands, Bar reads a unit's health-bar width, and CameraSpot works out the camera's expected
 * point from the pivot. Order matters in most tests, because an ad must be closed before the
 * dialog behind it opens or the game unfreezes.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class GameplayTests : Session
{
    /// <summary>
    /// Sends one "Enemy Bullet" hit to Helicopter0 per shot; in the loss tests below, nine hits
    /// leave the level running and the tenth brings the loss.
    /// </summary>
    private void Fire(int shots)
    {
        for (int i = 0; i < shots; i++)
        {
            Run("hit Helicopter0 \"Enemy Bullet\"");
        }
    }

    /// <summary>
    /// Crashes two missiles into each of Unit1 through UnitN, counting from 1, since two crashes
    /// are what the kill tests need to destroy one unit.
    /// </summary>
    private void KillAll(int units)
    {
        for (int i = 1; i <= units; i++)
        {
            Run("crash Unit" + i + " Missile", "crash Unit" + i + " Missile");
        }
    }

    /// <summary>
    /// Reads the x scale of child 0's first child, which the hit test treats as the health
    /// fraction: one bullet leaves 0.95, and a small missile after it leaves 0.70.
    /// </summary>
    private static float Bar(string unit) => Find(unit).transform.GetChild(0).GetChild(0).localScale.x;

    /// <summary>
    /// Where the Main Camera stands when it orbits the turned pivot.
    /// </summary>
    private static Vector3 CameraSpot()
    {
        var rig = GameObject.Find("Camera Rotation Point").transform;
        // Rotating the camera's local offset by the pivot's rotation and adding the pivot's
        // position ignores any pivot scale; the camera and health-bar tests compare against this
        // point.
        return rig.position + rig.rotation * GameObject.Find("Main Camera").transform.localPosition;
    }

    [Fact]
    public void LevelTenLoadsItsObjectiveHelicopterAndPrefabWithoutNextFrozen()
    {
        // Both prefs are set before the level loads, and the test then expects Helicopter2 rather
        // than Helicopter0 to be the active player.
        PlayerPrefs.SetInt("isHelicopterNo2Purchased", 1);
        PlayerPrefs.SetInt("HelicopterNo", 2);
        ToLevel(10, ads: false);
        Assert.Equal("Destroy all 6 enemy units", Label("Objective"));
        Assert.True(Active("Helicopter2") && !Active("Helicopter0"));
        Assert.True(Active("Level10") && Active("Unit6"));
        // activeSelf checks Next's own flag rather than its hierarchy, so this holds whatever
        // state its parent dialog is in.
        Assert.False(Find("Next").activeSelf);
        Assert.True(Active("ObjectiveDialog"));
        // A time scale of 0 keeps the level frozen behind the objective dialog until StartGame.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Kill : 0 / 6", Label("KillCount"));
    }

    [Fact]
    public void StartGameShowsTheAdFirstThenUnfreezes()
    {
        // With ads on, StartGame shows an interstitial first and records OnStartGame as the
        // pending action; the level stays frozen until close runs that action.
        ToLevel(1, ads: true);
        Run("click StartGame");
        Assert.True(AdShown);
        Assert.Equal("OnStartGame", PlayerPrefs.GetString("AdsSetting"));
        Assert.Equal(0f, Time.timeScale);
        Run("close");
        Assert.False(Active("ObjectiveDialog"));
        Assert.Equal(1f, Time.timeScale);
        // The bottom-left banner is no longer on screen once play begins.
        Assert.DoesNotContain(AdPosition.BottomLeft, Banners);
    }

    [Fact]
    public void PauseShowsTheAdFirstResumeUnfreezesAndRestartReloads()
    {
        ToLevel(1, ads: true);
        // Pause, like StartGame, puts its ad before its dialog, so PauseDialog only opens after
        // close.
        Run("click StartGame", "close", "click Pause");
        Assert.True(AdShown && !Active("PauseDialog"));
        Run("close");
        Assert.True(Active("PauseDialog"));
        Assert.Equal(0f, Time.timeScale);
        Run("click Resume");
        Assert.False(Active("PauseDialog"));
        Assert.Equal(1f, Time.timeScale);
        // Restart after another paused ad reloads Gameplay; the second "scene loaded" line and the
        // reset count for level one's two units show a fresh start.
        Run("click Pause", "close", "click Restart");
        Assert.Equal(2, said.Count(line => line == "scene loaded: Gameplay"));
        Assert.True(Active("ObjectiveDialog"));
        Assert.Equal("Kill : 0 / 2", Label("KillCount"));
    }

    [Fact]
    public void LastKillWinsAfterTheAdAndTheFirstClearUnlocksTheNextLevel()
    {
        ToLevel(1, ads: true);
        // Two crashes kill a unit, so after these three only Unit1 is dead and no ad has appeared
        // yet.
        Run("click StartGame", "close", "crash Unit1 Missile", "crash Unit1 Missile", "crash Unit2 Missile");
        Assert.False(AdShown);
        Run("crash Unit2 Missile");
        Assert.Equal("Kill : 2 / 2", Label("KillCount"));
        // The win ad comes before WinDialog, which opens only on close.
        Assert.True(AdShown && !Active("WinDialog"));
        Run("close");
        Assert.True(Active("WinDialog"));
        // The first clear of level one raises UnlockedLevels from 1, set by ToLevel, to 2 and pays
        // 500 cash.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        // Next goes back to MainMenu with level selection open, level 2 enabled and level 3 still
        // locked.
        Run("click Next");
        Assert.Equal("MainMenu", Scene);
        Assert.True(Active("LevelSelection") && Enabled("2") && !Enabled("3"));
    }

    [Fact]
    public void ReplayingAClearedLevelGivesNothing()
    {
        // With level 2 already unlocked, clearing level one is a replay: the unlock count stays at
        // 2 and Cash stays at GetInt's default of 0.
        PlayerPrefs.SetInt("UnlockedLevels", 2);
        ToLevel(1, ads: false);
        Run("click StartGame");
        KillAll(2);
        Assert.True(Active("WinDialog"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void EnemyFireLosesOnceAfterTheAdAndMainMenuGoesBackToTheSplash()
    {
        ToLevel(2, ads: true);
        Run("click StartGame", "close");
        // Nine hits leave the player alive and the tenth brings the loss ad.
        Fire(9);
        Assert.False(AdShown);
        Fire(1);
        Assert.True(AdShown);
        Run("close");
        Assert.True(Active("LoseDialog"));
        // Further hits after the loss show no second ad, so the loss happens only once.
        Fire(5);
        Assert.False(AdShown);
        // MainMenu from the lose dialog loads the Splash scene, not MainMenu.
        Run("click MainMenu");
        Assert.Equal("Splash", Scene);
    }

    [Fact]
    public void LossWhileHeyzapHasAnAdShowsItsIncentivizedAdInstead()
    {
        ToLevel(1, ads: true);
        Run("click StartGame", "close");
        // With both Heyzap ad kinds marked fetched, the loss takes the incentivized path instead:
        // no Google interstitial, no LoseDialog, and isfailed left false.
        Heyzap.HZInterstitialAd.fetched = Heyzap.HZIncentivizedAd.fetched = true;
        Fire(10);
        Assert.Contains("ad: Heyzap incentivized ad shown", said);
        Assert.False(AdShown || Active("LoseDialog") || Gamemanager.isfailed);
    }

    [Fact]
    public void GunsFireWithTheirSoundAndMissilesAlternateUntilNoneAreLeft()
    {
        ToLevel(1, ads: false);
        // show writes the object tree into said, so the lines asserted next are its rendering of
        // Gamemanager's sound and each gun muzzle's particles.
        Run("click StartGame", "click Shoot", "show");
        Assert.Contains("sound: Shooting", said);
        Assert.Contains("  Gamemanager [Gamemanager] (sound Shooting)", said);
        Assert.Contains("      Gun1 [Gun Muzzle] (particles playing, 0 held)", said);
        Assert.Contains("      Gun2 [Gun Muzzle] (particles playing, 0 held)", said);
        // said is cleared so the next show is checked on its own.
        said.Clear();
        Run("click StopShooting", "show");
        Assert.DoesNotContain(said, line => line.Contains("playing") || line.Contains("(sound"));
        Run("click Missile");
        // Missiles alternate between launchers starting with SmallMissile1, and the count starts
        // at 5: six clicks fire five, ending at 3 and 2 with the label at 0.
        Assert.Equal((1, 0), (Particles("SmallMissile1").particleCount, Particles("SmallMissile2").particleCount));
        Assert.Equal("4", Label("MissileCount"));
        Run("click Missile", "click Missile", "click Missile", "click Missile", "click Missile");
        Assert.Equal("0", Label("MissileCount"));
        Assert.Equal((3, 2), (Particles("SmallMissile1").particleCount, Particles("SmallMissile2").particleCount));
    }

    [Fact]
    public void HitsWearUnitsDownAndAUnitDiesOnceAtZeroHealth()
    {
        ToLevel(1, ads: false);
        // Entering Unit1 starts both enemy guns.
        Run("click StartGame", "enter Unit1");
        Assert.True(Particles("EnemyGun1").isPlaying && Particles("EnemyGun2").isPlaying);
        Run("click Pause", "click Restart", "click StartGame", "hit Unit2 Bullet");
        Assert.Equal(0.95f, Bar("Unit2"), 3);
        Assert.True(Particles("EnemyGun1").isPlaying);
        // EnemyGun1 is stopped by hand so the next check shows that a small-missile hit, unlike
        // the bullet hit, does not set it playing.
        Particles("EnemyGun1").Stop();
        Run("hit Unit2 \"Small Missile\"");
        Assert.Equal(0.70f, Bar("Unit2"), 3);
        Assert.False(Particles("EnemyGun1").isPlaying);
        Run("crash Unit1 Missile", "crash Unit1 Missile");
        var unit = GameObject.Find("Unit1");
        // A dead unit turns black, plays its second child's particles, loses its minimap blip (two
        // become one) and counts once.
        Assert.Equal(Color.black, unit.GetComponent<Renderer>().material.color);
        Assert.True(unit.transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(1, GameObject.Find("Minimap").transform.childCount);
        Assert.Equal("Kill : 1 / 2", Label("KillCount"));
        // A third crash on the dead unit adds no kill, and three seconds later the unit is
        // deactivated.
        Run("crash Unit1 Missile", "wait 3");
        Assert.Equal("Kill : 1 / 2", Label("KillCount"));
        Assert.False(unit.activeSelf);
    }

    [Fact]
    public void SeenUnitsAreTargetedOnceAndTheirHealthBarFacesTheCamera()
    {
        ToLevel(1, ads: false);
        // Seeing Unit1 twice still leaves a single entry in _renderedTargets.
        Run("click StartGame", "drag 3000 900", "wait 1", "seen Unit1", "seen Unit1");
        var unit = GameObject.Find("Unit1");
        Assert.Same(unit.transform, Targeting._renderedTargets.Single().Value);
        var bar = unit.transform.GetChild(0);
        // The bar's forward is compared with the unit direction to the camera on x and z; for
        // example, an offset of (3, 0, 4) has length 5 and expects x 0.6 and z 0.8.
        var toCamera = CameraSpot() - bar.position;
        float length = MathF.Sqrt(toCamera.x * toCamera.x + toCamera.y * toCamera.y + toCamera.z * toCamera.z);
        Assert.Equal(toCamera.z / length, bar.forward.z, 3);
        Assert.Equal(toCamera.x / length, bar.forward.x, 3);
        // unseen removes the unit from the targets again.
        Run("unseen Unit1");
        Assert.Empty(Targeting._renderedTargets);
    }

    [Fact]
    public void MinimapBlipsFollowTheUnitsPinnedToItsEdgeAndTurnWithThePlayer()
    {
        ToLevel(1, ads: false);
        Run("click StartGame");
        var map = GameObject.Find("Minimap").transform;
        // At start, Unit1's blip sits near (-10, 50), half of its offset of 20 left and 100 ahead,
        // and the second blip is held at y 100.
        var near = map.GetChild(0).localPosition;
        Assert.InRange(near.x, -10.5f, -9.5f);
        Assert.InRange(near.y, 49.5f, 50.5f);
        Assert.Equal(100f, map.GetChild(1).localPosition.y);
        Run("drag 100 0", "wait 3");
        // Unit1 lies 20 left and 100 ahead of the pivot; the map turns it by the pivot's heading.
        var heading = GameObject.Find("Camera Rotation Point").transform.forward;
        float turn = MathF.Atan2(heading.x, heading.z), sin = MathF.Sin(turn), cos = MathF.Cos(turn);
        // The offset is rotated by the heading angle and halved; with a turn of 0 this gives the
        // starting (-10, 50).
        float x = 0.5f * (-20f * cos - 100f * sin), y = 0.5f * (-20f * sin + 100f * cos);
        var blip = map.GetChild(0).localPosition;
        // The drag has to turn the view far enough for x to pass -20, so a zero turn fails here
        // even though the range checks would hold.
        Assert.True(blip.x < -20f);
        Assert.InRange(blip.x, x - 0.5f, x + 0.5f);
        Assert.InRange(blip.y, y - 0.5f, y + 0.5f);
    }

    [Fact]
    public void CameraDriftsThenDragsWithinItsLimits()
    {
        ToLevel(1, ads: false);
        Run("click StartGame", "wait 1");
        var rig = GameObject.Find("Camera Rotation Point").transform;
        // Without input the pivot drifts, giving forward a positive x within one second.
        Assert.True(rig.forward.x > 0.01f);
        // The oversized drag pushes past both limits, and after settling the camera sits on the
        // pivot's orbit point in x and z.
        Run("drag 10000 -10000", "wait 5");
        var camera = GameObject.Find("Main Camera").transform.position;
        Assert.Equal(0f, (camera - CameraSpot()).x, 3);
        Assert.Equal(0f, (camera - CameraSpot()).z, 3);
        // Dividing forward.x by the cosine of the pitch gives the sine of the yaw, which stops at
        // 60 degrees; forward.y shows the pitch stopping at 20 degrees.
        Assert.Equal(MathF.Sin(60f * Mathf.Deg2Rad), rig.forward.x / MathF.Cos(MathF.Asin(rig.forward.y)), 2);
        Assert.Equal(MathF.Sin(20f * Mathf.Deg2Rad), rig.forward.y, 2);
    }

    [Fact]
    public void BulletsAndMissilesSplashOnWaterAndSparkOnGroundWithSoundForMissilesOnly()
    {
        ToLevel(1, ads: false);
        Run("hit Bullet1 Water");
        // maxParticles is 1000 on the effect that fired and 0 on the other, so each hit picks
        // either the water splash or the ground sparks.
        Assert.Equal((1000, 0), (Particles("WaterSplash").maxParticles, Particles("GroundSparks").maxParticles));
        Run("hit Bullet1 Ground");
        Assert.Equal((0, 1000), (Particles("WaterSplash").maxParticles, Particles("GroundSparks").maxParticles));
        // Bullets play no one-shot sound, while a missile hitting ground plays GroundExplosion.
        Assert.Null(Find("Bullet1").GetComponent<AudioSource>().oneShot);
        Run("hit SmallMissile1 Ground");
        Assert.Equal("GroundExplosion", Find("SmallMissile1").GetComponent<AudioSource>().oneShot.name);
    }

    [Fact]
    public void ExplosionPlaysAtItsTargetThenFreesItself()
    {
        var explosion = Scenes.Make("Explosion");
        var pool = Scenes.Add<ExplosionPool>(explosion);
        // The pool leaves the object inactive, so activating it below is what moves it to
        // setTargetPosition and plays the fire.
        Assert.False(explosion.activeSelf);
        var fire = Scenes.Add<ParticleSystem>(Scenes.Make("Fire", explosion));
        // The pool's fields are set by name before activation so they are already in place when it
        // runs.
        Scenes.Set(pool, new { _particleDActivationTime = 1f, _localParticleSystem = fire });
        pool.setTargetPosition = new Vector3(5f, 0f, 7f);
        explosion.SetActive(true);
        Assert.Equal(new Vector3(5f, 0f, 7f), explosion.transform.position);
        Assert.True(fire.isPlaying && !pool._particleAvailibility);
        // With _particleDActivationTime at 1 second, 1.1 seconds is long enough for it to
        // deactivate, mark itself available and reset its local position.
        Run("wait 1.1");
        Assert.False(explosion.activeSelf);
        Assert.True(pool._particleAvailibility);
        Assert.Equal(Vector3.zero, explosion.transform.localPosition);
    }

    [Fact]
    public void GameplayFitsTheScreenAndCleansUpItsShortLivedObjects()
    {
        ToLevel(1, ads: false);
        // The HUD keeps x at 1 and scales y by 1920/1080, about 1.78.
        Assert.Equal(new Vector3(1f, 1920f / 1080f, 0f), Find("HUD").transform.localScale);
        // StartSmoke still exists 2.9 seconds after start and is gone by 3.1; Engine.Objects no
        // longer lists it, so it is destroyed rather than hidden.
        Run("click StartGame", "wait 2.9");
        Assert.True(Active("StartSmoke"));
        Run("wait 0.2");
        Assert.DoesNotContain(Engine.Objects, g => g.name == "StartSmoke");
    }
}
