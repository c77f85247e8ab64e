/*
This script contains everything related to the generation of the room, the lighting and the room counter. The object generation script references this script so it
knows which room the player is currently in.
*/
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Owns the room counter and the safe room and boss room targets. Every new room is built from the
/// wall start positions captured in Start, so offsets never pile up from one room to the next.
/// </summary>
[System.Serializable]
public class RoomGen : MonoBehaviour
{
    //Variable declarations

    //The next two lines set up access to the other scripts.
    public ObjectGen objectGen;
    public MainGameScript mainGameScript;
    //----------------------------------------------

    public GameObject playerRoomSpawnPos;
    public GameObject frontWall, endWall, leftWall, rightWall;

    //These are the many references to the various assets used in this script.
    public GameObject player;
    public GameObject frontLight, endLight, leftLight01, leftLight02, leftLight03, leftLight04, rightLight01,
    rightLight02, rightLight03, rightLight04;
    /// <summary>
    /// Flicker roll for MainLightsFlicker, kept in the range 0 to 2. A value below 1 means the next
    /// pass flickers the lights.
    /// </summary>
    public float mainLightsFlicker = 0;
    public GameObject liftLightRed, liftSpotLightRed;
    /// <summary>
    /// MainLightsFlicker keeps looping only while this is false. Setting it to true ends that loop
    /// the next time it checks, which can be up to 10 seconds later.
    /// </summary>
    public bool liftLightsRedOn = false;
    /// <summary>
    /// The random values are offsets from the start positions, not world positions. The start
    /// positions are z for the front and end walls and x for the side walls.
    /// </summary>
    public float randomFrontPosition, randomEndPosition, randomLeftPosition, randomRightPosition,
    fWallStartPos, eWallStartPos, lWallStartPos, rWallStartPos;
    /// <summary>
    /// Beam spacing is recomputed from the current wall positions each time a room is generated.
    /// </summary>
    public float woodenBeamRangeEnd, woodenBeamRangeFront, woodenBeamFith;
    public GameObject leftWoodBeam01, leftWoodBeam02, leftWoodBeam03, leftWoodBeam04;
    public GameObject rightWoodBeam01, rightWoodBeam02, rightWoodBeam03, rightWoodBeam04;
    public int roomCounter = 0;     //Room counter that starts from 0.
    public int safeRoomCounter, bossRoomCounter;    //Variables to hold the target counter rooms, reaching these numbers triggers a special room.
    public bool newRoom;    //Bool will be true if a new room has been spawned. It is used to teleport the player to a specific driection instead of just upwards.
    public bool safeRoom = false;   //Bool used to determine that the room is a safe room.
    public bool tutorialRoom = false;   //Bool used to determine that the room is a tutorial room
    public GameObject[] flaresAndPickups;   //An array to contain all the flares and pickups on the map, to be wiped clean.
    /// <summary>
    /// Holds a whole number from 0 to 8, because the int overload of Random.Range is used to fill
    /// it.
    /// </summary>
    public float randomTextureNumber;
    public Texture2D rockTexture01, rockTexture01Normal, rockTextureMoss, rockTextureMossNormal, rockTextureCrystal, rockTextureCrystalNormal,
    rockTextureCrystalAlt;
    public AudioClip lightHum, lightFlicker01, lightFlicker02;

