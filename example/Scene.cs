// The host's part of the game: builds in code the objects that the scripts look up (the scene of
// shared/SCENE.md, as Unity would load it), runs the frame loop at a fixed game-time step, and
// turns typed commands into input. Program.cs reads the commands; the tests load the same scene.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scene in code, drives the frame loop at a fixed step, and turns typed commands into
/// input; Load must run before any other member, because the rest look objects up by name.
/// </summary>
public static class Scene
{
    /// <summary>Game seconds per frame.</summary>
    public const float Step = 0.02f;

    /// <summary>
    /// A null parent leaves the object at the root, so its local position is also its world
    /// position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The collider size is the full box size, centred on the object. Pass rendered as false for
    /// invisible blockers such as the floor, the doors and the prefabs; a rendered box gets a
    /// material named after its object.
    /// </summary>
    static GameObject Box(GameObject go, float sx = 1, float sy = 1, float sz = 1, bool rendered = true)
    {
        go.AddComponent<BoxCollider>().size = new Vector3(sx, sy, sz);
        if (rendered) go.AddComponent<Renderer>().sharedMaterial = new Material { name = go.name };
        return go;
    }

    /// <summary>
    /// Each call adds a separate component, so count 3 gives the Player three distinct
    /// AudioSources.
    /// </summary>
    static void Add<T>(GameObject go, int count = 1) where T : Component
    {
        for (int i = 0; i < count; i++) go.AddComponent<T>();
    }

    // Blank placeholders for the art and sound, each named after its field.
    static void FillArt(Component c)
    {
        // Only public fields typed exactly Texture2D or AudioClip are filled; fields of any other
        // type keep their values.
        foreach (var f in c.GetType().GetFields())
            if (f.FieldType == typeof(Texture2D)) f.SetValue(c, new Texture2D { name = f.Name });
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
    }

