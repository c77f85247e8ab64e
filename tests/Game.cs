using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scene for each test and drives it with the example's commands.</summary>
public abstract class Game
{
    protected readonly List<string> log = new List<string>();

    protected Game()
    {
        Random.seed = 3;
        Scene.Load();
        Host.log = log.Add;
    }

    protected static void Run(params string[] commands)
    {
        foreach (var c in commands) Assert.True(Scene.Do(c), c);
    }

    protected static GameObject Obj(string name) => GameObject.Find(name);
    protected static MainGameScript Main => Obj("Scripts").GetComponent<MainGameScript>();
    protected static RoomGen Rooms => Obj("Scripts").GetComponent<RoomGen>();
    protected static ObjectGen Props => Obj("Scripts").GetComponent<ObjectGen>();
    protected static EnemySpawn Spawner => Obj("Scripts").GetComponent<EnemySpawn>();
    protected static RayCasting Caster => Obj("PlayerCamera").GetComponent<RayCasting>();
    protected static HealthAndPickups Health => Obj("Player").GetComponent<HealthAndPickups>();
    protected static EnemyScript[] Enemies => GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyScript>()).ToArray();
    protected static Color Colour(string name) => Obj(name).light.color;

    /// <summary>Splash, menu, Enter: the tutorial room.</summary>
    protected static void StartRun() => Run("wait 9", "press return", "wait 0.2");

    protected static void GetTorchAndMelee() => Run("go TorchPickup", "press e", "go MeleeWeaponPickup", "press e", "wait 0.1");

    /// <summary>The tutorial enemy, once it has come (0-3 s after both pickups).</summary>
    protected static EnemyScript TutorialEnemy()
    {
        for (int i = 0; i < 200 && Enemies.Length == 0; i++) Run("wait 0.02");
        return Enemies.Single();
    }

    /// <summary>Through the melee tutorial and its enemy, then into the flare room with the gun in hand.</summary>
    protected static void ToFlareRoom()
    {
        StartRun();
        GetTorchAndMelee();
        TutorialEnemy().enemyHealth = 0;
        Run("wait 2.5", "press backspace", "wait 0.2", "go FlareGunCrate", "press e", "wait 0.1");
    }

    /// <summary>A random room (no safe room), with both tutorials marked done.</summary>
    protected static void RandomRoom()
    {
        Main.meleeTorchTutorialDone = true;
        Main.flareTutorialDone = true;
        Rooms.safeRoomCounter = 99;
        Run("press backspace", "wait 0.2");
    }

    protected static Rigidbody Drop(string name)
    {
        var prefabs = Spawner.enemy.GetComponent<EnemyScript>();
        var drop = (Rigidbody)Object.Instantiate(name == "Ammo" ? prefabs.ammo : prefabs.battery, Obj("PlayerRoomSpawn").transform.position + new Vector3(0, 0, -3), Quaternion.identity);
        drop.name = name;
        return drop;
    }
}