    /// <summary>
    /// Every lookup below is by exact object name. A renamed or missing object leaves its field
    /// null, and the first use of that field then throws.
    /// </summary>
    public virtual void Awake (){
        //Setup of the script references.
        objectGen = (ObjectGen)GameObject.Find("Scripts").GetComponent(typeof(ObjectGen));
        mainGameScript = (MainGameScript)GameObject.Find("Scripts").GetComponent(typeof(MainGameScript));
        //---------------------

        //Setup of the field variable references that are in the inspector.
        playerRoomSpawnPos = GameObject.Find("PlayerRoomSpawn");
        frontWall = GameObject.Find("FrontWall");
        endWall = GameObject.Find("EndWall");
        leftWall = GameObject.Find("LeftWall");
        rightWall = GameObject.Find("RightWall");
        player = GameObject.Find("Player");
        frontLight = GameObject.Find("FrontLight");
        endLight = GameObject.Find("EndLight");
        leftLight01 = GameObject.Find("LeftLight01");
        leftLight02 = GameObject.Find("LeftLight02");
        leftLight03 = GameObject.Find("LeftLight03");
        leftLight04 = GameObject.Find("LeftLight04");
        rightLight01 = GameObject.Find("RightLight01");
        rightLight02 = GameObject.Find("RightLight02");
        rightLight03 = GameObject.Find("RightLight03");
        rightLight04 = GameObject.Find("RightLight04");
        liftLightRed = GameObject.Find("LiftLightRed");
        liftSpotLightRed = GameObject.Find("LiftSpotLightRed");
        leftWoodBeam01 = GameObject.Find("LeftWoodBeam01");
        leftWoodBeam02 = GameObject.Find("LeftWoodBeam02");
        leftWoodBeam03 = GameObject.Find("LeftWoodBeam03");
        leftWoodBeam04 = GameObject.Find("LeftWoodBeam04");
        rightWoodBeam01 = GameObject.Find("RightWoodBeam01");
        rightWoodBeam02 = GameObject.Find("RightWoodBeam02");
        rightWoodBeam03 = GameObject.Find("RightWoodBeam03");
        rightWoodBeam04 = GameObject.Find("RightWoodBeam04");

    }

    /// <summary>
    /// The start positions are read here rather than in Awake, before any room has moved the walls.
    /// A room generated before Start has run would work from zeroed start positions.
    /// </summary>
    public virtual void Start (){
        // Initiate a roomcounter and protected room to be false so the player does not spawn in a protected room.
        roomCounter = 0;
        safeRoom = false;

        //Sets the target room for the safe room counter, between 4 and 6 rooms.
        safeRoomCounter = (int)(roomCounter + Mathf.Round(Random.Range(4, 7)));

        //Sets the target room for the boss room counter, between 7 and 19 rooms.
        bossRoomCounter = (int)(Mathf.Round(Random.Range(7, 20)));

        //These keep a reference for the positions of the walls to be used later.
        fWallStartPos = frontWall.transform.position.z;
        eWallStartPos = endWall.transform.position.z;
        lWallStartPos = leftWall.transform.position.x;
        rWallStartPos = rightWall.transform.position.x;

        //Turns red lift lights off on start.
        liftLightsRedOn = false;

        //Starts the cycle of the main lights flickering
        StartCoroutine(MainLightsFlicker());
    }

    /// <summary>
    /// Any press of Backspace builds a room, with nothing else to gate it. Two presses close
    /// together run two GenerateRoom coroutines that overlap.
    /// </summary>
    public virtual void Update (){
        //Debug key to generate a new coridor.
        if(Input.GetKeyDown (KeyCode.Backspace))
        {
            StartCoroutine(GenerateRoom());
        }
    }