    /// <summary>Clears the stand-in and loads the scene: objects, prefabs, Inspector values, Awake.</summary>
    public static void Load()
    {
        // Clearing first lets tests call Load repeatedly, each time from an empty scene with time
        // and input reset.
        Host.Clear();
        // The Player starts at (0, 1, 25), the same point as PlayerRoomSpawn, which Go uses as the
        // room's reference point.
        var player = Make("Player", null, 0, 1, 25, "Player");
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        Add<HealthAndPickups>(player);
        Add<AudioSource>(player, 3);
        Make("Graphics", player);
        // The MainCamera tag is what Camera.main looks for, and the 0.6 offset puts the eye at y
        // 1.6 while the Player stands at y 1.
        var camera = Make("PlayerCamera", player, 0, 0.6f, 0, "MainCamera");
        Add<Camera>(camera); Add<AudioSource>(camera, 2); Add<RayCasting>(camera);
        var flareGun = Make("FlareGun", camera, 0.3f, -0.3f, 0.5f);
        Add<Animation>(flareGun);
        var flareSpawn = Make("FlareSpawn", flareGun, 0, 0, 0.4f);
        FillArt(flareSpawn.AddComponent<FlareGun>()); Add<AudioSource>(flareSpawn);
        var melee = Make("MeleeWeapon", camera, 0.3f, -0.3f, 0.5f);
        Add<Animation>(melee); Add<AudioSource>(melee);
        var torch = Make("Torch", camera, -0.3f, -0.3f, 0.5f);
        Add<Light>(torch); Add<TorchController>(torch);
        Add<Animation>(Make("TorchObject", torch));
        Add<Renderer>(Make("LightCone", torch));

        var scripts = Make("Scripts");
        FillArt(scripts.AddComponent<RoomGen>()); Add<ObjectGen>(scripts); Add<EnemySpawn>(scripts);
        FillArt(scripts.AddComponent<AmbientSoundControl>()); FillArt(scripts.AddComponent<MainGameScript>()); Add<FlareGunGUI>(scripts);
        var startCamera = Make("StartCamera", null, 0, 5, 10);
        Add<Camera>(startCamera); Add<Animation>(startCamera);

        var front = Box(Make("FrontWall", null, 0, 2.5f, 40), 60, 5, 1);
        var end = Box(Make("EndWall", null, 0, 2.5f, 0), 60, 5, 1);
        Box(Make("LeftWall", null, -10, 2.5f, 20), 1, 5, 120);
        Box(Make("RightWall", null, 10, 2.5f, 20), 1, 5, 120);
        // The floor is centred at y -0.5 with height 1, so its top is y 0. It is not rendered.
        Box(Make("FloorCollision", null, 0, -0.5f, 20), 200, 1, 200, false);
        Make("PlayerRoomSpawn", null, 0, 1, 25);
        var trigger = Make("SpawnTrigger", null, 0, 1, 15);
        trigger.AddComponent<BoxCollider>().size = new Vector3(20, 4, 2);
        // A trigger box raises only OnTriggerEnter in Host's physics step and never collision
        // messages.
        trigger.collider.isTrigger = true;
        Add<EnemySpawnTrigger>(trigger);
        Add<AudioSource>(Box(Make("FrontDoor", front, 0, -1, -0.6f), 2, 3, 0.2f, false));
        Box(Make("FrontDoorButton", front, 2, -1, -0.6f, "FrontDoorButton"), 0.3f, 0.3f, 0.3f);
        Add<AudioSource>(Box(Make("EndDoor", end, 0, -1, 0.6f), 2, 3, 0.2f, false));
        Box(Make("EndDoorButton", end, 2, -1, 0.6f, "EndDoorButton"), 0.3f, 0.3f, 0.3f);
        var lift = Make("EndLift", end, 0, -1.5f, -3);
        Add<AudioSource>(lift, 2);
        Add<AudioSource>(Box(Make("LiftLever", lift, 1, 1, 0, "LiftLever"), 0.3f, 0.3f, 0.3f));
        Box(Make("FakeDoorButton", lift, -1, 1, 0, "FakeDoorButton"), 0.3f, 0.3f, 0.3f);
        Make("LiftLightRed", lift, 0, 2, 0).AddComponent<Light>().enabled = false;
        Make("LiftSpotLightRed", lift, 0, 2, 0.5f).AddComponent<Light>().enabled = false;

        // This yields ten lights: FrontLight and EndLight, then four on each side at x -9 or 9 and
        // z = i * 10 - 5, which gives 5, 15, 25 and 35.
        foreach (var (name, x, z) in new[] { ("FrontLight", 0f, 38f), ("EndLight", 0f, 2f) }
            .Concat(Enumerable.Range(1, 4).Select(i => ($"LeftLight0{i}", -9f, i * 10 - 5f)))
            .Concat(Enumerable.Range(1, 4).Select(i => ($"RightLight0{i}", 9f, i * 10 - 5f))))
        {
            var light = Make(name, null, x, 4, z);
            Add<Light>(light); Add<AudioSource>(light);
        }
        for (int i = 1; i <= 4; i++) { Make($"LeftWoodBeam0{i}", null, -9, 2.5f); Make($"RightWoodBeam0{i}", null, 9, 2.5f); }
        for (int i = 0; i < 18; i++)
        {
            // There are four columns at x -6, -2, 2 and 6, and rows 7 apart starting at z 5. For
            // example, i = 17 gives Object18 at (-2, 0.5, 33).
            var prop = Box(Make($"Object{i + 1:00}", null, -6 + i % 4 * 4, 0.5f, 5 + i / 4 * 7, "Objects"));
            Add<Rigidbody>(prop); Add<ObjectPositionCollision>(prop);
        }
        var table = Box(Make("TutorialTable", null, 0, 0.5f, 20), 2, 1, 1);
        Box(Make("TorchPickup", table, -0.7f, 0.75f, 0, "Torch"), 0.5f, 0.5f, 0.5f);
        Box(Make("MeleeWeaponPickup", table, 0.7f, 0.75f, 0, "MeleeWeapon"), 0.5f, 0.5f, 0.5f);
        Box(Make("FlareGunCrate", null, 0, 0.5f, 20, "FlareGun"));
        var safeTable = Box(Make("TableSafeRoom", null, 0, 0.5f, 20, "Objects"), 4, 1, 1);
        // Indices 0 to 2 become SafeRoomAmmo01 to 03, and indices 3 to 6 become SafeRoomBattery01
        // to 04, spaced 0.5 apart from x -1.5 to 1.5.
        for (int i = 0; i < 7; i++)
            Box(Make(i < 3 ? $"SafeRoomAmmo0{i + 1}" : $"SafeRoomBattery0{i - 2}", safeTable, -1.5f + i * 0.5f, 0.65f, 0,
                i < 3 ? "SafeRoomAmmo" : "SafeRoomBattery"), 0.3f, 0.3f, 0.3f);
        Box(Make("ToolRack01", null, -5, 1, 20, "Objects"));
        Box(Make("ToolRack02", null, 5, 1, 20, "Objects"));
        // The HUD starts hidden, as in the Inspector; the scripts show each piece at its moment.
        foreach (var name in new[] { "FlareAmmo", "FlareAmmoAll", "TorchBatteryLevel", "Crosshair", "DamageBloodLeft", "DamageBloodRight" })
        {
            var hud = Make(name).AddComponent<GUITexture>();
            hud.texture = new Texture2D { name = name };
            hud.enabled = false;
        }
        Make("TitleScreen", Make("Title")).AddComponent<GUITexture>().texture = new Texture2D { name = "TitleScreen" };
        // Of these GUIText objects, only FPS starts enabled.
        foreach (var name in new[] { "AmmoText", "GameOver", "GameOverScore", "FPS" }) Make(name).AddComponent<GUIText>().enabled = name == "FPS";
        Add<FPS>(GameObject.Find("FPS"));

        // A prefab is held as its Rigidbody, so Instantiate of that reference returns the clone's
        // Rigidbody.
        var enemy = Prefab("Enemy", "Enemy", 1, 2, 1);
        var enemyAlt = Prefab("EnemyAlt", "Enemy", 1, 2, 1);
        var flare = Prefab("Flare", "Flare", 0.2f, 0.2f, 0.2f);
        Add<Light>(flare.gameObject); Add<AudioSource>(flare.gameObject); Add<RemoveFlare>(flare.gameObject); Add<FlareGunLightControl>(flare.gameObject);
        var ammo = Prefab("Ammo", "Ammo", 0.5f, 0.5f, 0.5f);
        var battery = Prefab("Battery", "Battery", 0.5f, 0.5f, 0.5f);
        var explosion = Make("DeathExplosion");
        Add<DeathExplosionScript>(explosion);
        Host.MakePrefab(explosion);
        // These scripts are added after MakePrefab. Because the prefabs are already out of the
        // scene, Host.Load never wakes them; only their clones get Awake.
        foreach (var e in new[] { enemy, enemyAlt })
        {
            var script = e.gameObject.AddComponent<EnemyScript>();
            FillArt(script);
            // These point at other prefabs, not into the enemy itself. Host's Relink therefore
            // leaves them alone on Instantiate, and every clone keeps spawning from the same
            // prefabs.
            script.ammo = ammo; script.battery = battery; script.deathExplosion = explosion;
            Add<AudioSource>(e.gameObject); Add<Renderer>(e.gameObject); Add<Animation>(e.gameObject);
            e.renderer.sharedMaterial = new Material { name = e.name };
        }
        var spawn = scripts.GetComponent<EnemySpawn>();
        spawn.enemy = enemy; spawn.enemyAlt = enemyAlt;
        flareSpawn.GetComponent<FlareGun>().flare = flare;
        // This must come after every field above is set, because Awake runs here and reads them.
        // While loading is true, Host.Wake does nothing, so no script woke earlier.
        Host.Load();
    }

