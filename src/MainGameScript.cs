/*
 * Runs the game's overall flow: title splash, main menu, a running game, game over, and a reset
 * back to the menu. Awake caches scene objects and components by name. Start, which relies on
 * those cached references, moves the HUD elements into place and hides every weapon, then starts
 * the splash coroutine that ends in MainMenu. After that, Update polls input each frame to quit,
 * play footsteps, pause, swap weapons, start a game or reset after death. Update also watches the
 * public ...Got flags and turns each item on once when its flag becomes true. Time.timeScale is
 * shared state: pause and game over set it to 0, and ResetGame sets it back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Linq;


public class MainGameScript : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake by name lookups. GameObject.Find returns null for a missing name, so the
    /// chained GetComponent call would then throw.
    /// </summary>
    public EnemySpawn enemySpawn;
    public RoomGen roomGen;
    public HealthAndPickups healthAndPickups;
    public FlareGun flareGunScript;
    public TorchController torchScript;
    public ObjectGen objectGen;

    /// <summary>
    /// Mirrors the pause state that PauseMenu switches: true exactly while PauseMenu has set
    /// Time.timeScale to 0.
    /// </summary>
    public bool gamePaused;

    public GameObject flareAmmo;
    public GameObject flareAmmoAll;

    public GameObject ammoText;

    public GameObject torchBatteryLevel;

    public GameObject gameOverText;
    public GameObject gameOverScore;

    public int gameTime;

    /// <summary>
    /// Set in GameOver to roomCounter * 5, so 7 rooms reached gives 35.
    /// </summary>
    public int mineDepth;
    public string mineDepthText;
    public GameObject playerCamera;
    public GameObject startCamera;
    /// <summary>
    /// True from StartGame until GameOver.
    /// </summary>
    public bool gameRunning;

    public GameObject crosshair;
    public GameObject player;

    public GameObject playerSpawnPos;
    /// <summary>
    /// Holds every tagged object that ResetGame collects for destruction.
    /// </summary>
    public GameObject[] objectsToDestroy;

    /// <summary>
    /// True from MainMenu until StartGame. It gates Enter-to-start in Update.
    /// </summary>
    public bool atMainMenu;

    public GameObject flareGun;
    public GameObject meleeWeapon;
    public GameObject torch;
    /// <summary>
    /// True while the flare gun is the held weapon. WeaponSwap reads it to pick a direction, then
    /// flips it. EnableFlareGun sets it to true.
    /// </summary>
    public bool weaponSwap;
    /// <summary>
    /// Blocks new scroll-wheel swaps until the whole WeaponSwap coroutine has finished.
    /// </summary>
    public bool weaponIsSwapping;
    /// <summary>
    /// Each ...Enabled flag makes Update call its matching Enable method only once after the ...Got
    /// flag turns true.
    /// </summary>
    public bool torchEnabled;
    public bool flareGunEnabled;
    public bool meleeWeaponEnabled;
    public bool meleeTorchTutorialDone;
    public bool torchGot;
    public bool meleeWeaponGot;
    public bool flareTutorialDone;
    public bool flareGunGot;
    public bool tutorialEnemyKilled;

    public GameObject damageBloodLeft;
    public GameObject damageBloodRight;

    public Texture2D flareAmmoTexture0;
    public Texture2D flareAmmoTexture1;
    public Texture2D flareAmmoTexture2;

    public Texture2D torchBatteryTexture00;
    public Texture2D torchBatteryTexture01;
    public Texture2D torchBatteryTexture02;
    public Texture2D torchBatteryTexture03;
    public Texture2D torchBatteryTexture04;
    public Texture2D torchBatteryTexture05;
    public Texture2D torchBatteryTexture06;
    public Texture2D torchBatteryTexture07;
    public Texture2D torchBatteryTexture08;
    public Texture2D torchBatteryTexture09;
    public Texture2D torchBatteryTexture10;

    public GameObject titleGUI;
    public GameObject titleScreen;

    /// <summary>
    /// True for one second after a footstep clip starts, so quick re-presses don't restart the
    /// clip.
    /// </summary>
    public bool footstepPlaying;

    public GameObject torchObject;

    /// <summary>
    /// Runs before Start, so every reference Start uses is already cached. Each lookup is a name
    /// search of the scene.
    /// </summary>
    void Awake()
    {
        enemySpawn = (EnemySpawn)GameObject.Find("Scripts").GetComponent(typeof(EnemySpawn));

        roomGen = (RoomGen)GameObject.Find("Scripts").GetComponent(typeof(RoomGen));

        healthAndPickups = (HealthAndPickups)GameObject.Find("Player").GetComponent(typeof(HealthAndPickups));

        flareGunScript = (FlareGun)GameObject.Find("FlareSpawn").GetComponent(typeof(FlareGun));

        torchScript = (TorchController)GameObject.Find("Torch").GetComponent(typeof(TorchController));

        objectGen = (ObjectGen)GameObject.Find("Scripts").GetComponent(typeof(ObjectGen));

        flareAmmo = GameObject.Find("FlareAmmo");

        flareAmmoAll = GameObject.Find("FlareAmmoAll");

        ammoText = GameObject.Find("AmmoText");

        torchBatteryLevel = GameObject.Find("TorchBatteryLevel");

        gameOverText = GameObject.Find("GameOver");
        gameOverScore = GameObject.Find("GameOverScore");

        startCamera = GameObject.Find("StartCamera");

        playerCamera = GameObject.Find("PlayerCamera");

        crosshair = GameObject.Find("Crosshair");

        player = GameObject.Find("Player");

        playerSpawnPos = GameObject.Find("PlayerRoomSpawn");

        flareGun = GameObject.Find("FlareGun");

        torch = GameObject.Find("Torch");

        meleeWeapon = GameObject.Find("MeleeWeapon");

        damageBloodLeft = GameObject.Find("DamageBloodLeft");
        damageBloodRight = GameObject.Find("DamageBloodRight");

        titleGUI = GameObject.Find("Title");

        titleScreen = GameObject.Find("TitleScreen");

        torchObject = GameObject.Find("TorchObject");
    }

    // Use this for initialization
    void Start()
    {
        // pixelInset is a struct property, so each change has to be made on a copy and assigned
        // back. Changing the returned value directly would not move the texture. On a 1280x720
        // screen, the flare ammo icon shifts by -640+50 = -590 in x and by -360+50 = -310 in y.
        // Screen.width / 2 is integer division, so a width of 1281 also gives 640.
        Rect flareAmmoPosX = flareAmmo.guiTexture.pixelInset;
        flareAmmoPosX.x = flareAmmo.guiTexture.pixelInset.x - Screen.width / 2 + 50;
        flareAmmo.guiTexture.pixelInset = flareAmmoPosX;

        Rect flareAmmoPosY = flareAmmo.guiTexture.pixelInset;
        flareAmmoPosY.y = flareAmmo.guiTexture.pixelInset.y - Screen.height / 2 + 50;
        flareAmmo.guiTexture.pixelInset = flareAmmoPosY;

        Rect flareAmmoAllPosX = flareAmmoAll.guiTexture.pixelInset;
        // The all-ammo icon goes the other way: +640-60 = +580 on a 1280-wide screen.
        flareAmmoAllPosX.x = flareAmmoAll.guiTexture.pixelInset.x + Screen.width / 2 - 60;
        flareAmmoAll.guiTexture.pixelInset = flareAmmoAllPosX;

        Rect flareAmmoAllPosY = flareAmmoAll.guiTexture.pixelInset;
        flareAmmoAllPosY.y = flareAmmoAll.guiTexture.pixelInset.y - Screen.height / 2 + 50;
        flareAmmoAll.guiTexture.pixelInset = flareAmmoAllPosY;

        Vector2 ammoTextPosX = ammoText.guiText.pixelOffset;
        ammoTextPosX.x = ammoText.guiText.pixelOffset.x + Screen.width / 2 - 18;
        ammoText.guiText.pixelOffset = ammoTextPosX;

        Vector2 ammoTextPosY = ammoText.guiText.pixelOffset;
        // The 62.5 offset places the ammo count 12.5 pixels higher than the icons beside it.
        ammoTextPosY.y = ammoText.guiText.pixelOffset.y - Screen.height / 2 + 62.5f;
        ammoText.guiText.pixelOffset = ammoTextPosY;

        Rect torchBatteryLevelPosY = torchBatteryLevel.guiTexture.pixelInset;
        torchBatteryLevelPosY.y = torchBatteryLevel.guiTexture.pixelInset.y - Screen.height / 2 + 50;
        torchBatteryLevel.guiTexture.pixelInset = torchBatteryLevelPosY;

        // Each blood overlay moves half a screen plus 512 pixels toward its own side.
        Rect leftBloodPosX = damageBloodLeft.guiTexture.pixelInset;
        leftBloodPosX.x = damageBloodLeft.guiTexture.pixelInset.x - Screen.width / 2 - 512;
        damageBloodLeft.guiTexture.pixelInset = leftBloodPosX;

        Rect rightBloodPosX = damageBloodRight.guiTexture.pixelInset;
        rightBloodPosX.x = damageBloodRight.guiTexture.pixelInset.x + Screen.width / 2 + 512;
        damageBloodRight.guiTexture.pixelInset = rightBloodPosX;

        // All weapons start unowned and inactive. They only appear when a ...Got flag turns true.
        weaponSwap = false;
        weaponIsSwapping = false;
        flareGunEnabled = false;
        meleeWeaponEnabled = false;
        torchEnabled = false;
        meleeTorchTutorialDone = false;
        torchGot = false;
        meleeWeaponGot = false;
        flareTutorialDone = false;
        flareGunGot = false;

        flareGun.SetActive(false);
        torch.SetActive(false);
        meleeWeapon.SetActive(false);

        gamePaused = false;
        Screen.lockCursor = false;
        gameRunning = false;

        // Loops the start camera's animation as the menu backdrop. MainMenu plays it and StartGame
        // stops it.
        startCamera.animation.wrapMode = WrapMode.Loop;
        StartCoroutine(SplashScreen());
    }

    // Update is called once per frame
    void Update()
    {

        // GetKey is true on every frame the key is held, so holding Escape keeps calling Quit.
        if (Input.GetKey("escape"))
            Application.Quit();

        // Only a fresh press of a movement key, with no footstep window open, starts the clip. For
        // example, pressing W and then A within one second plays the clip once.
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
            if (!footstepPlaying)
            {
                StartCoroutine(FootstepAudio());
                player.audio.Play();
            }

        // Stops the audio only when the released key leaves no movement key held. Releasing W
        // while D is still down keeps the steps playing.
        if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.D))
            if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D))
                player.audio.Stop();

        if (Input.GetKeyDown(KeyCode.P))
        {
            PauseMenu();
            Debug.Log("Game Paused");
        }

        // Swaps need both weapons owned and no swap already running. The coroutine is started by
        // name so that ResetGame's StopCoroutine("WeaponSwap") can find it.
        if (Input.GetAxis("Mouse ScrollWheel") != 0 && meleeWeaponGot && flareGunGot && !weaponIsSwapping)
            StartCoroutine("WeaponSwap");

        // Runs on every frame while playerDeath stays true, rewriting the score text each time,
        // until Enter triggers ResetGame.
        if (healthAndPickups.playerDeath)
            GameOver();

        // This check runs before the death check below. So the Enter press that sets atMainMenu
        // through MainMenu does not also start a game in the same frame.
        if (Input.GetKeyDown(KeyCode.Return) && atMainMenu)
            StartGame();

        if (Input.GetKeyDown(KeyCode.Return) && healthAndPickups.playerDeath)
        {
            // ResetGame has to clear playerDeath before the menu shows, or GameOver would fire
            // again next frame.
            ResetGame();
            MainMenu();
        }

        // Each ...Got flag turning true enables its item exactly once, because the matching
        // ...Enabled flag is set inside.
        if (meleeWeaponGot && !meleeWeaponEnabled)
            EnableMeleeWeapon();

        if (torchGot && !torchEnabled)
            EnableTorch();

        if (flareGunGot && !flareGunEnabled)
            EnableFlareGun();
    }

    /// <summary>
    /// Puts the four walls at RoomGen's start positions and hides the generated objects behind the
    /// start camera. It then shows the title for 5 seconds, fades the title screen to alpha 0 over
    /// 3 seconds with iTween, waits those 3 seconds and opens the menu. Both waits use scaled time,
    /// which is 1 here.
    /// </summary>
    IEnumerator SplashScreen()
    {
        titleGUI.SetActive(true);

        Vector3 frontWallPos = roomGen.frontWall.transform.position;
        frontWallPos.z = roomGen.fWallStartPos;
        roomGen.frontWall.transform.position = frontWallPos;

        Vector3 endWallPos = roomGen.endWall.transform.position;
        endWallPos.z = roomGen.eWallStartPos;
        roomGen.endWall.transform.position = endWallPos;

        Vector3 leftWallPos = roomGen.leftWall.transform.position;
        leftWallPos.x = roomGen.lWallStartPos;
        roomGen.leftWall.transform.position = leftWallPos;

        Vector3 rightWallPos = roomGen.rightWall.transform.position;
        rightWallPos.x = roomGen.rWallStartPos;
        roomGen.rightWall.transform.position = rightWallPos;

        objectGen.HideObjects();

        playerCamera.camera.enabled = false;
        startCamera.camera.enabled = true;
        yield return new WaitForSeconds(5);
        iTween.FadeTo(titleScreen, 0, 3);
        yield return new WaitForSeconds(3);
        MainMenu();
    }

    /// <summary>
    /// Setting Time.timeScale to 0 stops scaled time, so WaitForSeconds coroutines stall until
    /// unpause. Update keeps running, which lets P toggle back. Unpausing always locks the cursor.
    /// </summary>
    public void PauseMenu()
    {
        if (!gamePaused)
        {
            Time.timeScale = 0;
            gamePaused = true;
            Screen.lockCursor = false;

        }
        else
        {
            Time.timeScale = 1.0f;
            gamePaused = false;
            Screen.lockCursor = true;
        }
    }

    /// <summary>
    /// Freezes scaled time, stops the heartbeat and shows the score. For example, roomCounter 12
    /// gives "You Survived 60 Meters Of The Mine". Clearing roomGen.newRoom is left to RoomGen to
    /// act on.
    /// </summary>
    void GameOver()
    {
        gameRunning = false;
        roomGen.newRoom = false;
        healthAndPickups.heartBeatAudioSource.Stop();
        Time.timeScale = 0;
        mineDepth = roomGen.roomCounter * 5;
        mineDepthText = mineDepth.ToString();
        gameOverText.guiText.enabled = true;
        gameOverScore.guiText.text = "You Survived " + mineDepthText + " Meters Of The Mine \n Press Enter To Return To The Menu";
        gameOverScore.guiText.enabled = true;
    }

    /// <summary>
    /// Moves the walls back to their start positions, hides generated objects and every HUD
    /// element, and returns the player to the spawn point under the looping start camera. Blood
    /// overlay alpha is reset to 1 while they stay hidden.
    /// </summary>
    void MainMenu()
    {
        atMainMenu = true;
        titleGUI.SetActive(true);

        Vector3 frontWallPos = roomGen.frontWall.transform.position;
        frontWallPos.z = roomGen.fWallStartPos;
        roomGen.frontWall.transform.position = frontWallPos;

        Vector3 endWallPos = roomGen.endWall.transform.position;
        endWallPos.z = roomGen.eWallStartPos;
        roomGen.endWall.transform.position = endWallPos;

        Vector3 leftWallPos = roomGen.leftWall.transform.position;
        leftWallPos.x = roomGen.lWallStartPos;
        roomGen.leftWall.transform.position = leftWallPos;

        Vector3 rightWallPos = roomGen.rightWall.transform.position;
        rightWallPos.x = roomGen.rWallStartPos;
        roomGen.rightWall.transform.position = rightWallPos;

        objectGen.HideObjects();

        playerCamera.camera.enabled = false;
        startCamera.camera.enabled = true;
        startCamera.animation.Play();
        crosshair.guiTexture.enabled = false;
        gameOverText.guiText.enabled = false;
        gameOverScore.guiText.enabled = false;

        ammoText.guiText.enabled = false;

        player.transform.position = playerSpawnPos.transform.position;

        torchBatteryLevel.guiTexture.enabled = false;

        flareAmmo.guiTexture.enabled = false;
        flareAmmoAll.guiTexture.enabled = false;

        damageBloodLeft.guiTexture.enabled = false;
        damageBloodRight.guiTexture.enabled = false;

        Color tempDamageBloodLeft = damageBloodLeft.guiTexture.color;
        tempDamageBloodLeft.a = 1;
        damageBloodLeft.guiTexture.color = tempDamageBloodLeft;


        Color tempDamageBloodRight = damageBloodRight.guiTexture.color;
        tempDamageBloodRight.a = 1;
        damageBloodRight.guiTexture.color = tempDamageBloodRight;
    }

    /// <summary>
    /// The room generation coroutine runs on this component, so it stops if this object is disabled
    /// or destroyed.
    /// </summary>
    void StartGame()
    {
        gameRunning = true;
        atMainMenu = false;
        // Room generation starts right after the flags switch, before the cameras change over in
        // this same frame.
        StartCoroutine(roomGen.GenerateRoom());
        titleGUI.SetActive(false);
        crosshair.guiTexture.enabled = true;
        Screen.lockCursor = true;
        playerCamera.camera.enabled = true;
        startCamera.camera.enabled = false;
        startCamera.animation.Stop();
    }

    /// <summary>
    /// Restores a fresh run: starting health 5, 2 loaded flares plus 10 spare, battery 100, zero
    /// room and enemy counters, and every weapon and tutorial flag cleared. Time.timeScale goes
    /// back to 1 last.
    /// </summary>
    void ResetGame()
    {
        // Gathers flares, dead flares, ammo, batteries and enemies into one array. Destroy removes
        // them at the end of the frame, not right away.
        objectsToDestroy = GameObject.FindGameObjectsWithTag("Flare")
            .Concat(GameObject.FindGameObjectsWithTag("DeadFlare"))
            .Concat(GameObject.FindGameObjectsWithTag("Ammo"))
            .Concat(GameObject.FindGameObjectsWithTag("Battery"))
            .Concat(GameObject.FindGameObjectsWithTag("Enemy")).ToArray();


        for (int i = 0; i < objectsToDestroy.Length; i++)
            Destroy(objectsToDestroy[i]);

        healthAndPickups.playerDeath = false;
        player.transform.position = playerSpawnPos.transform.position;
        roomGen.roomCounter = 0;
        healthAndPickups.playerHealth = 5;
        flareGunScript.gunAmmo = 2;
        flareGunScript.ammo = 10;
        flareGunScript.canShoot = true;
        flareGunScript.reloading = false;
        torchScript.torchOn = false;
        torchScript.torchBatteryLevel = 100;
        enemySpawn.numEnemiesAlive = 0;
        enemySpawn.enemyRoundNum = 0;
        enemySpawn.numEnemiesRound = 0;
        enemySpawn.numEnemies = 0;


        Vector3 frontWallPos = roomGen.frontWall.transform.position;
        frontWallPos.z = roomGen.fWallStartPos;
        roomGen.frontWall.transform.position = frontWallPos;

        Vector3 endWallPos = roomGen.endWall.transform.position;
        endWallPos.z = roomGen.eWallStartPos;
        roomGen.endWall.transform.position = endWallPos;

        Vector3 leftWallPos = roomGen.leftWall.transform.position;
        leftWallPos.x = roomGen.lWallStartPos;
        roomGen.leftWall.transform.position = leftWallPos;

        Vector3 rightWallPos = roomGen.rightWall.transform.position;
        rightWallPos.x = roomGen.rWallStartPos;
        roomGen.rightWall.transform.position = rightWallPos;

        meleeTorchTutorialDone = false;
        torchGot = false;
        meleeWeaponGot = false;
        flareTutorialDone = false;
        flareGunGot = false;
        tutorialEnemyKilled = false;
        flareGun.SetActive(false);
        meleeWeapon.SetActive(false);
        torch.SetActive(false);
        enemySpawn.tutorialEnemySpawned = false;
        // A swap frozen by the game over would otherwise resume in the new run.
        StopCoroutine("WeaponSwap");
        weaponSwap = false;
        weaponIsSwapping = false;
        flareGunEnabled = false;
        meleeWeaponEnabled = false;
        torchEnabled = false;
        healthAndPickups.heartBeatLength = 0;
        healthAndPickups.heartBeatPlaying = false;
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// With the flare gun held, it blocks shooting, lowers the gun for 0.5 s, then raises the melee
    /// weapon. The other direction reverses that and allows shooting again. After the flip it waits
    /// another second, so a full swap locks out new swaps for 1.5 s of scaled time.
    /// </summary>
    IEnumerator WeaponSwap()
    {
        weaponIsSwapping = true;


        if (weaponSwap)
        {
            flareGunScript.canShoot = false;

            flareGun.animation.Play("GunDown");
            yield return new WaitForSeconds(0.5f);
            flareGun.SetActive(false);
            meleeWeapon.SetActive(true);
            meleeWeapon.animation.Play("WeaponUp");
        }
        else
        {

            meleeWeapon.animation.Play("WeaponDown");
            yield return new WaitForSeconds(0.5f);
            meleeWeapon.SetActive(false);
            flareGun.SetActive(true);
            flareGun.animation.Play("GunUp");
            flareGunScript.canShoot = true;
            // A reload that the swap cut short ended with the gun's object; it no longer blocks.
            flareGunScript.reloading = false;
        }

        weaponSwap = !weaponSwap;

        yield return new WaitForSeconds(1);

        weaponIsSwapping = false;
    }

    /// <summary>
    /// Makes the flare gun the held weapon and hides the melee weapon. Setting weaponSwap to true
    /// means the next swap lowers the gun. The ammo HUD is shown as well.
    /// </summary>
    void EnableFlareGun()
    {
        flareGunEnabled = true;

        flareGun.SetActive(true);
        flareGun.animation.Play("GunUp");
        weaponSwap = true;
        meleeWeapon.SetActive(false);
        flareTutorialDone = true;

        flareAmmoAll.guiTexture.enabled = true;
        flareAmmo.guiTexture.enabled = true;
        ammoText.guiText.enabled = true;
    }

    /// <summary>
    /// The TorchUp animation plays on torchObject, a separate object from the torch that gets
    /// activated. The battery HUD is shown as well.
    /// </summary>
    void EnableTorch()
    {
        torchEnabled = true;

        torch.SetActive(true);
        torchObject.animation.Play("TorchUp");

        torchBatteryLevel.guiTexture.enabled = true;


    }

    /// <summary>
    /// Activates the melee weapon and plays WeaponUp. It leaves weaponSwap as it is.
    /// </summary>
    void EnableMeleeWeapon()
    {
        meleeWeaponEnabled = true;
        meleeTorchTutorialDone = true;

        meleeWeapon.SetActive(true);
        meleeWeapon.animation.Play("WeaponUp");

    }

    /// <summary>
    /// The one-second window uses scaled time, so a pause holds footstepPlaying at true.
    /// </summary>
    IEnumerator FootstepAudio()
    {
        footstepPlaying = true;
        yield return new WaitForSeconds(1);
        footstepPlaying = false;
    }
}