    //Coroutine started when a new room is generated
    public virtual IEnumerator GenerateRoom (){
        roomCounter = roomCounter + 1;      //Increase the room counter by 1.
        safeRoom = false;                   //Set the safe room to false so the player spawns in a new room.
        tutorialRoom = false;  //Tutorial room bool set to false

        //If the melee torch tutorial has not been done yet the player will spawn in an empty room and will get a tutorial about melee and barrels
        if(mainGameScript.meleeTorchTutorialDone == false)
        {
            tutorialRoom = true;    //Tutorial room bool set to true

            //Sets the walls to a fixed position
            frontWall.transform.position = new Vector3(frontWall.transform.position.x, frontWall.transform.position.y,  (fWallStartPos + -5));
            endWall.transform.position = new Vector3(endWall.transform.position.x, endWall.transform.position.y, eWallStartPos + 5);
            leftWall.transform.position = new Vector3(lWallStartPos + 2, leftWall.transform.position.y, leftWall.transform.position.z);
            rightWall.transform.position = new Vector3(rWallStartPos + -2, rightWall.transform.position.y, rightWall.transform.position.z);

            //Generates the objects for the melee tutorial room
            objectGen.GenerateMeleeTutorialRoomObjects();
        }
        //Else if the flare tutorial has not been done yet the player will spawn in an empty room and will get a tutorial about flares and batteries
        else if(mainGameScript.flareTutorialDone == false)
        {
            tutorialRoom = true;   //Tutorial room bool set to true

            //Sets the walls to a fixed position
            frontWall.transform.position = new Vector3(frontWall.transform.position.x, frontWall.transform.position.y,  (fWallStartPos + -10));
            endWall.transform.position = new Vector3(endWall.transform.position.x, endWall.transform.position.y, eWallStartPos + 10);
            leftWall.transform.position = new Vector3(lWallStartPos + 4, leftWall.transform.position.y, leftWall.transform.position.z);
            rightWall.transform.position = new Vector3(rWallStartPos + -4, rightWall.transform.position.y, rightWall.transform.position.z);

            //Generates the objects for the flare tutorial room
            objectGen.GenerateFlareTutorialRoomObjects();
        }
        //Else if the safe room counter target is met the player will spawn in a safe room with no enemies
        else if(roomCounter == safeRoomCounter)
        {
            safeRoom = true;        //Sets the safe room bool to true. Enemies check for this and turn away from the player if they spawn into the same room.

            //Sets the walls to a fixed position.
            frontWall.transform.position = new Vector3(frontWall.transform.position.x, frontWall.transform.position.y,  (fWallStartPos + -10));
            endWall.transform.position = new Vector3(endWall.transform.position.x, endWall.transform.position.y, eWallStartPos + 10);
            leftWall.transform.position = new Vector3(lWallStartPos + 4, leftWall.transform.position.y, leftWall.transform.position.z);
            rightWall.transform.position = new Vector3(rWallStartPos + -4, rightWall.transform.position.y, rightWall.transform.position.z);

            //Generates the objects for the safe room
            objectGen.GenerateSafeRoomObjects();

            // The next target is 4 to 9 rooms after this one, since the maximum of 10 is left out.
            // For example, a safe room at room 5 sets the next target somewhere from 9 to 14.
            safeRoomCounter = (int)(roomCounter + Mathf.Round(Random.Range(4, 10)));        //Sets a new room target for the next safe room.
        }
        //Else no special room has been spawned and the player spawns in a normal semi-random generated room with enemies and hazards
        else
        {
            //Spawns the walls in a semi-random position.
            WallReposition();

            //Generates the objects with the Objects script.
            objectGen.GenerateObjects();
        }

        // This must run before WoodenBeamsPosition only in the sense that both follow the wall
        // moves. RandomTexture copies the end wall's old texture onto the front wall before it
        // picks a new one.
        RandomTexture();    //Sets a random texture for the end wall

        // Started without waiting, so the roughly 0.7 second flicker plays on while the old
        // objects are cleared and the player is moved.
        StartCoroutine(TeleportLightFlicker());     //Flickers the lights as if the power has just been restored in a new room
        WoodenBeamsPosition();  //Resets the wooden beams in the hallway to ensure a dynamic placement of the beams.

        //Collects all the flares and pickups in the level and putsthem into an array to be wiped clean on starting a new room in a convenient one-hit delete line.
        flaresAndPickups = GameObject.FindGameObjectsWithTag("Flare").Concat(GameObject.FindGameObjectsWithTag("DeadFlare")).Concat(GameObject.FindGameObjectsWithTag("Ammo")).Concat(GameObject.FindGameObjectsWithTag("Battery")).Concat(GameObject.FindGameObjectsWithTag("Enemy")).ToArray();
        for (int i = 0; i < flaresAndPickups.Length; i++)
        {
            // Destroy only takes effect at the end of the frame, which is why there is a wait
            // before the teleport.
            Destroy(flaresAndPickups[i]);       //Destroy's the items in the array one at a time.
        }
        // The wait lets the queued destroys finish before the player arrives in the room.
        yield return new WaitForSeconds(0.1f);      //Waits for a bit for the items to be destroyed so they are not there for the player to see.

        //Teleports the player and flags that a new room has been entered.
        player.transform.position = playerRoomSpawnPos.transform.position;
        // Set after the teleport so anything reading the flag sees the player already at the spawn
        // point. Nothing in this file resets it.
        newRoom = true;
        yield return null;     //Waits a frame.

    }