    static Rigidbody Prefab(string name, string tag, float sx, float sy, float sz)
    {
        var go = Box(Make(name, null, 0, 0, 0, tag), sx, sy, sz, false);
        Host.MakePrefab(go);
        return go.AddComponent<Rigidbody>();
    }

    public static void Frames(float seconds)
    {
        // The step count is rounded: 1 second gives 50 frames, and 0.01 gives 0.5, which rounds to
        // even and so gives 0 frames. A negative time gives no frames, and the loop stops early
        // once the game quits.
        for (int i = 0, n = (int)Math.Round(seconds / Step); i < n && !Host.quitCalled; i++) Host.Frame(Step);
    }

    static void Press(string key)
    {
        // Hold only takes effect at the next Frame, so the key is held for exactly one frame and
        // absent in the following one.
        Host.Hold(key); Frames(Step);
        Host.Release(key); Frames(Step);
    }

    /// <summary>The first-person controller's part: walks the Player on the floor to d units from
    /// the object, on the side toward PlayerRoomSpawn, turned (Player yaw, PlayerCamera pitch) so
    /// that the camera looks at the object's centre. It keeps its height, but stands on the lift,
    /// whose EndLift is at the Player's height when up, to reach the lift's lever and button.</summary>
    public static bool Go(string name, float d = 2)
    {
        var target = GameObject.Find(name);
        var player = GameObject.Find("Player");
        if (target == null || player == null) return false;
        Vector3 t = target.transform.position, spawn = GameObject.Find("PlayerRoomSpawn").transform.position;
        // The offset runs from the target toward the spawn on the floor plane. For the
        // TutorialTable at z 20 and the spawn at z 25, dir is (0, 0, 1), so the Player ends up at
        // z 22 facing -z.
        Vector3 dir = new Vector3(spawn.x - t.x, 0, spawn.z - t.z);
        // When the target is within 0.01 of the spawn horizontally, the direction falls back to
        // forward.
        dir = dir.magnitude < 0.01f ? Vector3.forward : dir.normalized;
        var camera = GameObject.Find("PlayerCamera").transform;
        player.transform.rotation = Quaternion.LookRotation(-dir);
        var on = target.transform.parent;
        // Only a direct child of EndLift counts, which here means LiftLever and FakeDoorButton.
        float y = on != null && on.name == "EndLift" ? on.position.y : player.transform.position.y;
        player.transform.position = new Vector3(t.x + dir.x * d, y, t.z + dir.z * d);
        // This reads the camera's world height only after the Player has moved. The camera sits
        // straight above the Player's origin, so the horizontal distance is d. For example, with
        // the camera at 1.6, a target at 0.5 and d = 2, the pitch is atan2(1.1, 2), about 28.8
        // degrees downward.
        camera.localRotation = Quaternion.Euler((float)(Math.Atan2(camera.position.y - t.y, d) * 180 / Math.PI), 0, 0);
        return true;
    }

