// The engine host's part: builds the scenes in code, registers them as levels and runs the player loop
// from commands on standard input (tap X Y, back, wait S, show).
using System;
using System.Globalization;
using UnityEngine;

// Engine.Load(0) calls Levels[0] directly, so the levels have to be registered before it; only
// indices 0 and 2 are registered.
Scenes.Register();
Engine.Load(0);
// One frame before the first command sends Start and then OnGUI to the menu, so an immediate show
// already lists what it drew.
Engine.Frame();
for (string line; !Engine.Quit && (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Invariant culture parses "0.5" the same under any locale, and a word is read only when a
    // command asks for it.
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    switch (words.Length > 0 ? words[0] : "")
    {
        case "tap":
            // Tap only stores the point as nextTap; this Frame call turns it into that frame's
            // tap, which GUI.Button checks during OnGUI, and the next frame clears it. For
            // example, tap 988 358 falls inside the Play button drawn at (934, 288, 108, 141).
            Engine.Tap(Number(1), Number(2));
            Engine.Frame();
            break;
        case "back":
            Engine.Key(KeyCode.Escape);
            Engine.Frame();
            break;
        case "wait":
            // Runs round(S × 60) frames of 1/60 second each at timeScale 1, stopping early on
            // Quit; wait 1.5 gives 90 frames.
            Engine.Run(Number(1));
            break;
        case "show":
            Console.WriteLine("screen:");
            Engine.Drawn.ForEach(item => Console.WriteLine("  " + item));
            Console.WriteLine("objects:");
            // Objects includes inactive objects such as Flame; positions are world positions with
            // two decimals.
            foreach (var o in Engine.Objects)
                Console.WriteLine($"  {o.name} {o.transform.position}");
            Console.WriteLine($"health: {GameManager.MAX_HEALTH:F2}");
            break;
        default:
            Console.WriteLine("commands: tap X Y, back, wait S, show");
            break;
    }
}

public static class Scenes
{
    public static void Register()
    {
        Screen.width = 1280;
        Screen.height = 720;
        // The keys are the indices Application.LoadLevel passes; Engine.Frame loads that level
        // after OnGUI has run.
        Engine.Levels[0] = MenuScene;
        Engine.Levels[2] = GameScene;
    }

    public static void MenuScene()
    {
        var menu = Make("Menu", Vector3.zero);
        menu.AddComponent<AudioSource>();
        var script = menu.AddComponent<Menu>();
        script.texMenu = new Texture2D { name = "texMenu" };
        script.mySkin = new GUISkin { customStyles = new[] { new GUIStyle() } };
        script.buttonClick = new AudioClip { name = "buttonClick" };
    }

    // The Player's Capsule stands at the origin with the flame soldiers' spots in front of it; the helicopter's
    // box lies between it and the deck, so a rocket fired from a deck spot toward the Player meets the box.
    public static void GameScene()
    {
        var manager = Make("GameManager", Vector3.zero).AddComponent<GameManager>();
        // Centred at (0, 2, 6), the 6×4×4 box spans x −3 to 3, y 0 to 4 and z 4 to 8.
        var helicopter = Make("Helicopter", new Vector3(0, 2, 6), "tagMyFPS");
        helicopter.AddComponent<BoxCollider>().size = new Vector3(6, 4, 4);
        var mainCamera = Make("Main Camera", new Vector3(0, 0.9070835f, 0), parent: helicopter);
        mainCamera.AddComponent<CamreScript>();
        Make("heliInterier", new Vector3(-0.0170173f, 1.294332f, -0.1130926f), parent: mainCamera);
        Make("Orbit Camera", Vector3.zero).AddComponent<CameraRotation>().target = helicopter.transform;
        var capsule = Make("Capsule", new Vector3(0, 1, 0), "Player");
        capsule.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        Make("EnemyFireSound", Vector3.zero).AddComponent<AudioSource>();
        var flame = Make("Flame", Vector3.zero);
        // Inactive from the start: GameObject.Find skips it, and the frame loop reaches none of
        // its components until a script sets active.
        flame.active = false;

        for (var i = 1; i <= 2; i++)
        {
            // i = 1 and 2 place the soldiers at x −1 and 1, z −8, each paired with a PlayerSpot
            // six units toward +z at z −2.
            var soldier = Soldier("FlameSoldier" + i, new Vector3(i * 2 - 3, 1, -8));
            var ai = soldier.AddComponent<SoldierAI>();
            (ai.moveAnim, ai.attackAnim, ai.idleAnim) = (Clip(soldier, "walk", 1), Clip(soldier, "attack", 1), Clip(soldier, "idle", 1));
            ai.model = soldier.transform;
            ai.player = Make("PlayerSpot" + i, new Vector3(i * 2 - 3, 1, -2)).transform;
            ai.flame = flame;
            ai.posGo = Make("FlamePoint", new Vector3(0, 1, 0.6f), parent: soldier).transform;
            ai.pauseCheck = ai.gameManager_var = manager;
        }

        for (var i = 0; i < 12; i++)
            Make("DeckSpot" + (i + 1), new Vector3(i % 4 * 2 - 3, 1, 11 + i / 4), "tagESP" + (i + 1));
        var launcher = Make("PrefabEnemyRocketLauncher(Clone)", new Vector3(0, 0, 30));
        var rocket = Make("Rocket", Vector3.zero, parent: launcher);
        rocket.AddComponent<TrailRenderer>();
        rocket.AddComponent<RocketCollision>();

        for (var i = 1; i <= 2; i++)
        {
            var soldier = Soldier("RocketSoldier" + i, new Vector3(i * 4 - 6, 1, 17));
            soldier.AddComponent<AudioSource>();
            var ai = soldier.AddComponent<RocketSoldierAI>();
            (ai.moveAnim, ai.attackAnim, ai.IdleAnim) = (Clip(soldier, "move", 1), Clip(soldier, "attack", 1), Clip(soldier, "idle", 1));
            ai.dieAnim = Clip(soldier, "MRG_Daying_squat", 2);
            ai.model = soldier.transform;
            ai.player = capsule.transform;
            ai.rocketPostion = Make("RocketPoint", new Vector3(0, 1, 1), parent: soldier);
            ai.standingLocationOnDeck = new Transform[12];
            ai.zombieFootStep = new AudioClip { name = "footstep" };
            ai.zombieAttack1 = new AudioClip { name = "attack1" };
            ai.zombieAttack2 = new AudioClip { name = "attack2" };
        }
    }

    /// <summary>
    /// The parent is set before localPosition, so the given position is relative to the parent; the
    /// GameObject constructor has already listed the object in Engine.objects.
    /// </summary>
    static GameObject Make(string name, Vector3 position, string tag = "Untagged", GameObject parent = null)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = position;
        return o;
    }

    /// <summary>
    /// The Rigidbody lets this soldier's box raise OnCollisionEnter in Engine.Collide, and it moves
    /// the soldier by its velocity each frame.
    /// </summary>
    static GameObject Soldier(string name, Vector3 position)
    {
        var soldier = Make(name, position);
        soldier.AddComponent<Rigidbody>();
        soldier.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        soldier.AddComponent<Animation>();
        return soldier;
    }

    static AnimationClip Clip(GameObject soldier, string name, float length)
    {
        // The clip is registered under its own name for Animation.Play. Its wrapMode stays unset,
        // which is not Loop, so Animation.Step stops it once length seconds have run.
        var clip = new AnimationClip { name = name, length = length };
        soldier.GetComponent<Animation>().AddClip(clip, name);
        return clip;
    }
}
