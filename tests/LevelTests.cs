/*
 * Exercises level pieces: an explosive barrel, a grinder, a pressure plate and door, enemy waves,
 * the end-of-level screen and its grading, a gun pedestal, scene changes and menu buttons. Each
 * test adds its objects inside Load, steps frames, and then checks health, score text,
 * PlayerPrefs, the save file or animator state. The theory rows give grading inputs next to the
 * expected letters and points.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void BarrelAtZeroHpExplodesHurtingEachEnemyOnceAndThePlayer()
    {
        EnemyManager barrel = null;
        GameObject striker = null;
        Load(() =>
        {
            striker = Level.Striker(new Vector3(2, 0, 4));
            // At 40 hp the striker dies from the barrel's blast alone, which the 0 hp below shows.
            striker.GetComponent<EnemyManager>().Set("hp", 40f);
            barrel = Dummy(new Vector3(2, 1, 2), "Barrel");
            barrel.tag = "Untagged";
            // Level.Add takes name-value pairs; here they wire the barrel's manager, its explosion
            // prefab and its collider.
            Level.Add<EsplosiveBarrel>(barrel.gameObject, "manager", barrel, "explosionPrefab", Level.Prefab("Explosion"), "collider1", barrel.GetComponent<BoxCollider>());
        });
        // Damage of 50 brings the barrel to zero. One frame later the striker is dead, the player
        // has lost 40, and the barrel component is destroyed.
        barrel.TakeDamage(barrel.transform.position, 50);
        Run(1);
        Assert.Equal(0, striker.GetComponent<EnemyManager>().GetHp());
        Assert.Equal(" +ExplosiveBarrel\n", Shown("scoreText"));
        Assert.Equal(60, player.hp);
        Assert.Null(Find<EsplosiveBarrel>());
    }

    [Fact]
    public void GrinderKillsALivingEnemyForMincedAndKillsThePlayer()
    {
        EnemyManager enemy = null;
        Load(() =>
        {
            var grinder = Level.Obj("Grinder", null, new Vector3(3, 1, 3));
            // The grinder's box spans x from -1 to 7 and z from 2 to 4, so the dummy at (5, 1, 3)
            // starts inside it and is dead right after Load's single frame.
            Level.Box(grinder, new Vector3(8, 2, 2), true);
            Level.Add<Grinder>(grinder);
            enemy = Dummy(new Vector3(5, 1, 3));
        });
        Assert.True(enemy.GetHp() < 0);
        Assert.Equal(60, player.currentScore);
        Assert.Contains("Minced", Shown("scoreText"));
        // Walking for 25 frames at the 1.6 units per 10 frames seen in the player tests carries
        // the player about 4 units forward, into the grinder.
        Run(.5f, KeyCode.W);
        Assert.Equal(0, player.hp);
    }

    [Fact]
    public void BoxOnThePlateHoldsTheDoorOpenAndOffItBothClose()
    {
        Animator plate = null, door = null;
        GameObject box = null;
        Load(() =>
        {
            door = Level.Add<Animator>(Level.Obj("Door"));
            Level.Add<Door>(door.gameObject, "anim", door);
            plate = Level.Add<Animator>(Level.Obj("Plate", null, new Vector3(5, 0, 5)));
            Level.Add<PressurePlate>(plate.gameObject, "toOpen", door.GetComponent<Door>(), "anim", plate);
            // The box rests above the plate at (5, 0, 5); moving it to x 8 below takes it off
            // again.
            box = Wall("Box", new Vector3(5, .7f, 5), Vector3.one);
            box.tag = "Boite";
        });
        Run(1.2f);
        Assert.Equal(true, plate.parameters["Down"]);
        Assert.Equal(true, door.parameters["Found"]);
        box.transform.position = new Vector3(8, .7f, 5);
        Run(2);
        Assert.Equal(false, plate.parameters["Down"]);
        Assert.Equal(false, door.parameters["Found"]);
    }

    [Fact]
    public void WavesSpawnOneByOneFollowEachOtherAndTheDoorOpensAfterTheLast()
    {
        EnemyManager last = null;
        Animator door = null;
        Load(() =>
        {
            // This dummy is the only member of the second wave.
            last = Dummy(new Vector3(0, 1, 12));
            var waves = Find<WaveManager>();
            var second = Level.Add<Wave>(Level.Obj("Wave 2"), "enemiesOftheWave", new[] { last }, "spawnParticle", Level.Prefab("Spawn"));
            // The level's own first wave comes before the added one.
            waves.Set("waves", new[] { Find<Wave>(), second });
            door = Level.Add<Animator>(Level.Obj("Door"));
            Level.Add<OpenWhenAllAreKilled>(door.gameObject, "managers", new[] { waves }.ToList(), "anim", door);
        });
        // Walking forward starts the first wave; its strikers then appear one at a time, one after
        // 5 more frames and a second after 3 more.
        Run(.7f, KeyCode.W);
        Run(5);
        Assert.Single(Object.FindObjectsOfType<EnemyManager>());
        Run(3);
        var strikers = Object.FindObjectsOfType<EnemyManager>();
        Assert.Equal(2, strikers.Length);
        foreach (var striker in strikers)
        {
            striker.TakeDamage(striker.transform.position, 50);
        }
        Run(.3f);
        // Once the first wave is dead, the second wave's dummy is active in the hierarchy.
        Assert.True(last.gameObject.activeInHierarchy);
        last.TakeDamage(last.transform.position, 50);
        Run(5);
        // Killing the last wave's enemy removes the wave manager and opens the door.
        Assert.Null(Find<WaveManager>());
        Assert.True(door.GetCurrentAnimatorStateInfo(0).IsName("Open"));
    }

    [Fact]
    public void EndOfLevelSavesAtCheckpointZeroStopsTimeGradesAndPays()
    {
        Load();
        // Two kills of 40 each, then the end screen's style fill is set to 50 before the player is
        // moved to z 20.
        player.AddScore(Texts("Kill\n"), 40);
        player.AddScore(Texts("Kill\n"), 40);
        var screen = Find<EndLevelScreen>().Set("styleFillAmount", 50f);
        player.transform.position = new Vector3(0, 1, 20);
        Run(1);
        // Reaching the end freezes time, writes a save holding z 20, grades A, S, S and adds 600
        // both to Points and to TotalPoints.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("\"z\": 20", File.ReadAllText(Application.dataPath + "/playerSave.txt"));
        Assert.Equal(new[] { "A", "S", "S" }, new[] { "styleNote", "timeNote", "killNote" }.Select(n => screen.Get<Text>(n).text));
        Assert.Equal("Total : +600", screen.Get<Text>("moneyGained").text);
        Assert.Equal(600, PlayerPrefs.GetFloat("Points"));
        Assert.Equal(600, PlayerPrefs.GetFloat("TotalPoints"));
        Assert.Equal("40", screen.Get<Text>("styleText").text);
        // The end area removes itself once it has been used.
        Assert.Null(Find<EndOfLevelArea>());
    }

    [Theory]
    [InlineData(0, 0, 0, "P", "S", "P", 700)]
    [InlineData(20, 130, 1, "D", "B", "C", 330)]
    [InlineData(100, 359, 3, "S", "E", "S", 130)]
    [InlineData(80, 60, 1.6f, "A", "A", "A", 496)]
    [InlineData(60, 180, 1.2f, "B", "C", "B", 272)]
    [InlineData(40, 240, .2f, "C", "D", "E", 142)]
    public void GradesStyleTimeAndKillsAndTheirBonus(float score, float time, float kills, string style, string timeNote, string killNote, float points)
    {
        Load();
        player.currentScore = score;
        player.totalLevelTime = time;
        player.killNumber = kills;
        var screen = Find<EndLevelScreen>();
        // AddMoney is called directly, so the grading runs without walking to the end area.
        screen.AddMoney();
        Assert.Equal(new[] { style, timeNote, killNote }, new[] { "styleNote", "timeNote", "killNote" }.Select(n => screen.Get<Text>(n).text));
        Assert.Equal(points, PlayerPrefs.GetFloat("Points"), 3);
    }

    [Fact]
    public void PedestalPutsTheFirstOfAllGunsInTheFirstSlotAndIsGone()
    {
        GameObject pedestal = null, shown = null;
        Load(() =>
        {
            var area = Level.Obj("GunPedestal", null, new Vector3(0, 1, 2));
            // The pedestal's trigger box is a unit cube 2 units ahead, which 10 frames of walking
            // reach.
            Level.Box(area, Vector3.one, true);
            pedestal = Level.Obj("Pedestal", area.transform);
            shown = Level.Obj("Gun", area.transform);
            Level.Add<givePlayerGuns>(area, "pedestal", pedestal, "gun", shown);
        });
        // Kept so the test can check that the replaced gun is destroyed.
        GameObject old = player.guns[0];
        Run(.2f, KeyCode.W);
        Assert.True(old == null && pedestal == null && shown == null);
        // The revolver is instantiated into slot 0 and parented to the player's camera.
        Assert.Equal("Revolver(Clone)", player.guns[0].name);
        Assert.Same(Camera, player.guns[0].transform.parent);
    }

    [Fact]
    public void SceneChangesRemoveThePlayerForSceneZeroResetItForAnotherAndTheTriggerLoadsItsScene()
    {
        SceneChanger changer = null;
        Load(() => changer = Level.Add<SceneChanger>(Level.Obj("Changer"), "toload", 1));
        player.hp = 50;
        // ChangeScene(0) leaves health alone, and two frames later the player object is gone.
        changer.ChangeScene(0);
        Assert.Equal(50, player.hp);
        Run(2);
        Assert.True(player == null);
        player = Find<PlayerManager>();
        player.hp = 50;
        // LoadNextScene restores 100 hp at once, and the scene switch completes a frame later.
        Find<SceneChanger>().LoadNextScene();
        Assert.Equal(100, player.hp);
        Run(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // A trigger exit 2 units ahead; walking into it loads scene 1 again.
        Load(() => Level.Box(Level.Add<SceneChanger>(Level.Obj("Exit", null, new Vector3(0, 1, 2)), "toload", 1).gameObject, Vector3.one, true));
        Run(.2f, KeyCode.W);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MenuButtonsDeletePrefsButVolumesQuitAndResumeTime()
    {
        Load(() => Level.Add<SceneChanger>(Level.Obj("Menu")));
        var menu = Find<SceneChanger>();
        PlayerPrefs.SetFloat("MasterSound", 30);
        PlayerPrefs.SetFloat("Points", 500);
        player.SavePlayer(player.transform.position);
        menu.DeletePlayerPrefs();
        // DeletePlayerPrefs zeroes Points and sets music and mouse sensitivity to 100 but keeps
        // master volume at 30; it also empties the save file.
        Assert.Equal(new[] { 30f, 100f, 100f, 0f }, new[] { "MasterSound", "MusicSound", "Mouse Sensi", "Points" }.Select(k => PlayerPrefs.GetFloat(k)));
        Assert.Equal("", File.ReadAllText(Application.dataPath + "/playerSave.txt"));
        Time.timeScale = 0;
        Cursor.lockState = CursorLockMode.None;
        menu.ResumeTime();
        Assert.True(Time.timeScale == 1 && Cursor.lockState == CursorLockMode.Locked && !Cursor.visible);
        menu.EndApp();
        // EndApp is observed through Host.quit.
        Assert.True(Host.quit);
    }
}