    /// <summary>Runs one typed command; returns false for one it does not know, or one whose name or
    /// number is missing or not a plain decimal.</summary>
    public static bool Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line counts as handled, so Program prints no help for it.
        if (words.Length == 0) return true;
        bool Number(int i, float fallback, out float n)
        {
            n = fallback;
            // A missing word gives the fallback and succeeds. Invariant culture makes "0.5" parse
            // the same in every locale.
            return words.Length <= i || float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n);
        }
        switch (words[0])
        {
            case "wait":
                // With no number, wait runs 1 second, which is 50 frames.
                if (!Number(1, 1, out float seconds)) return false;
                Frames(seconds); return true;
            case "press":
                if (words.Length < 2) return false;
                Press(words[1]); return true;
            case "click": Press("fire1"); return true;
            // The wheel value lasts one frame, and this runs that frame.
            case "scroll": Host.Scroll(1); Frames(Step); return true;
            case "go":
                if (words.Length < 2 || !Number(2, 2, out float d)) return false;
                // An unknown name still returns true, since the command itself was valid; only the
                // message tells the user.
                if (!Go(words[1], d)) Console.WriteLine("no active object " + words[1]);
                return true;
            case "hud":
                // This lists the enabled GUIText and GUITexture components of active objects in
                // creation order, showing text for the former and the texture name for the latter.
                foreach (var go in Host.Objects())
                {
                    if (go.guiText != null && go.guiText.enabled) Console.WriteLine($"{go.name}: {go.guiText.text}");
                    if (go.guiTexture != null && go.guiTexture.enabled) Console.WriteLine($"{go.name}: {go.guiTexture.texture?.name}");
                }
                return true;
            default: return false;
        }
    }
}