    //Repositions the walls to generate a new random room
    public virtual void WallReposition (){

        //Randomises the position of each wall.
        randomFrontPosition = Random.Range(-10f, 20f);
        randomEndPosition = Random.Range(-20f, 10f);
        randomLeftPosition = Random.Range(-20f, 4f);
        randomRightPosition = Random.Range(-4f, 20f);

            //Adjusts the front wall's position.
            frontWall.transform.position = new Vector3(frontWall.transform.position.x, frontWall.transform.position.y,  (fWallStartPos + randomFrontPosition));
            //Adjusts the back wall's position.
            endWall.transform.position = new Vector3(endWall.transform.position.x, endWall.transform.position.y, eWallStartPos + randomEndPosition);
            //Adjusts the left wall's position.
            leftWall.transform.position = new Vector3(lWallStartPos + randomLeftPosition, leftWall.transform.position.y, leftWall.transform.position.z);
            //Adjusts the right wall's position.
            rightWall.transform.position = new Vector3(rWallStartPos + randomRightPosition, rightWall.transform.position.y, rightWall.transform.position.z);
    }

    //Coroutine to flicker all the lights as if they have just turned on
    public virtual IEnumerator TeleportLightFlicker (){
        //Sets all the lights to flicker back on.
        leftLight01.audio.clip = lightFlicker02;
        leftLight02.audio.clip = lightFlicker02;
        leftLight03.audio.clip = lightFlicker02;
        leftLight04.audio.clip = lightFlicker02;
        rightLight01.audio.clip = lightFlicker02;
        rightLight02.audio.clip = lightFlicker02;
        rightLight03.audio.clip = lightFlicker02;
        rightLight04.audio.clip = lightFlicker02;
        frontLight.audio.clip = lightFlicker02;
        endLight.audio.clip = lightFlicker02;
        // Looping is turned off so each Play gives one burst. It is turned back on for the hum at
        // the end.
        leftLight01.audio.loop = false;
        leftLight02.audio.loop = false;
        leftLight03.audio.loop = false;
        leftLight04.audio.loop = false;
        rightLight01.audio.loop = false;
        rightLight02.audio.loop = false;
        rightLight03.audio.loop = false;
        rightLight04.audio.loop = false;
        frontLight.audio.loop = false;
        endLight.audio.loop = false;

        //Sets all the lights to off initially.
        leftLight01.light.enabled = false;
        leftLight02.light.enabled = false;
        leftLight03.light.enabled = false;
        leftLight04.light.enabled = false;
        rightLight01.light.enabled = false;
        rightLight02.light.enabled = false;
        rightLight03.light.enabled = false;
        rightLight04.light.enabled = false;
        frontLight.light.enabled = false;
        endLight.light.enabled = false;
        yield return new WaitForSeconds(0.1f);

        //Lights flicker on for a brief time...
        leftLight01.audio.Play();
        leftLight02.audio.Play();
        leftLight03.audio.Play();
        leftLight04.audio.Play();
        rightLight01.audio.Play();
        rightLight02.audio.Play();
        rightLight03.audio.Play();
        rightLight04.audio.Play();
        frontLight.audio.Play();
        endLight.audio.Play();
        leftLight01.light.enabled = true;
        leftLight02.light.enabled = true;
        leftLight03.light.enabled = true;
        leftLight04.light.enabled = true;
        rightLight01.light.enabled = true;
        rightLight02.light.enabled = true;
        rightLight03.light.enabled = true;
        rightLight04.light.enabled = true;
        frontLight.light.enabled = true;
        endLight.light.enabled = true;
        yield return new WaitForSeconds(0.05f);

        //...then off...
        leftLight01.light.enabled = false;
        leftLight02.light.enabled = false;
        leftLight03.light.enabled = false;
        leftLight04.light.enabled = false;
        rightLight01.light.enabled = false;
        rightLight02.light.enabled = false;
        rightLight03.light.enabled = false;
        rightLight04.light.enabled = false;
        frontLight.light.enabled = false;
        endLight.light.enabled = false;
        yield return new WaitForSeconds(0.05f);

        //...then back on...
        leftLight01.audio.Play();
        leftLight02.audio.Play();
        leftLight03.audio.Play();
        leftLight04.audio.Play();
        rightLight01.audio.Play();
        rightLight02.audio.Play();
        rightLight03.audio.Play();
        rightLight04.audio.Play();
        frontLight.audio.Play();
        endLight.audio.Play();
        leftLight01.light.enabled = true;
        leftLight02.light.enabled = true;
        leftLight03.light.enabled = true;
        leftLight04.light.enabled = true;
        rightLight01.light.enabled = true;
        rightLight02.light.enabled = true;
        rightLight03.light.enabled = true;
        rightLight04.light.enabled = true;
        frontLight.light.enabled = true;
        endLight.light.enabled = true;
        yield return new WaitForSeconds(0.05f);

        //...until the lights go off for good before they flicker on and cycle the loop.
        leftLight01.light.enabled = false;
        leftLight02.light.enabled = false;
        leftLight03.light.enabled = false;
        leftLight04.light.enabled = false;
        rightLight01.light.enabled = false;
        rightLight02.light.enabled = false;
        rightLight03.light.enabled = false;
        rightLight04.light.enabled = false;
        frontLight.light.enabled = false;
        endLight.light.enabled = false;

        //Sets the lights sound clip to the flicker version.
        leftLight01.audio.clip = lightFlicker02;
        leftLight02.audio.clip = lightFlicker02;
        leftLight03.audio.clip = lightFlicker02;
        leftLight04.audio.clip = lightFlicker02;
        rightLight01.audio.clip = lightFlicker02;
        rightLight02.audio.clip = lightFlicker02;
        rightLight03.audio.clip = lightFlicker02;
        rightLight04.audio.clip = lightFlicker02;
        frontLight.audio.clip = lightFlicker02;
        endLight.audio.clip = lightFlicker02;
        yield return new WaitForSeconds(0.25f);

        //Lights flicker back on as they normally would.
        leftLight01.audio.Play();
        leftLight02.audio.Play();
        leftLight03.audio.Play();
        leftLight04.audio.Play();
        rightLight01.audio.Play();
        rightLight02.audio.Play();
        rightLight03.audio.Play();
        rightLight04.audio.Play();
        frontLight.audio.Play();
        endLight.audio.Play();
        leftLight01.light.enabled = true;
        leftLight02.light.enabled = true;
        leftLight03.light.enabled = true;
        leftLight04.light.enabled = true;
        rightLight01.light.enabled = true;
        rightLight02.light.enabled = true;
        rightLight03.light.enabled = true;
        rightLight04.light.enabled = true;
        frontLight.light.enabled = true;
        endLight.light.enabled = true;
        yield return new WaitForSeconds(0.25f);

        //Changes the audio back to the normal lights hum.
        leftLight01.audio.clip = lightHum;
        leftLight02.audio.clip = lightHum;
        leftLight03.audio.clip = lightHum;
        leftLight04.audio.clip = lightHum;
        rightLight01.audio.clip = lightHum;
        rightLight02.audio.clip = lightHum;
        rightLight03.audio.clip = lightHum;
        rightLight04.audio.clip = lightHum;
        frontLight.audio.clip = lightHum;
        endLight.audio.clip = lightHum;
        leftLight01.audio.loop = true;
        leftLight02.audio.loop = true;
        leftLight03.audio.loop = true;
        leftLight04.audio.loop = true;
        rightLight01.audio.loop = true;
        rightLight02.audio.loop = true;
        rightLight03.audio.loop = true;
        rightLight04.audio.loop = true;
        frontLight.audio.loop = true;
        endLight.audio.loop = true;
        // Only the hum is set to 0.1 volume. The flicker clips play at whatever volume was left
        // from before, which after the first cycle is 0.1.
        leftLight01.audio.volume = 0.1f;
        leftLight02.audio.volume = 0.1f;
        leftLight03.audio.volume = 0.1f;
        leftLight04.audio.volume = 0.1f;
        rightLight01.audio.volume = 0.1f;
        rightLight02.audio.volume = 0.1f;
        rightLight03.audio.volume = 0.1f;
        rightLight04.audio.volume = 0.1f;
        frontLight.audio.volume = 0.1f;
        endLight.audio.volume = 0.1f;
        leftLight01.audio.Play();
        leftLight02.audio.Play();
        leftLight03.audio.Play();
        leftLight04.audio.Play();
        rightLight01.audio.Play();
        rightLight02.audio.Play();
        rightLight03.audio.Play();
        rightLight04.audio.Play();
        frontLight.audio.Play();
        // The lights end enabled, with the hum playing in a loop.
        endLight.audio.Play();
    }

