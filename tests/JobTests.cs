/*
 * Drives the game's scene through the example's text commands and checks its state, one test for
 * each job. Each test gets a fresh scene and Random seed 3 from Game's constructor, and the tests
 * run one at a time because the scene, clock and input are static. Longer set-ups chain the
 * helpers: ToFlareRoom runs StartRun and then GetTorchAndMelee, so each helper picks up where the
 * one before left the player. Run fails the test on any command that Scene.Do rejects, and names
 * that command. Timings are checked by waiting past a moment and then reading flags, colours,
 * positions and texture names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, each run through the example's scene and commands.</summary>
public class JobTests : Game
{
    [Fact]
    public void SplashThenMenu()
    {
        var title = Obj("TitleScreen").guiTexture;
        // The splash keeps the title fully opaque past 4.9 s, has it mid-fade at 6.5 s and fully
        // clear with the menu up at 8.1 s, which is why StartRun waits 9 s before pressing Enter.
        Run("wait 4.9");
        Assert.True(Obj("Title").activeSelf);
        Assert.Equal(1, title.color.a);
        Run("wait 1.6");
        Assert.InRange(title.color.a, 0.01f, 0.99f);
        Assert.False(Main.atMainMenu);
        Run("wait 1.6");
        Assert.Equal(0, title.color.a);
        Assert.True(Main.atMainMenu);
        var start = Obj("StartCamera");
        Assert.True(start.camera.enabled && start.animation.playing);
        Assert.Equal(WrapMode.Loop, start.animation.wrapMode);
        Assert.False(Obj("PlayerCamera").camera.enabled);
        foreach (var hud in new[] { "FlareAmmo", "FlareAmmoAll", "TorchBatteryLevel", "Crosshair", "DamageBloodLeft", "DamageBloodRight" })
            Assert.False(Obj(hud).guiTexture.enabled, hud);
        foreach (var text in new[] { "AmmoText", "GameOver", "GameOverScore" })
            Assert.False(Obj(text).guiText.enabled, text);
        Assert.Equal(Obj("PlayerRoomSpawn").transform.position, Obj("Player").transform.position);
        // The menu room is 20 wide (x -10 to 10) and 40 long (z 0 to 40), larger than the tutorial
        // room checked in the next test.
        Assert.Equal(new[] { 40f, 0f, -10f, 10f }, new[] { Obj("FrontWall").transform.position.z, Obj("EndWall").transform.position.z,
            Obj("LeftWall").transform.position.x, Obj("RightWall").transform.position.x });
    }

    [Fact]
    public void EnterStartsTheTutorialRoom()
    {
        // Enter pressed at 5 s, during the splash, is ignored: four seconds later the menu is up
        // but roomCounter is still 0.
        Run("wait 5", "press return", "wait 4");
        Assert.True(Main.atMainMenu);
        Assert.Equal(0, Rooms.roomCounter);
        Run("press return", "go FrontDoorButton");
        Assert.Equal(1, Rooms.roomCounter);
        // The tutorial room is 16 by 30 (x -8 to 8, z 5 to 35) and has no props tagged Objects.
        Assert.Equal(new[] { 35f, 5f, -8f, 8f }, new[] { Obj("FrontWall").transform.position.z, Obj("EndWall").transform.position.z,
            Obj("LeftWall").transform.position.x, Obj("RightWall").transform.position.x });
        Assert.NotNull(Obj("TutorialTable"));
        Assert.NotNull(Obj("TorchPickup"));
        Assert.NotNull(Obj("MeleeWeaponPickup"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Objects"));
        // roomCounter changes at once on the button, but newRoom and the player's move to
        // PlayerRoomSpawn wait for the frames of the next 0.1 s.
        Assert.False(Rooms.newRoom);
        Run("wait 0.1");
        Assert.Equal(Obj("PlayerRoomSpawn").transform.position, Obj("Player").transform.position);
        Assert.True(Rooms.newRoom);
        Assert.True(Obj("Crosshair").guiTexture.enabled && Obj("PlayerCamera").camera.enabled && Screen.lockCursor);
    }

    [Fact]
    public void PickUpTorchAndMelee()
    {
        StartRun();
        // Pressing E away from both pickups takes nothing. Each pickup then hides itself and shows
        // the held item with its raise animation, and the melee weapon stays hidden until its own
        // pickup.
        Run("press e", "wait 0.1");
        Assert.False(Main.torchGot || Main.meleeWeaponGot);
        Run("go TorchPickup", "press e", "wait 0.1");
        Assert.False(Props.torchPickup.activeSelf);
        Assert.True(Main.torch.activeSelf);
        Assert.Equal("TorchUp", Obj("TorchObject").animation.played);
        Assert.True(Obj("TorchBatteryLevel").guiTexture.enabled);
        Assert.False(Main.meleeWeapon.activeSelf);
        Run("go MeleeWeaponPickup", "press e", "wait 0.1");
        Assert.False(Props.meleeWeaponPickup.activeSelf);
        Assert.True(Main.meleeWeapon.activeSelf);
        Assert.Equal("WeaponUp", Main.meleeWeapon.animation.played);
    }

    [Fact]
    public void TorchLightsDrainsAndGoesOut()
    {
        StartRun();
        Run("go TorchPickup", "press e", "wait 0.1");
        var torch = Main.torchScript;
        // Three seconds of light from a full battery leave 97, one unit a second, and the
        // intensity follows the level: 97 / 40 = 2.425.
        Run("press t", "wait 3");
        Assert.True(torch.light.enabled && Obj("LightCone").renderer.enabled);
        Assert.Equal(97, torch.torchBatteryLevel);
        Assert.Equal(97 / 40f, torch.light.intensity);
        Assert.Equal("torchBatteryTexture09", Obj("TorchBatteryLevel").guiTexture.texture.name);
        // From level 1, one second drains the battery to 0, which turns the light and the cone off
        // and shows the empty battery texture.
        torch.torchBatteryLevel = 1;
        Run("wait 1");
        Assert.False(torch.torchOn || torch.light.enabled || Obj("LightCone").renderer.enabled);
        Assert.Equal("torchBatteryTexture00", Obj("TorchBatteryLevel").guiTexture.texture.name);
        // T does not relight an empty torch, and the level does not go below 0.
        Run("press t", "wait 1");
        Assert.False(torch.torchOn || torch.light.enabled);
        Assert.Equal(0, torch.torchBatteryLevel);
        torch.torchBatteryLevel = 50;
        // On for 0.5 s, off, then on again for 3.1 s: 3.6 s of light in total take three units, 50
        // to 47.
        Run("press t", "wait 0.5", "press t", "press t", "wait 3.1");
        Assert.Equal(47, torch.torchBatteryLevel);
    }

    [Fact]
    public void TutorialEnemyTurnsTheLightsRedUntilItDies()
    {
        StartRun();
        // The tutorial enemy needs both pickups: with only the torch, none comes within four
        // seconds.
        Run("go TorchPickup", "press e", "wait 4");
        Assert.Empty(Enemies);
        Run("go MeleeWeaponPickup", "press e");
        var enemy = TutorialEnemy();
        // It spawns to one side of the room, at x -4 or 4.
        Assert.Contains(Spawner.eSpawnPos.x, new[] { -4f, 4f });
        Run("wait 0.3");
        Assert.Equal(new Color(1, 0, 0), Colour("LeftLight01"));
        enemy.enemyHealth = 0;
        // 1.3 s after its health reaches 0 the kill is counted and the room lights are back to
        // their warm colour.
        Run("wait 1.3");
        Assert.True(Main.tutorialEnemyKilled);
        Assert.Equal(new Color(1, 0.89f, 0.58f), Colour("LeftLight01"));
        Assert.Equal(new Color(1, 0.89f, 0.58f), Colour("EndLight"));
    }

    [Fact]
    public void EnemyChasesAndAttacks()
    {
        StartRun();
        GetTorchAndMelee();
        var enemy = TutorialEnemy();
        var player = Obj("Player").transform;
        // Moved to z 60, the enemy closes about one unit in half a second. The check rounds both
        // distances to one decimal place.
        player.position = new Vector3(0, 1, 60);
        float before = Vector3.Distance(enemy.transform.position, player.position);
        Run("wait 0.5");
        Assert.Equal(before - 1, Vector3.Distance(enemy.transform.position, player.position), 1);
        // 0.1 s after the player reaches it, the enemy is attacking but has not hurt the player
        // yet. The first hit lands within the next second, taking health from 5 to 4.
        Run("go Enemy 1", "wait 0.1");
        Assert.True(enemy.enemyAttacking);
        Assert.Equal(5, Health.playerHealth);
        Run("wait 1");
        Assert.Equal(4, Health.playerHealth);
        // The heartbeat is either playing or waiting in the queue that heartBeatLength counts.
        Assert.True(Health.heartBeatPlaying || Health.heartBeatLength > 0);
        Assert.True(Obj("DamageBloodLeft").guiTexture.enabled && Obj("DamageBloodRight").guiTexture.enabled);
        // The blood stays while the enemy lives and is gone within 0.6 s of its death.
        Enemies.Single().enemyHealth = 0;
        Run("wait 0.6");
        Assert.False(Obj("DamageBloodLeft").guiTexture.enabled || Obj("DamageBloodRight").guiTexture.enabled);
    }

    [Fact]
    public void ThreeMeleeStrikesKill()
    {
        StartRun();
        GetTorchAndMelee();
        // A swing with no enemy near still plays the Hit animation.
        Run("click");
        Assert.Equal("Hit", Main.meleeWeapon.animation.played);
        var enemy = TutorialEnemy();
        enemy.enemyJumped = true;
        Run("wait 0.5", "go Enemy", "click");
        Assert.Equal(2, enemy.enemyHealth);
        Assert.Equal(3, enemy.enemySpeedConst);
        // A second click straight after the first leaves health at 2, so a strike that comes too
        // soon does not count.
        Run("go Enemy", "click");
        Assert.Equal(2, enemy.enemyHealth);
        // enemyMeleeHit is up 0.26 s after these clicks and down again 0.2 s later.
        Run("wait 0.26");
        Assert.True(enemy.enemyMeleeHit);
        Run("wait 0.2");
        Assert.False(enemy.enemyMeleeHit);
        Run("go Enemy", "click");
        // Each counted strike raises enemySpeedConst by one, to 3 after the first strike and 4
        // after the second. The third strike, half a second on, takes health to 0.
        Assert.Equal(4, enemy.enemySpeedConst);
        Run("wait 0.5", "go Enemy", "click", "wait 0.1");
        Assert.Equal(0, enemy.enemyHealth);
        Assert.True(enemy.enemyKilled);
    }

    [Fact]
    public void EnemyDeath()
    {
        StartRun();
        GetTorchAndMelee();
        var enemy = TutorialEnemy();
        Assert.Equal(1, Spawner.numEnemiesAlive);
        enemy.enemyHealth = 0;
        // Within 0.1 s of death the renderer and collider are off and the explosion clone exists.
        Run("wait 0.1");
        Assert.False(enemy.renderer.enabled || enemy.collider.enabled);
        Assert.NotNull(Obj("DeathExplosion(Clone)"));
        Run("wait 1");
        Assert.Equal(0, Spawner.numEnemiesAlive);
        // The drop follows enemyDrop: 0.1 or less gives Ammo, 0.9 or more gives Battery, and
        // anything in between gives neither.
        Assert.Equal(enemy.enemyDrop <= 0.1f, Obj("Ammo") != null);
        Assert.Equal(enemy.enemyDrop >= 0.9f, Obj("Battery") != null);
        // The body is still there 1.1 s after death but gone by 2.1 s, and the explosion is gone
        // by 3.1 s.
        Assert.NotNull(Obj("Enemy"));
        Run("wait 1");
        Assert.Null(Obj("Enemy"));
        Run("wait 1");
        Assert.Null(Obj("DeathExplosion(Clone)"));
    }

    [Fact]
    public void EndDoorOpensOnceTheTutorialIsDone()
    {
        StartRun();
        GetTorchAndMelee();
        var door = Obj("EndDoor").transform;
        // Before the tutorial enemy dies, the end door's button does nothing: a second later the
        // door is still at x 0.
        Run("go EndDoorButton", "press e", "wait 1");
        Assert.Equal(0, door.position.x);
        TutorialEnemy().enemyHealth = 0;
        Run("wait 2.5", "go EndDoorButton", "press e", "wait 3");
        // After the kill the door slides 2 along x within 3 s. It is checked to three decimal
        // places because the position is a float sum.
        Assert.Equal(2, door.position.x, 3);
        // 4.1 s after the next press the door is back at x 0 and endDoorOpened is cleared.
        Run("press e", "wait 4.1");
        Assert.Equal(0, door.position.x, 3);
        Assert.False(Caster.endDoorOpened);
    }

    [Fact]
    public void LiftGoesDownAndComesBackWithTheNextRoom()
    {
        StartRun();
        var lift = Obj("EndLift").transform;
        float top = lift.position.y;
        // The lever turns 0.17 of a turn, 0.17 × 360 = 61.2 degrees, within 1.1 s, and the red
        // lights come on.
        Run("go LiftLever", "press e", "wait 1.1");
        Assert.Equal(61.2f, Obj("LiftLever").transform.eulerAngles.z, 1);
        Assert.True(Obj("LiftLightRed").light.enabled && Obj("LiftSpotLightRed").light.enabled);
        Run("wait 0.5");
        // Half a second later the red spot light has turned about y, away from 0 to one decimal
        // place.
        Assert.NotEqual(0, Obj("LiftSpotLightRed").transform.eulerAngles.y, 1);
        Run("wait 11");
        // By 12.6 s the lift is 23 below its start and the red lights are off.
        Assert.Equal(top - 23, lift.position.y, 3);
        Assert.False(Obj("LiftLightRed").light.enabled);
        Assert.True(Caster.liftDown);
        // The fake door's button makes the next room (roomCounter 2), opens the front door and
        // puts the lift back at its exact start height.
        Run("go FakeDoorButton", "press e", "wait 1.1");
        Assert.Equal(2, Rooms.roomCounter);
        Assert.True(Caster.frontDoorOpened);
        Assert.Equal(top, lift.position.y);
        Assert.False(Caster.liftDown);
        Run("wait 0.5");
        // Half a second on, the lever's z angle rounds to a multiple of 360, so it has turned back
        // to rest.
        Assert.Equal(0, System.Math.Round(Obj("LiftLever").transform.eulerAngles.z) % 360);
    }

    [Fact]
    public void RoomsFollowTheTutorialsAndTheSafeRoomCounter()
    {
        StartRun();
        GetTorchAndMelee();
        // Backspace after the pickups gives the flare room, 12 by 20 (x -6 to 6, z 10 to 30), with
        // the crate at ObjectGen's random x and z.
        Run("press backspace", "wait 0.2");
        Assert.Equal(new[] { 30f, 10f, -6f, 6f }, new[] { Obj("FrontWall").transform.position.z, Obj("EndWall").transform.position.z,
            Obj("LeftWall").transform.position.x, Obj("RightWall").transform.position.x });
        Assert.NotNull(Obj("FlareGunCrate"));
        Assert.Equal((Props.randomObjectX, Props.randomObjectZ), (Obj("FlareGunCrate").transform.position.x, Obj("FlareGunCrate").transform.position.z));
        Run("go FlareGunCrate", "press e", "wait 0.1");
        // Picking up the crate sets the safe-room counter to a value from 4 to 6. It is fixed at 4
        // here so that the room after next is the safe room.
        Assert.InRange(Rooms.safeRoomCounter, 4, 6);
        Rooms.safeRoomCounter = 4;
        var oldEnd = Obj("EndWall").renderer.sharedMaterial.GetTexture("_MainTex");
        // An Ammo drop, and the player moved to the origin, check that a new room removes drops
        // and puts the player back at PlayerRoomSpawn.
        Drop("Ammo");
        Obj("Player").transform.position = Vector3.zero;
        Run("press backspace", "wait 0.2");
        Assert.Equal(3, Rooms.roomCounter);
        Assert.Null(Obj("Ammo"));
        Assert.Equal(Obj("PlayerRoomSpawn").transform.position, Obj("Player").transform.position);
        // The old end wall's texture becomes the new front wall's texture.
        Assert.Same(oldEnd, Obj("FrontWall").renderer.sharedMaterial.GetTexture("_MainTex"));
        float front = Obj("FrontWall").transform.position.z, end = Obj("EndWall").transform.position.z;
        float left = Obj("LeftWall").transform.position.x, right = Obj("RightWall").transform.position.x;
        Assert.InRange(front, 30, 60);
        Assert.InRange(end, -20, 10);
        var props = GameObject.FindGameObjectsWithTag("Objects");
        float area = (right - left) * (front - end);
        // The prop count follows the floor area: under 803 gives 7, under 1734 gives 10, and more
        // gives 15. For example, 20 by 40 is 800 and gives 7, while 30 by 50 is 1500 and gives 10.
        Assert.Equal(area < 803 ? 7 : area < 1734 ? 10 : 15, props.Length);
        // Each prop stands at least 4 inside every wall.
        Assert.All(props, p => Assert.True(p.transform.position.x >= left + 4 && p.transform.position.x <= right - 4
            && p.transform.position.z >= end + 4 && p.transform.position.z <= front - 4));
        // LeftWoodBeam03 sits three fifths of the room's length from the end wall: with the end at
        // 0 and the front at 50 it is at z 30.
        Assert.Equal(end + 3 * (front - end) / 5, Obj("LeftWoodBeam03").transform.position.z, 3);
        // With safeRoomCounter 4 and roomCounter 3, the next room is the safe room, with seven
        // ammo and battery pickups and a tool rack. The counter then moves on to a value from 8 to
        // 13.
        Run("press backspace", "wait 0.2");
        Assert.True(Rooms.safeRoom);
        Assert.Equal(7, GameObject.FindGameObjectsWithTag("SafeRoomAmmo").Length + GameObject.FindGameObjectsWithTag("SafeRoomBattery").Length);
        Assert.NotNull(Obj("ToolRack01"));
        Assert.InRange(Rooms.safeRoomCounter, 8, 13);
    }

    [Fact]
    public void FlareGunShootsAndReloads()
    {
        ToFlareRoom();
        Assert.True(Main.flareGun.activeSelf && Main.flareTutorialDone);
        Assert.False(Main.meleeWeapon.activeSelf);
        Assert.Equal("GunUp", Main.flareGun.animation.played);
        // The flare gun comes up with AmmoText 10 and the two-round texture.
        Assert.Equal("10", Obj("AmmoText").guiText.text);
        Assert.Equal("flareAmmoTexture2", Obj("FlareAmmo").guiTexture.texture.name);
        // One shot sends a flare at 60 units a second and leaves one round.
        Run("go EndDoorButton 6", "click");
        var flare = Obj("Flare");
        Assert.Equal(60, flare.rigidbody.velocity.magnitude, 2);
        Assert.Equal("Recoil", Main.flareGun.animation.played);
        Assert.Equal(1, Main.flareGunScript.gunAmmo);
        // A click straight after the shot fires nothing, so only one object is tagged Flare.
        Run("click");
        Assert.Single(GameObject.FindGameObjectsWithTag("Flare"));
        // 1.5 s later the second round fires and empties the gun. A click on the empty gun reloads
        // it within a second: two loaded, and the ten spare drop to 8.
        Run("wait 1.5", "click", "wait 1.6");
        Assert.Equal(0, Main.flareGunScript.gunAmmo);
        Assert.Equal("flareAmmoTexture0", Obj("FlareAmmo").guiTexture.texture.name);
        Run("click", "wait 1");
        Assert.Equal(2, Main.flareGunScript.gunAmmo);
        Assert.Equal(8, Main.flareGunScript.ammo);
        // By then the first flare has landed: it is retagged DeadFlare and lies at y 0.1 inside
        // the four walls.
        Assert.Equal("DeadFlare", flare.tag);
        Assert.Equal(0.1f, flare.transform.position.y, 2);
        Assert.InRange(flare.transform.position.z, Obj("EndWall").transform.position.z, Obj("FrontWall").transform.position.z);
        Assert.InRange(flare.transform.position.x, Obj("LeftWall").transform.position.x, Obj("RightWall").transform.position.x);
    }

    [Fact]
    public void WheelSwapsWeapons()
    {
        ToFlareRoom();
        // Scrolling lowers the gun, and half a second later the melee weapon is out.
        Run("scroll");
        Assert.Equal("GunDown", Main.flareGun.animation.played);
        Run("wait 0.5");
        Assert.False(Main.flareGun.activeSelf);
        Assert.True(Main.meleeWeapon.activeSelf);
        // Scrolling again straight after, then clicking, keeps the melee weapon and fires no
        // flare.
        Run("scroll", "click", "wait 0.5");
        Assert.True(Main.meleeWeapon.activeSelf);
        Assert.Null(Obj("Flare"));
        // After a further half second a scroll brings the gun back, and a second later it fires.
        Run("wait 0.5", "scroll", "wait 0.5");
        Assert.True(Main.flareGun.activeSelf);
        Assert.False(Main.meleeWeapon.activeSelf);
        Run("wait 1", "click");
        Assert.NotNull(Obj("Flare"));
        // A reload that is swapped away from does not refill the gun. The one round left after the
        // last shot is spent by the click, leaving 0.
        Run("wait 1.6", "press r", "scroll", "wait 1.5", "scroll", "wait 0.5", "click");
        Assert.Equal(0, Main.flareGunScript.gunAmmo);
        Run("wait 1", "press r", "scroll");
        // Death and Enter during a reload and a swap leave both weapons hidden and the swap and
        // reload flags cleared.
        Health.playerHealth = 0;
        Run("wait 0.5", "press return", "wait 1");
        Assert.False(Main.flareGun.activeSelf || Main.meleeWeapon.activeSelf || Main.weaponSwap || Main.flareGunScript.reloading);
    }

    [Fact]
    public void SpawnTriggerStartsARound()
    {
        ToFlareRoom();
        RandomRoom();
        // Health is raised to 100 so that the player survives the whole round.
        Health.playerHealth = 100;
        // Within 0.3 s of the trigger a round of two enemies starts, the lights turn red and the
        // ambient sound plays.
        Run("go SpawnTrigger 0", "wait 0.3");
        Assert.True(Spawner.enemyRoundStart);
        Assert.Equal(2, Spawner.numEnemiesRound);
        Assert.Equal(new Color(1, 0, 0), Colour("FrontLight"));
        Assert.True(Obj("Scripts").GetComponent<AmbientSoundControl>().ambientSoundPlaying);
        // Both enemies are in within 6.8 s. 2.5 s after both die the round is over, the lights are
        // warm again and the end door opens at once.
        Run("wait 6.5");
        Assert.Equal(2, Enemies.Length);
        foreach (var enemy in Enemies) enemy.enemyHealth = 0;
        Run("wait 2.5");
        Assert.False(Spawner.enemyRoundStart);
        Assert.Equal(new Color(1, 0.89f, 0.58f), Colour("FrontLight"));
        Run("go EndDoorButton", "press e");
        Assert.True(Caster.endDoorOpened);
    }

    [Fact]
    public void PickupsAddAmmoAndBattery()
    {
        ToFlareRoom();
        var gun = Main.flareGunScript;
        // The player's second AudioSource is the pickup sound.
        var pickupSound = Obj("Player").GetComponents<AudioSource>()[1];
        Drop("Ammo");
        // Walking onto a dropped Ammo adds 1 to 4 spare flares, taking 10 to between 11 and 14,
        // and removes the drop. A Battery adds 10 to the torch.
        Run("go Ammo 0", "wait 0.1");
        Assert.InRange(gun.ammo, 11, 14);
        Assert.True(pickupSound.isPlaying);
        Assert.Null(Obj("Ammo"));
        Main.torchScript.torchBatteryLevel = 50;
        Drop("Battery");
        Run("go Battery 0", "wait 0.1");
        Assert.Equal(60, Main.torchScript.torchBatteryLevel);
        Assert.Null(Obj("Battery"));
        // A counter one above roomCounter makes the next room the safe room.
        Rooms.safeRoomCounter = Rooms.roomCounter + 1;
        Run("press backspace", "wait 0.2");
        int ammo = gun.ammo;
        // Safe-room pickups are taken by pressing E: ammo adds 4, and the battery adds 10 more, 60
        // to 70.
        Run("go SafeRoomAmmo01", "press e", "go SafeRoomBattery01", "press e");
        Assert.Equal(ammo + 4, gun.ammo);
        Assert.Null(Obj("SafeRoomAmmo01"));
        Assert.Null(Obj("SafeRoomBattery01"));
        Assert.Equal(70, Main.torchScript.torchBatteryLevel);
    }

    [Fact]
    public void QueuedHeartbeatsPlayOneAfterAnother()
    {
        StartRun();
        GetTorchAndMelee();
        var enemy = TutorialEnemy();
        enemy.enemyJumped = true;
        var beat = Health.heartBeatAudioSource;
        // Hits land about once a second: health is 4 after 1.05 s with the beat playing, then 3 a
        // second later with one beat queued.
        Run("go Enemy 1", "wait 1.05");
        Assert.Equal(4, Health.playerHealth);
        Assert.True(beat.isPlaying);
        Run("wait 1");
        Assert.Equal((3, 1), (Health.playerHealth, Health.heartBeatLength));
        // After the kill the queued beat plays: 4 s on nothing is queued but a beat is playing,
        // and it ends between 8.8 s and 9.3 s after the kill.
        enemy.enemyHealth = 0;
        Run("go Enemy 5", "wait 4");
        Assert.Empty(Enemies);
        Assert.True(beat.isPlaying);
        Assert.Equal(0, Health.heartBeatLength);
        Run("wait 4.8");
        Assert.True(beat.isPlaying);
        Run("wait 0.5");
        Assert.False(beat.isPlaying);
        // A queued beat does not outlive the player: 0.1 s after health reaches 0 the beat has
        // stopped.
        Health.heartBeatLength = 1;
        Run("wait 0.1");
        Health.playerHealth = 0;
        Run("wait 0.1");
        Assert.False(beat.isPlaying);
    }

    [Fact]
    public void DeathShowsTheDepthAndEnterResets()
    {
        StartRun();
        GetTorchAndMelee();
        Run("press backspace", "wait 0.2");
        Drop("Battery");
        Main.flareGunScript.ammo = 3;
        Main.torchScript.torchBatteryLevel = 20;
        // Death in room 2, after a Battery drop and with spent ammo and battery, tests what Enter
        // resets.
        Health.playerHealth = 0;
        Run("wait 0.5");
        Assert.Contains("Player dead", log);
        // Death stops time and shows the game-over text. Room 2, one room past the tutorial, is
        // reported as 10 meters.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obj("GameOver").guiText.enabled);
        Assert.Equal("You Survived 10 Meters Of The Mine \n Press Enter To Return To The Menu", Obj("GameOverScore").guiText.text);
        // Enter on the game-over screen returns to the menu and restores time. It also clears
        // drops and enemies and resets health, ammo, battery, spawner counts and tutorial flags.
        Run("press return");
        Assert.True(Main.atMainMenu);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Obj("Battery"));
        Assert.Empty(Enemies);
        Assert.Equal(5, Health.playerHealth);
        Assert.Equal((2, 10, 100f), (Main.flareGunScript.gunAmmo, Main.flareGunScript.ammo, Main.torchScript.torchBatteryLevel));
        Assert.Equal(0, Spawner.numEnemiesAlive + Spawner.enemyRoundNum + Spawner.numEnemiesRound + Spawner.numEnemies);
        Assert.False(Main.torchGot || Main.meleeWeaponGot || Main.meleeTorchTutorialDone || Main.tutorialEnemyKilled || Spawner.tutorialEnemySpawned);
        // A second Enter starts again from the tutorial room, with its torch pickup back.
        Run("press return", "wait 0.2");
        Assert.Equal(1, Rooms.roomCounter);
        Assert.NotNull(Obj("TorchPickup"));
    }

    [Fact]
    public void PauseStopsTime()
    {
        StartRun();
        // Pause freezes Time.time across a one-second wait and frees the cursor. Unpausing lets
        // time run again and locks the cursor again.
        Run("press p");
        float t = Time.time;
        Run("wait 1");
        Assert.Equal(t, Time.time);
        Assert.False(Screen.lockCursor);
        Run("press p", "wait 1");
        Assert.True(Time.time > t);
        Assert.True(Screen.lockCursor);
    }

    [Fact]
    public void EscapeQuits()
    {
        // Escape a second in, still on the splash, calls Application.Quit, which the stub records
        // in Host.quitCalled.
        Run("wait 1", "press escape");
        Assert.True(Host.quitCalled);
    }

    [Fact]
    public void FootstepsWhileWalking()
    {
        StartRun();
        var steps = Obj("Player").audio;
        // Footsteps play on the player's first AudioSource while W or D is held, and stop within
        // 0.1 s of releasing the last key.
        Host.Hold("w");
        Run("wait 0.1");
        Assert.True(steps.isPlaying);
        Host.Hold("d");
        Host.Release("w");
        Run("wait 0.1");
        Assert.True(steps.isPlaying);
        Host.Release("d");
        Run("wait 0.1");
        Assert.False(steps.isPlaying);
    }

    [Fact]
    public void AmbientSoundEvery60To240Seconds()
    {
        var second = Obj("PlayerCamera").GetComponents<AudioSource>()[1];
        // The helper waits in one-second steps, so times are known only to within a second. That
        // is why the bounds of 241 and 59 sit around the 60 to 240 s span.
        float When()
        {
            while (!second.isPlaying) Run("wait 1");
            return Time.time;
        }
        float first = When();
        Assert.InRange(first, 60, 241);
        Assert.StartsWith("ambientSound0", second.clip.name);
        second.Stop();
        Assert.InRange(When() - first, 59, 241);
    }

    [Fact]
    public void LightsFlickerThenHum()
    {
        var light = Obj("LeftLight01");
        // Lights start with a flicker: 0.06 s in, the light is off with the flicker clip playing.
        // By 1.06 s it is on and humming at volume 0.1.
        Run("wait 0.06");
        Assert.False(light.light.enabled);
        Assert.Equal("lightFlicker02", light.audio.clip.name);
        Run("wait 1");
        Assert.True(light.light.enabled);
        Assert.Equal("lightHum", light.audio.clip.name);
        Assert.Equal(0.1f, light.audio.volume);
        StartRun();
        Run("go LiftLever", "press e", "wait 2");
        // While the lift's red lights are on, the main light stays lit even with mainLightsFlicker
        // at 0. Within 0.04 s of the red lights going off, it goes dark.
        Rooms.mainLightsFlicker = 0;
        while (Rooms.liftLightsRedOn) { Assert.True(light.light.enabled); Run("wait 0.02"); }
        Run("wait 0.04");
        Assert.False(light.light.enabled);
    }

    [Fact]
    public void FpsCounter()
    {
        // After the first second the counter reads 50.00, in two decimals.
        Run("wait 1");
        Assert.Equal("50.00", Obj("FPS").guiText.text);
    }

    [Fact]
    public void HudMovesToTheCorners()
    {
        // The stub's screen is 1280 by 720, so its edges sit at ±640 and ±360 from the centre.
        // That places the flare ammo (-590, -310) 50 pixels in from the left and bottom, and the
        // spare count (580) 60 in from the right.
        Run("wait 0.02");
        Assert.Equal((-590f, -310f), (Obj("FlareAmmo").guiTexture.pixelInset.x, Obj("FlareAmmo").guiTexture.pixelInset.y));
        Assert.Equal((580f, -310f), (Obj("FlareAmmoAll").guiTexture.pixelInset.x, Obj("FlareAmmoAll").guiTexture.pixelInset.y));
        Assert.Equal((622f, -297.5f), (Obj("AmmoText").guiText.pixelOffset.x, Obj("AmmoText").guiText.pixelOffset.y));
        Assert.Equal(-310f, Obj("TorchBatteryLevel").guiTexture.pixelInset.y);
        Assert.Equal((-1152f, 1152f), (Obj("DamageBloodLeft").guiTexture.pixelInset.x, Obj("DamageBloodRight").guiTexture.pixelInset.x));
    }

    [Fact]
    public void TouchingPropsMove()
    {
        StartRun();
        RandomRoom();
        var props = GameObject.FindGameObjectsWithTag("Objects");
        // Putting one prop on another makes the game log a message and move the second prop within
        // 0.1 s, still 4 inside the side walls.
        props[1].transform.position = props[0].transform.position;
        Run("wait 0.1");
        Assert.Contains("Object repositioned", log);
        Assert.NotEqual(props[0].transform.position, props[1].transform.position);
        Assert.InRange(props[1].transform.position.x, Obj("LeftWall").transform.position.x + 4, Obj("RightWall").transform.position.x - 4);
    }

    [Fact]
    public void FrontDoorOpensAndShuts()
    {
        StartRun();
        var door = Obj("FrontDoor").transform;
        // The front door opens 2 along x within 3 s. With no further press it shuts 4 s later and
        // frontDoorOpened is cleared.
        Run("go FrontDoorButton", "press e", "wait 3");
        Assert.Equal(2, door.position.x, 3);
        Run("wait 4");
        Assert.Equal(0, door.position.x, 3);
        Assert.False(Caster.frontDoorOpened);
    }
}
