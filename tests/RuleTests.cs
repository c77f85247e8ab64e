/*
 * Tests that drive a running game with string commands passed to Run, set script fields by hand to
 * force a branch, then assert on counts, flags, positions, textures or the log. Each test builds
 * its state with base-class helpers such as StartRun, ToFlareRoom, RandomRoom and
 * GetTorchAndMelee, and advances time with "wait" commands. The private helpers move the four
 * walls to known bounds, so that prop counts and spawn ranges can be checked against exact
 * numbers. The game state is shared between steps, so the order of setup steps inside each test
 * matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Game
{
    static void Walls(float left, float right, float end, float front)
    {
        // Side walls are placed on x and the end and front walls on z, so any later reading of
        // these positions sees exactly the given bounds.
        Obj("LeftWall").transform.position = new Vector3(left, 2.5f, 20);
        Obj("RightWall").transform.position = new Vector3(right, 2.5f, 20);
        Obj("EndWall").transform.position = new Vector3(0, 2.5f, end);
        Obj("FrontWall").transform.position = new Vector3(0, 2.5f, front);
    }

    static int PropsPlaced(float left, float right, float end, float front)
    {
        Walls(left, right, end, front);
        // The walls are moved before generation, so the count reflects the room as it stands at
        // that moment.
        Props.GenerateObjects();
        return GameObject.FindGameObjectsWithTag("Objects").Length;
    }

    [Fact]
    public void PropCountFollowsTheRoomAsItStandsAndNoPropRepeats()
    {
        StartRun();
        Walls(-10, 10, 0, 30);
        Run("wait 0.02");
        // Widths 40, 20, 20 and 34 with depths 60, 40, 50 and 51 give 15, 7, 10 and 10. The drop
        // from 15 to 7 shows that props from an earlier call are not counted again.
        Assert.Equal(15, PropsPlaced(-20, 20, -10, 50));
        Assert.Equal(7, PropsPlaced(-10, 10, 0, 40));
        Assert.Equal(10, PropsPlaced(-10, 10, 0, 50));
        Assert.Equal(10, PropsPlaced(-17, 17, 0, 51));
    }

    [Fact]
    public void FlareGunReloadBranches()
    {
        ToFlareRoom();
        var gun = Main.flareGunScript;
        (int, int) Reload(int loaded, int reserve, string how)
        {
            // Sets the loaded and reserve rounds, runs the input, waits one second and reports
            // both counts afterwards.
            gun.gunAmmo = loaded; gun.ammo = reserve;
            Run(how, "wait 1");
            return (gun.gunAmmo, gun.ammo);
        }
        // From 0 loaded with 5 in reserve, two rounds move in and 3 remain.
        Assert.Equal((2, 3), Reload(0, 5, "press r"));
        // The single reserve round tops 1 loaded up to 2. On the next line, only one round is
        // available from 0 loaded.
        Assert.Equal((2, 0), Reload(1, 1, "press r"));
        Assert.Equal((1, 0), Reload(0, 1, "press r"));
        // A gun already holding 2 must not log another "Reloading" entry, so this count must be
        // unchanged after the next reload.
        int reloads = log.Count(l => l == "Reloading");
        Assert.Equal((2, 4), Reload(2, 4, "press r"));
        Assert.Equal(reloads, log.Count(l => l == "Reloading"));
        // Clicking with nothing loaded or in reserve leaves both counts at zero and logs "No
        // Ammo".
        Assert.Equal((0, 0), Reload(0, 0, "click"));
        Assert.Contains("No Ammo", log);
    }

    [Fact]
    public void BatteryPickupsStopAt100()
    {
        ToFlareRoom();
        var torch = Main.torchScript;
        torch.torchBatteryLevel = 95;
        Drop("Battery");
        Run("go Battery 0", "wait 0.1");
        // From 95 the pickup stops at 100 instead of adding its full amount.
        Assert.Equal(100, torch.torchBatteryLevel);
        // With safeRoomCounter one past roomCounter, the room reached by backspace is the safe
        // room, as the spawn-trigger test also asserts.
        Rooms.safeRoomCounter = Rooms.roomCounter + 1;
        Run("press backspace", "wait 0.2");
        torch.torchBatteryLevel = 85;
        Run("go SafeRoomBattery01", "press e");
        // From 85 the first safe-room battery reaches 95, and the second stops at 100 rather than
        // 105.
        Assert.Equal(95, torch.torchBatteryLevel);
        Run("go SafeRoomBattery02", "press e");
        Assert.Equal(100, torch.torchBatteryLevel);
    }

    [Fact]
    public void BatteryHudBands()
    {
        StartRun();
        Run("go TorchPickup", "press e", "wait 0.1");
        // Levels map to textures by tens, and a boundary value takes the higher band: 9.9 gives
        // 00, 10 gives 01, 99.9 gives 09 and 100 gives 10.
        foreach (var (level, texture) in new[] { (9.9f, "00"), (10f, "01"), (47f, "04"), (99.9f, "09"), (100f, "10") })
        {
            Main.torchScript.torchBatteryLevel = level;
            Run("wait 0.02");
            Assert.Equal("torchBatteryTexture" + texture, Obj("TorchBatteryLevel").guiTexture.texture.name);
        }
    }

    [Fact]
    public void TorchBeamHoldsAnEnemyStill()
    {
        StartRun();
        GetTorchAndMelee();
        Health.playerHealth = 100;
        var enemy = TutorialEnemy();
        enemy.enemyJumped = true;
        Run("go Enemy 3", "press t", "wait 0.1");
        var held = enemy.transform.position;
        for (int i = 0; i < 10; i++)
        {
            Run("wait 0.02");
            // While the beam is on, the enemy must show zero speed and no playing animation on
            // each of ten frames.
            Assert.False(enemy.enemySpeed != 0 || enemy.animation.playing);
        }
        Run("wait 0.3");
        Assert.Equal(held, enemy.transform.position);
        Assert.True(enemy.enemyScreamed);
        // A second press of t turns the beam off, and the enemy moves again.
        Run("press t", "wait 0.2");
        Assert.NotEqual(held, enemy.transform.position);
    }

    [Fact]
    public void RoundsGrowByTwoAndSpawnInsideTheWalls()
    {
        StartRun();
        RandomRoom();
        for (int round = 1; round <= 3; round++)
        {
            Spawner.EnemyRound();
            // Round n sets both enemy counts to 2n, so rounds 1, 2 and 3 give 2, 4 and 6.
            Assert.Equal((round, 2 * round, 2 * round), (Spawner.enemyRoundNum, Spawner.numEnemiesRound, Spawner.numEnemies));
        }
        float left = Obj("LeftWall").transform.position.x, right = Obj("RightWall").transform.position.x;
        float end = Obj("EndWall").transform.position.z, front = Obj("FrontWall").transform.position.z;
        var sides = Enumerable.Range(0, 40).Select(_ =>
        {
            Spawner.SpawnEnemyPosition();
            Assert.InRange(Spawner.eSpawnPos.z, end + 4, front - 4);
            return Spawner.eSpawnPos.x;
        }).Distinct().OrderBy(x => x);
        // Over 40 spawns, x takes only the values 4 inside the left and right walls, and both must
        // appear. Meanwhile z stays at least 4 from the end and front walls.
        Assert.Equal(new[] { left + 4, right - 4 }, sides);
    }

    [Fact]
    public void SpawnTriggerStartsOneRoundInNormalRoomsOnly()
    {
        StartRun();
        Health.playerHealth = 100;
        Run("go SpawnTrigger 0", "wait 0.1");
        // The trigger in the starting room does not start a round.
        Assert.Equal(0, Spawner.enemyRoundNum);
        RandomRoom();
        // Crossing the trigger again after the front door button still leaves one round.
        Run("go SpawnTrigger 0", "go FrontDoorButton", "go SpawnTrigger 0", "wait 0.1");
        Assert.Equal(1, Spawner.enemyRoundNum);
        Run("press backspace", "wait 0.2", "go SpawnTrigger 0", "wait 0.1");
        Assert.Equal(1, Spawner.enemyRoundNum);
        // Clearing the enemy counts lets the run move on to the forced safe room, where the
        // trigger must not start a second round.
        Spawner.numEnemies = Spawner.numEnemiesAlive = 0;
        Rooms.safeRoomCounter = Rooms.roomCounter + 1;
        Run("wait 0.1", "press backspace", "wait 0.2", "go SpawnTrigger 0", "wait 0.1");
        Assert.True(Rooms.safeRoom);
        Assert.Equal(1, Spawner.enemyRoundNum);
    }

    [Fact]
    public void AfterADeathTheTutorialDoorWaitsForTheNewTutorialEnemy()
    {
        StartRun();
        GetTorchAndMelee();
        TutorialEnemy().enemyHealth = 0;
        Run("wait 2.5");
        Health.playerHealth = 1;
        Run("wait 0.1");
        // Health 1 is not death; only 0 ends the run, and the two returns then restart it.
        Assert.False(Health.playerDeath);
        Health.playerHealth = 0;
        Run("wait 0.1", "press return", "press return", "wait 0.2");
        GetTorchAndMelee();
        Run("go EndDoorButton", "press e");
        // After the restart, the end door stays shut until the new tutorial enemy is dead.
        Assert.False(Caster.endDoorOpened);
        TutorialEnemy().enemyHealth = 0;
        Run("wait 2.5", "go EndDoorButton", "press e");
        Assert.True(Caster.endDoorOpened);
    }

    [Fact]
    public void DoorAndLiftGates()
    {
        ToFlareRoom();
        RandomRoom();
        Spawner.enemyRoundStart = true;
        Spawner.numEnemies = 1;
        Run("go EndDoorButton", "press e", "go FrontDoorButton", "press e");
        // During a round with one enemy counted, neither door button opens its door.
        Assert.False(Caster.endDoorOpened || Caster.frontDoorOpened);
        Run("go FakeDoorButton", "press e", "wait 0.2");
        // The fake door button still works during the round and leaves roomCounter at 3.
        Assert.Equal(3, Rooms.roomCounter);
        Spawner.numEnemies = 0;
        Run("wait 0.1", "go EndDoorButton", "press e", "go LiftLever", "press e");
        Assert.True(Caster.endDoorOpened);
        // With no enemies left the end door opens, but the lift lever does not send the lift down
        // here.
        Assert.False(Caster.liftGoingDown);
    }

    /// <summary>The first enemy of a round in a random room after the flare room, the gun in hand;
    /// the rest of the round is called off, so that no other enemy stands in the way.</summary>
    static EnemyScript FirstRoundEnemy()
    {
        ToFlareRoom();
        RandomRoom();
        Health.playerHealth = 100;
        Run("go SpawnTrigger 0");
        while (Enemies.Length == 0) Run("wait 0.02");
        Spawner.numEnemies = 0;
        return Enemies[0];
    }

    [Fact]
    public void MeleeHurtsARoundEnemyThatCameWhileTheGunWasInHand()
    {
        var enemy = FirstRoundEnemy();
        enemy.enemyJumped = true;
        string go = "go " + enemy.name;
        // Scrolling and waiting 0.6 seconds change away from the gun before the first melee click.
        Run("scroll", "wait 0.6", go, "click", "wait 0.3");
        Assert.True(enemy.enemyMeleeHit);
        Run("wait 0.3", go, "click", "wait 0.6", go, "click", "wait 0.1");
        Assert.True(enemy.enemyKilled);
        // The kill must not log any NullReferenceException.
        Assert.DoesNotContain(log, l => l.StartsWith("NullReferenceException"));
    }

    [Fact]
    public void MeleeStrikeFlashesTheEnemy()
    {
        StartRun();
        GetTorchAndMelee();
        var enemy = TutorialEnemy();
        enemy.enemyJumped = true;
        Run("go Enemy", "click", "wait 0.3");
        // A strike sets the red channel to 10, and 0.1 seconds later it is back to 1 within three
        // decimals.
        Assert.Equal(10, enemy.renderer.materials[0].color.r);
        Run("wait 0.1");
        Assert.Equal(1, enemy.renderer.materials[0].color.r, 3);
    }

    [Fact]
    public void CloseEnemyStepsAsideEverySecondOrTwo()
    {
        StartRun();
        GetTorchAndMelee();
        Health.playerHealth = 100;
        var enemy = TutorialEnemy();
        // With zero speed the enemy cannot approach, so any change of position counts as a side
        // step.
        enemy.enemySpeedConst = enemy.enemySpeed = 0;
        Run("go Enemy 2.5", "wait 0.1");
        Assert.True(enemy.enemyJumped);
        int steps = 0;
        var at = enemy.transform.position;
        for (int i = 0; i < 200; i++)
        {
            Run("wait 0.02");
            if (!enemy.transform.position.Equals(at)) { steps++; at = enemy.transform.position; }
        }
        // 200 waits of 0.02 seconds cover 4 seconds, so 2 to 4 steps matches one step every one to
        // two seconds.
        Assert.InRange(steps, 2, 4);
    }

    [Fact]
    public void FlareKillsOutrightThenDiesDown()
    {
        var enemy = FirstRoundEnemy();
        Run("go " + enemy.name + " 4", "click", "wait 0.1");
        // A flare fired from 4 units kills the round enemy at once.
        Assert.True(enemy.enemyKilled);
        var flare = Obj("Flare");
        Run("wait 0.1");
        Assert.Equal("DeadFlare", flare.tag);
        var light = flare.light;
        float lit = light.intensity;
        Run("wait 11.5");
        // The light holds full intensity for 11.5 seconds, resting at a height of about 0.1.
        Assert.Equal(lit, light.intensity);
        Assert.Equal(0.1f, flare.transform.position.y, 2);
        Run("wait 1");
        Assert.True(light.intensity < lit);
        Run("wait 5");
        // The light has dimmed a second later, and five seconds after that the flare object is
        // gone.
        Assert.False(flare);
    }
}