    //Constant coroutine which randomly flickers the lights to create a loop of flickering lights
    public virtual IEnumerator MainLightsFlicker (){

        //Constant while loop so the lights never stop flickering while the lift lights are off
        while (liftLightsRedOn == false)
        {
            //Every 10 seconds the lights may flicker, depending on the random light delay counter
            if(mainLightsFlicker < 1)
            {
                //Sets all the lights to flicker back on.
                leftLight01.audio.clip = lightFlicker02;
                leftLight02.audio.clip = lightFlicker02;
                leftLight03.audio.clip = lightFlicker02;
                leftLight04.audio.clip = lightFlicker02;
                rightLight01.audio.clip = lightFlicker02;
                rightLight02.audio.clip = lightFlicker02;
                rightLight03.audio.clip = lightFlicker02;
                rightLight04.audio.clip = lightFlicker02;
                frontLight.audio.clip = lightFlicker02;
                endLight.audio.clip = lightFlicker02;
                leftLight01.audio.loop = false;
                leftLight02.audio.loop = false;
                leftLight03.audio.loop = false;
                leftLight04.audio.loop = false;
                rightLight01.audio.loop = false;
                rightLight02.audio.loop = false;
                rightLight03.audio.loop = false;
                rightLight04.audio.loop = false;
                frontLight.audio.loop = false;
                endLight.audio.loop = false;

                //Sets all the lights to off initially.
                leftLight01.light.enabled = false;
                leftLight02.light.enabled = false;
                leftLight03.light.enabled = false;
                leftLight04.light.enabled = false;
                rightLight01.light.enabled = false;
                rightLight02.light.enabled = false;
                rightLight03.light.enabled = false;
                rightLight04.light.enabled = false;
                frontLight.light.enabled = false;
                endLight.light.enabled = false;
                yield return new WaitForSeconds(0.1f);

                //Lights flicker on for a brief time...
                leftLight01.audio.Play();
                leftLight02.audio.Play();
                leftLight03.audio.Play();
                leftLight04.audio.Play();
                rightLight01.audio.Play();
                rightLight02.audio.Play();
                rightLight03.audio.Play();
                rightLight04.audio.Play();
                frontLight.audio.Play();
                endLight.audio.Play();
                leftLight01.light.enabled = true;
                leftLight02.light.enabled = true;
                leftLight03.light.enabled = true;
                leftLight04.light.enabled = true;
                rightLight01.light.enabled = true;
                rightLight02.light.enabled = true;
                rightLight03.light.enabled = true;
                rightLight04.light.enabled = true;
                frontLight.light.enabled = true;
                endLight.light.enabled = true;
                yield return new WaitForSeconds(0.05f);

                //...then off...
                leftLight01.light.enabled = false;
                leftLight02.light.enabled = false;
                leftLight03.light.enabled = false;
                leftLight04.light.enabled = false;
                rightLight01.light.enabled = false;
                rightLight02.light.enabled = false;
                rightLight03.light.enabled = false;
                rightLight04.light.enabled = false;
                frontLight.light.enabled = false;
                endLight.light.enabled = false;
                yield return new WaitForSeconds(0.05f);

                //...then back on...
                leftLight01.audio.Play();
                leftLight02.audio.Play();
                leftLight03.audio.Play();
                leftLight04.audio.Play();
                rightLight01.audio.Play();
                rightLight02.audio.Play();
                rightLight03.audio.Play();
                rightLight04.audio.Play();
                frontLight.audio.Play();
                endLight.audio.Play();
                leftLight01.light.enabled = true;
                leftLight02.light.enabled = true;
                leftLight03.light.enabled = true;
                leftLight04.light.enabled = true;
                rightLight01.light.enabled = true;
                rightLight02.light.enabled = true;
                rightLight03.light.enabled = true;
                rightLight04.light.enabled = true;
                frontLight.light.enabled = true;
                endLight.light.enabled = true;
                yield return new WaitForSeconds(0.05f);

                //...until the lights go off for good before they flicker on and cycle the loop.
                leftLight01.light.enabled = false;
                leftLight02.light.enabled = false;
                leftLight03.light.enabled = false;
                leftLight04.light.enabled = false;
                rightLight01.light.enabled = false;
                rightLight02.light.enabled = false;
                rightLight03.light.enabled = false;
                rightLight04.light.enabled = false;
                frontLight.light.enabled = false;
                endLight.light.enabled = false;

                //Sets the lights sound clip to the flicker version.
                leftLight01.audio.clip = lightFlicker02;
                leftLight02.audio.clip = lightFlicker02;
                leftLight03.audio.clip = lightFlicker02;
                leftLight04.audio.clip = lightFlicker02;
                rightLight01.audio.clip = lightFlicker02;
                rightLight02.audio.clip = lightFlicker02;
                rightLight03.audio.clip = lightFlicker02;
                rightLight04.audio.clip = lightFlicker02;
                frontLight.audio.clip = lightFlicker02;
                endLight.audio.clip = lightFlicker02;
                yield return new WaitForSeconds(0.25f);

                //Lights flicker back on as they normally would.
                leftLight01.audio.Play();
                leftLight02.audio.Play();
                leftLight03.audio.Play();
                leftLight04.audio.Play();
                rightLight01.audio.Play();
                rightLight02.audio.Play();
                rightLight03.audio.Play();
                rightLight04.audio.Play();
                frontLight.audio.Play();
                endLight.audio.Play();
                leftLight01.light.enabled = true;
                leftLight02.light.enabled = true;
                leftLight03.light.enabled = true;
                leftLight04.light.enabled = true;
                rightLight01.light.enabled = true;
                rightLight02.light.enabled = true;
                rightLight03.light.enabled = true;
                rightLight04.light.enabled = true;
                frontLight.light.enabled = true;
                endLight.light.enabled = !liftLightsRedOn;     //Unless the lift lights went red during this flicker
                yield return new WaitForSeconds(0.25f);

                //Changes the audio back to the normal lights hum.
                leftLight01.audio.clip = lightHum;
                leftLight02.audio.clip = lightHum;
                leftLight03.audio.clip = lightHum;
                leftLight04.audio.clip = lightHum;
                rightLight01.audio.clip = lightHum;
                rightLight02.audio.clip = lightHum;
                rightLight03.audio.clip = lightHum;
                rightLight04.audio.clip = lightHum;
                frontLight.audio.clip = lightHum;
                endLight.audio.clip = lightHum;
                leftLight01.audio.loop = true;
                leftLight02.audio.loop = true;
                leftLight03.audio.loop = true;
                leftLight04.audio.loop = true;
                rightLight01.audio.loop = true;
                rightLight02.audio.loop = true;
                rightLight03.audio.loop = true;
                rightLight04.audio.loop = true;
                frontLight.audio.loop = true;
                endLight.audio.loop = true;
                leftLight01.audio.volume = 0.1f;
                leftLight02.audio.volume = 0.1f;
                leftLight03.audio.volume = 0.1f;
                leftLight04.audio.volume = 0.1f;
                rightLight01.audio.volume = 0.1f;
                rightLight02.audio.volume = 0.1f;
                rightLight03.audio.volume = 0.1f;
                rightLight04.audio.volume = 0.1f;
                frontLight.audio.volume = 0.1f;
                endLight.audio.volume = 0.1f;
                leftLight01.audio.Play();
                leftLight02.audio.Play();
                leftLight03.audio.Play();
                leftLight04.audio.Play();
                rightLight01.audio.Play();
                rightLight02.audio.Play();
                rightLight03.audio.Play();
                rightLight04.audio.Play();
                frontLight.audio.Play();
                endLight.audio.Play();

                // Rolled after the flicker, then 10 seconds pass before the loop condition is
                // checked again.
                mainLightsFlicker = Random.value * 2;       //Sets the light delay counter to a random number between 0 and 2, used to determine whether the lights flicker next time
                yield return new WaitForSeconds(10);
            }
            else    //Else the lights stay on as they normally do...
            {
                mainLightsFlicker = Random.value * 2;           //Sets the light delay counter to a random number between 0 and 2, used to determine whether the lights flicker next time
                yield return new WaitForSeconds(10);        //Waits 10 seconds before going through the loop again
            }

        }  //The loop ends while the lift lights are on

    }

