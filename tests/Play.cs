/*
 * Shared base for every test class. It resets global state, registers and loads the example level,
 * and steps the Host a fixed .02 seconds per frame with a set of held keys. It also supplies
 * builders for enemies, shots, guns and walls, which wire components through Level.Add's
 * name-value pairs. Tests call the builders inside Load's callback so their objects exist before
 * the first frame. Tests run one at a time because Time, Cursor, PlayerPrefs and Host are static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the example level loaded afresh and runs it as Unity would, frame by frame.
public abstract class Play
{
    /// <summary>
    /// Set by Load to the level's PlayerManager; tests reassign it after a reload or restart
    /// destroys the old one.
    /// </summary>
    protected PlayerManager player;

    // Loads the example level with the test's own objects built into the scene, then runs one frame.
    protected PlayerManager Load(Action extra = null)
    {
        // Resets the static state that an earlier test may have changed.
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.None;
        PlayerPrefs.DeleteAll();
        // A fresh temporary directory per test keeps save files such as playerSave.txt apart.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Host.quit = false;
        // Scene 0 builds the level and then the test's extra objects; scene 1 is the plain level,
        // which the scene-change tests load.
        Host.Register(0, () => { Level.Build(); extra?.Invoke(); });
        Host.Register(1, Level.Build);
        Host.Load(0);
        // One frame lets the scene's objects start before the player is looked up.
        Run(1);
        return player = Find<PlayerManager>();
    }

    /// <summary>
    /// Each frame advances the host by .02 seconds, with the given keys held for the whole call.
    /// </summary>
    protected static void Run(int frames, params KeyCode[] held)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Step(.02f, held);
        }
    }

    /// <summary>
    /// Seconds become frames by rounding, so .7 becomes 35 and 1.5 becomes 75. Run(1) picks the int
    /// overload and is one frame, while Run(1f) is 50.
    /// </summary>
    protected static void Run(float seconds, params KeyCode[] held) => Run((int)Math.Round(seconds / .02f), held);
    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = .02f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, actual + " is not near " + expected);
    /// <summary>
    /// Returns an active object of that type, or null when there is none.
    /// </summary>
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static GameObject PlayerPrefab => Find<StartPos>().Get<GameObject>("playerPrefab");
    protected string Shown(string field) => player.Get<Text>(field).text;
    protected float Bar(string field) => player.Get<Image>(field).fillAmount;
    protected Transform Camera => player.Get<GameObject>("camera").transform;
    /// <summary>
    /// Makes a named GameObject and adds T, with fields set from name-value pairs.
    /// </summary>
    protected static T Make<T>(string name, params object[] fields) where T : Component, new() => Level.Add<T>(Level.Obj(name), fields);
    protected static List<string> Texts(params string[] texts) => new List<string>(texts);

    // An enemy's homing shot, as a shooter fires one.
    protected static GameObject ShotPrefab()
    {
        // Layer 9, the layer Dummy gives enemies; a parried shot is on layer 12.
        var g = Level.Prefab("HomingShot", 9);
        Level.Add<SphereCollider>(g, "radius", .3f, "isTrigger", true);
        Level.Add<HomingShot>(g, "speed", 5f, "explosionPrefab", Level.Prefab("Explosion"));
        return g;
    }

    protected static HomingShot Shot(Vector3 at) => UnityEngine.Object.Instantiate(ShotPrefab(), at, Quaternion.identity).GetComponent<HomingShot>();

    // A nailgun under the player's camera, first of its guns: a burst on the right button, or magnets.
    protected static Gun Nailgun(bool magnets = false)
    {
        // The nailgun is built on the prefab's camera, and the Insert below puts it at index 0 of
        // the prefab's guns, shifting the existing guns up one slot.
        var manager = PlayerPrefab.GetComponent<PlayerManager>();
        var g = Level.Obj("Nailgun", manager.Get<GameObject>("camera").transform, new Vector3(.3f, -.3f, .5f), 12);
        var end = Level.Obj("CannonEnd", g.transform, new Vector3(0, 0, .3f), 12).transform;
        var nail = Level.Prefab("Nail", 12);
        Level.Add<Rigidbody>(nail);
        Level.Add<BoxCollider>(nail, "size", new Vector3(.05f, .05f, .3f));
        Level.Add<Nail>(nail, "damage", 1f, "pullForce", 5f);
        // ID 2, a fire interval of .1 and a shot force of 80.
        var gun = Level.Add<Gun>(g, "ID", 2, "fireRate", .1f, "cannonEnd", end, "shotPrefab", nail, "shotForce", 80f, "gunSource", Level.Add<AudioSource>(g));
        if (magnets)
        {
            var magnet = Level.Prefab("Magnet");
            Level.Add<Magnet>(magnet, "NailTarget", Level.Obj("NailTarget", magnet.transform).transform);
            Level.Add<MagnetShot>(g, "prefabMagnet", magnet, "cannonEnd", end);
        }
        else
        {
            var flash = Level.Prefab("MuzzleFlash");
            Level.Add<SelfDestruct>(flash, "destroyDelay", .1f);
            Level.Add<OverHeatBurst>(g, "nailPrefab", nail, "cannonEnd", end, "MuzzleFlash", flash, "gunScript", gun);
        }
        manager.guns.Insert(0, g);
        return gun;
    }

    /// <summary>
    /// A box at a position and size, on layer 0 unless another is given.
    /// </summary>
    protected static GameObject Wall(string name, Vector3 at, Vector3 size, int layer = 0)
    {
        var g = Level.Obj(name, null, at, layer);
        Level.Box(g, size);
        return g;
    }

    // An enemy with one box and no weak spot, as a level places one; also the base of a shooter or a face.
    protected static EnemyManager Dummy(Vector3 at, string name = "Dummy")
    {
        // Layer 9, tagged Enemy, with a 1 by 2 by 1 box.
        var g = Level.Obj(name, null, at, 9);
        g.tag = "Enemy";
        Level.Box(g, new Vector3(1, 2, 1));
        // The body is kinematic and has no gravity, so the dummy stays in place.
        return Level.Add<EnemyManager>(g, "anim", Level.Add<Animator>(g), "deathParticle", Level.Prefab("DeathParticle"),
            "rigid", Level.Add<Rigidbody>(g, "isKinematic", true, "useGravity", false));
    }

    protected static ShooterBehaviour Shooter(Vector3 at)
    {
        var manager = Dummy(at, "Shooter");
        // The shoot start point is 0.8 ahead of the enemy, on its layer.
        return Level.Add<ShooterBehaviour>(manager.gameObject, "shootPrefab", ShotPrefab(), "manager", manager, "anim", manager.Get<Animator>("anim"),
            "shootStart", Level.Obj("ShootStart", manager.transform, new Vector3(0, 0, .8f), 9).transform);
    }

    protected static MalicousFaceBehaviour Face(Vector3 at, float yaw)
    {
        var manager = Dummy(at, "Malicious Face");
        // Untagged, unlike a plain Dummy.
        manager.tag = "Untagged";
        manager.transform.rotation = Quaternion.Euler(0, yaw, 0);
        var line = Level.Add<LineRenderer>(manager.gameObject);
        // Two points, the start and the end of the beam, which the face tests read back.
        line.positionCount = 2;
        return Level.Add<MalicousFaceBehaviour>(manager.gameObject, "projectilePrefab", ShotPrefab(), "explosionPrefab", Level.Prefab("Explosion"),
            "lineRenderer", line, "chargeShot", Level.Prefab("Charge"), "mouth", Level.Obj("Mouth", manager.transform, Vector3.forward, 9),
            "rigid", manager.Get<Rigidbody>("rigid"), "manager", manager, "anim", manager.Get<Animator>("anim"));
    }
}
