// The host's part: one level built as a Unity scene and its prefabs would be, with blank placeholders
// for art and sound.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Level
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 at = default, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.parent = parent;
        g.transform.localPosition = at;
        return g;
    }

    // Adds a component and sets its serialized fields from name, value pairs.
    public static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            c.Set((string)fields[i], fields[i + 1]);
        }
        return c;
    }

    public static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false) => Add<BoxCollider>(g, "size", size, "isTrigger", trigger);
    public static GameObject Prefab(string name, int layer = 0) => Host.Prefab(Obj(name, null, default, layer));
    public static AudioClip Sound() => new AudioClip { length = .5f };
    static Text Label(string name, Transform parent) => Add<Text>(Obj(name, parent));

    public static void Build()
    {
        Box(Obj("Floor", null, new Vector3(0, -.5f, 10)), new Vector3(40, 1, 60));
        GameObject player = Player(Host.Prefab(Revolver(null)), Host.Prefab(Shotgun(null)));
        Add<StartPos>(Obj("StartPos", null, new Vector3(0, 1, 0)), "playerPrefab", player);

        GameObject[] strikers = { Striker(new Vector3(-2, .15f, 12)), Striker(new Vector3(2, .15f, 12)) };
        var wave = Add<Wave>(Obj("Wave 1"), "enemiesOftheWave", strikers.Select(s => s.GetComponent<EnemyManager>()).ToArray(), "spawnParticle", Prefab("Spawn"));
        var waveTrigger = Obj("WaveTrigger", null, new Vector3(0, 1, 6), 8);
        Box(waveTrigger, new Vector3(10, 2, 1), true);
        Add<WaveManager>(waveTrigger, "waves", new[] { wave });
        Add<LevelInfoStockage>(Obj("LevelInfo"), "timer", 60f, "enemies", strikers);

        var end = Obj("EndOfLevel", null, new Vector3(0, 1, 20), 8);
        Box(end, new Vector3(10, 2, 1), true);
        Add<EndOfLevelArea>(end);
    }

    public static GameObject Player(params GameObject[] allGuns)
    {
        GameObject p = Prefab("Player", 12);
        p.tag = "Player";
        var control = Add<CharacterController>(p);
        var anim = Add<Animator>(p);
        var cam = Obj("Main Camera", p.transform, new Vector3(0, .81f, 0), 12);
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        var guns = new List<GameObject> { Revolver(cam.transform), Shotgun(cam.transform) };
        var melee = Obj("MeleeCollider", cam.transform, new Vector3(0, 0, 1), 12);
        Box(melee, new Vector3(1.5f, 1.5f, 1.5f), true);
        melee.SetActive(false);

        var hud = Obj("HUD", p.transform, default, 5);
        var notePanel = Obj("NotePanel", hud.transform);
        var noteBar = Add<Image>(Obj("NoteBar", notePanel.transform));
        noteBar.fillAmount = 0;
        var hurtBorder = Add<Image>(Obj("HurtBorder", hud.transform), "color", new Color(0, 0, 0, 0));
        var manager = Add<PlayerManager>(p, "hpBar", Add<Image>(Obj("HP", hud.transform)), "staminaBar", Add<Image>(Obj("Stamina", hud.transform)),
            "noteBar", noteBar, "notePanel", notePanel, "scoreText", Label("ScoreText", notePanel.transform), "noteText", Label("NoteText", notePanel.transform),
            "anim", anim, "hurtBorderImage", hurtBorder, "camera", cam, "control", control, "guns", guns, "allGuns", allGuns.ToList(),
            "playerSound", Add<AudioSource>(p), "meleeDamage", 25f);
        manager.Set("meleeCollider", Add<MeleeSendBack>(melee, "manager", manager));
        Add<PlayerMovementController>(p, "playerTransform", p.transform, "controller", control, "jumpForce", 7f, "speed", 8f, "manager", manager,
            "slamPrefab", Prefab("Slam"), "anim", anim, "feetPos", Obj("Feet", p.transform, new Vector3(0, -1, 0), 12).transform,
            "footSounds", Add<AudioSource>(p), "slamSound", Sound(), "jumpSound", Sound(), "landingSound", Sound(), "footStepSound", Sound());
        var pauseScreen = Obj("PauseScreen", hud.transform);
        pauseScreen.SetActive(false);
        Add<PauseManager>(p, "pauseScreen", pauseScreen, "manager", manager);

        var endScreen = Obj("EndLevelScreen", hud.transform);
        string[] texts = { "timeText", "killText", "styleText", "styleNote", "timeNote", "killNote", "moneyGained" };
        var screen = Add<EndLevelScreen>(endScreen, "manager", manager, "animator", Add<Animator>(endScreen));
        foreach (string text in texts)
        {
            screen.Set(text, Label(text, endScreen.transform));
        }
        return p;
    }

    public static GameObject Revolver(Transform parent)
    {
        var g = Obj("Revolver", parent, new Vector3(.3f, -.3f, .5f), 12);
        var end = Obj("CannonEnd", g.transform, new Vector3(0, 0, .3f), 12);
        var trail = Prefab("Trail");
        Add<LineRendererShot>(trail, "line", Add<LineRenderer>(trail, "startWidth", .1f, "endWidth", .1f));
        Add<Gun>(g, "ID", 0, "damage", 20f, "fireRate", .4f, "cannonEnd", end.transform, "shotPrefab", trail, "gunSource", Add<AudioSource>(g), "gunSound", Sound());
        Add<coinToss>(g, "coinPrefab", Coin());
        return g;
    }

    public static Coin Coin()
    {
        var coin = Prefab("Coin", 12);
        Add<SphereCollider>(coin, "radius", .2f, "isTrigger", true);
        return Add<Coin>(coin, "rigidbody", Add<Rigidbody>(coin, "useGravity", false), "source", Add<AudioSource>(coin), "landingNoise", Sound());
    }

    public static GameObject Shotgun(Transform parent)
    {
        var g = Obj("Shotgun", parent, new Vector3(.3f, -.3f, .5f), 12);
        var end = Obj("CannonEnd", g.transform, new Vector3(0, 0, .4f), 12).transform;
        var anim = Add<Animator>(g);
        var source = Add<AudioSource>(g);
        var pellet = Prefab("Pellet");
        Add<Rigidbody>(pellet);
        Add<SphereCollider>(pellet, "radius", .1f);
        Add<ShotgunShot>(pellet);
        var gun = Add<Gun>(g, "ID", 1, "damage", 10f, "fireRate", 1f, "cannonEnd", end, "shotPrefab", pellet, "shotCount", 6, "spread", 3f,
            "shotForce", 60f, "gunSource", source, "gunSound", Sound());

        var core = Prefab("Core");
        Add<Rigidbody>(core);
        Add<SphereCollider>(core, "radius", .2f);
        Add<ShotgunCore>(core, "explosionPrefab", Prefab("Explosion"));
        Add<ShootCore>(g, "anim", anim, "corePrefab", core, "cannonEnd", end, "maxDmg", 60f, "gun", gun, "gunSource", source,
            "gunSound", Sound(), "chargeSound", Sound(), "maxChargeGunSound", Sound());
        return g;
    }

    public static GameObject Striker(Vector3 at)
    {
        var s = Obj("Striker", null, at, 9);
        s.tag = "Enemy";
        var rigid = Add<Rigidbody>(s, "isKinematic", true, "useGravity", false);
        var capsule = Add<CapsuleCollider>(s, "radius", .15f, "height", .3f, "enabled", false);
        var anim = Add<Animator>(s);
        var agent = Add<NavMeshAgent>(s, "stoppingDistance", 1.5f);
        Box(Obj("Body", s.transform, new Vector3(0, .9f, 0), 9), new Vector3(.6f, 1.2f, .6f));
        var head = Obj("Head", s.transform, new Vector3(0, 1.75f, 0), 9);
        Box(head, Vector3.one * .4f);
        var manager = Add<EnemyManager>(s, "anim", anim, "deathParticle", Prefab("DeathParticle"), "rigid", rigid, "agent", agent);
        Add<WeakSpot>(head, "manager", manager, "bodyPart", Add<BodyPartManager>(head));
        Add<StrikerBehaviour>(s, "manager", manager, "sound", Add<AudioSource>(s), "anim", anim, "agent", agent, "rigid", rigid, "capsuleCollider", capsule);
        return s;
    }
}