    //Positions the wooden supports down the middle of the hallway to the end of the level evenly
    public virtual void WoodenBeamsPosition (){
        //Work out the position in the hallway of the first three support beams
        woodenBeamRangeEnd = endWall.transform.position.z;      //Start of the hallway
        woodenBeamRangeFront = frontWall.transform.position.z;      //End of the hallway
        // This is signed. If the front wall's z is less than the end wall's z, the fifth is
        // negative, and the beams still land between the two walls.
        woodenBeamFith = (woodenBeamRangeFront - woodenBeamRangeEnd) / 5;       //Fith of the room with each beam bieng set every fith

        //Setting the left beams...
        leftWoodBeam01.transform.position = new Vector3(leftWoodBeam01.transform.position.x, leftWoodBeam01.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith));
        leftWoodBeam02.transform.position = new Vector3(leftWoodBeam02.transform.position.x, leftWoodBeam02.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith * 2));
        leftWoodBeam03.transform.position = new Vector3(leftWoodBeam03.transform.position.x, leftWoodBeam03.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith * 3));
        leftWoodBeam04.transform.position = new Vector3(leftWoodBeam04.transform.position.x, leftWoodBeam04.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith * 4));

        //The right beams...
        rightWoodBeam01.transform.position = new Vector3(rightWoodBeam01.transform.position.x, rightWoodBeam01.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith));
        rightWoodBeam02.transform.position = new Vector3(rightWoodBeam02.transform.position.x, rightWoodBeam02.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith * 2));
        rightWoodBeam03.transform.position = new Vector3(rightWoodBeam03.transform.position.x, rightWoodBeam03.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith * 3));
        rightWoodBeam04.transform.position = new Vector3(rightWoodBeam04.transform.position.x, rightWoodBeam04.transform.position.y, woodenBeamRangeEnd + (woodenBeamFith * 4));
    }

    //Starts the lift lights to be red, these tell the player their conformation to fight the Shadow Man boss is true.
    public virtual void LiftLightsRedStart (){
        liftLightsRedOn = true;     //Sets some things off
        endLight.light.enabled = false;     // End light goes off
        liftLightRed.light.enabled = true;      //Red lights on...
        liftSpotLightRed.light.enabled = true;
        // With iTween RotateBy, "y" 1 means one full turn. This sets the spot light turning once a
        // second, looping with linear easing. Nothing in LiftLightsRedStop stops this tween.
        iTween.RotateBy(liftSpotLightRed, iTween.Hash("y", 1, "easeType", "linear", "loopType", "loop", "time", 1));
    }

    //Stops the lift lights being red just ends them.
    public virtual void LiftLightsRedStop (){
        liftLightsRedOn = false;
        StartCoroutine(MainLightsFlicker());        //Starts the lights flickering again
        endLight.light.enabled = true;      //End light back on, red lights go off...
        liftLightRed.light.enabled = false;
        liftSpotLightRed.light.enabled = false;
    }

    //Function to set a random texture for the end wall.
    public virtual void RandomTexture (){
        //Sets a random texture number.
        randomTextureNumber = Random.Range(0, 9);
        //Sets the last wall in the room to be the texture put on the last room so the previous room still keeps the current room's
        frontWall.renderer.sharedMaterial.SetTexture("_MainTex", endWall.renderer.sharedMaterial.GetTexture("_MainTex"));
        frontWall.renderer.sharedMaterial.SetTexture("_BumpMap", endWall.renderer.sharedMaterial.GetTexture("_BumpMap"));

        //If statement to change the texture depending on the random value.
        if(randomTextureNumber < 3)
        {
            endWall.renderer.sharedMaterial.SetTexture("_MainTex", rockTextureMoss);
            endWall.renderer.sharedMaterial.SetTexture("_BumpMap", rockTextureMossNormal);
        }
        if(randomTextureNumber >= 3 &&  randomTextureNumber < 5)
        {
            endWall.renderer.sharedMaterial.SetTexture("_MainTex", rockTexture01);
            endWall.renderer.sharedMaterial.SetTexture("_BumpMap", rockTexture01Normal);
        }
        if(randomTextureNumber >= 5 &&  randomTextureNumber < 7)
        {
            endWall.renderer.sharedMaterial.SetTexture("_MainTex", rockTextureCrystal);
            endWall.renderer.sharedMaterial.SetTexture("_BumpMap", rockTextureCrystalNormal);
        }
        if(randomTextureNumber >= 7)
        {
            endWall.renderer.sharedMaterial.SetTexture("_MainTex", rockTextureCrystalAlt);
            // The alternate crystal reuses the crystal normal map.
            endWall.renderer.sharedMaterial.SetTexture("_BumpMap", rockTextureCrystalNormal);
        }
    }
}
