/*
 * Runs timed enemy waves in a generated room. EnemyRound sets up a wave, and SpawnEnemies then
 * creates one enemy at a time, at a random side-wall position, until numEnemies is empty. Update
 * watches for numEnemies and numEnemiesAlive both reaching zero. It then clears enemyRoundStart
 * and, once per wave through lightControlSwitch, runs LightColourControl, which turns the room
 * lights back to warm white; during a wave that same coroutine turns them red. A single tutorial
 * enemy is spawned once, after the player has both the torch and the melee weapon. numEnemiesAlive
 * is only increased in this file, and the wave-end check needs it to return to zero.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawn : MonoBehaviour {

	public RoomGen roomGen;
	public AmbientSoundControl ambientSoundScript;
	public Vector3 eSpawnPosRight;
	public Vector3 eSpawnPosLeft;
	public Vector3 eSpawnPos;
	public float eSpawnPosLOR;
	public float eSpawnPosZRange;
	public bool enemyRoundStart;
	public int enemyRoundNum;
	public int numEnemiesRound;
	public int numEnemies;
	public int numEnemiesAlive;
	public Rigidbody enemy;
	public Rigidbody enemyAlt;
	public bool tutorialEnemySpawned;
	public MainGameScript mainGameScript;
	public float randomEnemy;
	public bool lightControlSwitch;
	public bool tutorialRoundStart;
	
	void Awake()
	{
		// All three collaborators are looked up on the object named "Scripts", so that object must
		// exist when Awake runs.
		roomGen = GameObject.Find ("Scripts").GetComponent(typeof(RoomGen)) as RoomGen;
		mainGameScript = GameObject.Find ("Scripts").GetComponent(typeof(MainGameScript)) as MainGameScript;
		ambientSoundScript = GameObject.Find ("Scripts").GetComponent(typeof(AmbientSoundControl)) as AmbientSoundControl;
	}
	
	void Start ()
	{
		// The round counters restart at zero, so the first EnemyRound gives 2 enemies, the second
		// 4, and so on.
		numEnemiesAlive = 0;
		enemyRoundNum = 0;
		numEnemiesRound = 0;
		tutorialEnemySpawned = false;
	}
	
	void Update ()
	{
		
		// This is true on every frame between waves, which is why lightControlSwitch guards the
		// light change so that it runs only once.
		if(numEnemies == 0 && numEnemiesAlive == 0)
		{		
			enemyRoundStart = false;
		
			if(lightControlSwitch == true)
			{
				lightControlSwitch = false;
				StartCoroutine(LightColourControl());
			}
		}
		
		// tutorialEnemySpawned is set in the same frame the coroutine starts, so the tutorial
		// enemy spawns at most once per life of this component.
		if(mainGameScript.torchGot == true && mainGameScript.meleeWeaponGot == true && tutorialEnemySpawned == false)
		{
			StartCoroutine(TutorialEnemySpawn());
			tutorialEnemySpawned = true;
		}
	}
	
	/// <summary>
	/// Drains numEnemies with a random 0 to 3 second pause before each spawn; it expects EnemyRound
	/// to have filled numEnemies first.
	/// </summary>
	public IEnumerator SpawnEnemies ()
	{		

		while(numEnemies > 0)
		{			
			yield return new WaitForSeconds(Random.Range(0f,3f));
			
			// Checked again after the wait because numEnemies can change while this coroutine is
			// suspended, for example by a second SpawnEnemies running at the same time.
			if(numEnemies > 0)
			{
				randomEnemy = Random.value;
			
				// Each spawn is an even split between the two prefabs; for example 0.5 picks enemy
				// and 0.49 picks enemyAlt.
				if(randomEnemy >= 0.5f)
				{
					SpawnEnemyPosition ();
					Rigidbody newEnemy = Instantiate (enemy, eSpawnPos, transform.rotation) as Rigidbody;
					newEnemy.name = "Enemy";
					numEnemiesAlive += 1;
					numEnemies -= 1;
				}
				
				else
				{	
					SpawnEnemyPosition ();
					Rigidbody newEnemyAlt = Instantiate (enemyAlt, eSpawnPos, transform.rotation) as Rigidbody;
					newEnemyAlt.name = "EnemyAlt";
					numEnemiesAlive += 1;
					numEnemies -= 1;
				}
			}
		
		}
	}
	
	/// <summary>
	/// Builds one candidate position on each side wall, 4 units inside it, at the player's height
	/// and at a random depth kept 4 units clear of the end and front walls, then picks one side at
	/// random. For example, endWall z = 0 and frontWall z = 30 give a z between 4 and 26.
	/// </summary>
	public void SpawnEnemyPosition ()
	{
		eSpawnPosZRange = Random.Range((roomGen.endWall.transform.position.z + 4),(roomGen.frontWall.transform.position.z - 4));
		eSpawnPosRight.x = (roomGen.rightWall.transform.position.x - 4);
		eSpawnPosRight.y = roomGen.player.transform.position.y;
		eSpawnPosRight.z = eSpawnPosZRange;

		// The left side draws its own depth, so the two candidates usually differ in z.
		eSpawnPosZRange = Random.Range((roomGen.endWall.transform.position.z + 4),(roomGen.frontWall.transform.position.z - 4));
		eSpawnPosLeft.x = (roomGen.leftWall.transform.position.x + 4);
		eSpawnPosLeft.y = roomGen.player.transform.position.y;
		eSpawnPosLeft.z = eSpawnPosZRange;
		
		eSpawnPosLOR = Random.value;
		
		// The test is strictly greater than 0.5, so a value of exactly 0.5 goes to the left side.
		if(eSpawnPosLOR > 0.5f)
			eSpawnPos = eSpawnPosRight;
		else
			eSpawnPos = eSpawnPosLeft;
	}
	
	/// <summary>
	/// Starts the next wave without spawning anything itself; each call adds 2 to the wave size, so
	/// wave n has 2n enemies.
	/// </summary>
	public void EnemyRound ()
	{
		enemyRoundStart = true;
	
		if(ambientSoundScript.ambientSoundPlaying == false)
			StartCoroutine(ambientSoundScript.EnemyRoundAmbient());

		enemyRoundNum += 1;
		numEnemiesRound += 2;
		numEnemies = numEnemiesRound;
		// Both are set before LightColourControl runs. enemyRoundStart is already true, so the red
		// branch is taken, and the switch lets Update restore the lights once the wave is cleared.
		lightControlSwitch = true;

		StartCoroutine (LightColourControl());
			
	 	Debug.Log ("Number of Enemies = " + numEnemiesRound);
	}
	
	public IEnumerator TutorialEnemySpawn ()
	{
		tutorialRoundStart = true;
		
		if(ambientSoundScript.ambientSoundPlaying == false)
			StartCoroutine(ambientSoundScript.EnemyRoundAmbient());
		
		yield return new WaitForSeconds(Random.Range(0f,3f));
		
		// Counted as alive so that Update's wave-end check stays false until this count is lowered
		// again.
		numEnemiesAlive += 1;
		
		SpawnEnemyPosition ();
		Rigidbody newEnemy = Instantiate (enemy, eSpawnPos, transform.rotation) as Rigidbody;
		newEnemy.name = "Enemy";
		
		lightControlSwitch = true;
		
		StartCoroutine (LightColourControl());
		
		// Cleared only after LightColourControl has read it, because that coroutine checks its
		// flags synchronously before its first yield, so the tutorial enemy still gets red lights.
		tutorialRoundStart = false;
	}
	
	/// <summary>
	/// Picks the colour from the flags at the moment it starts: warm white when no wave or tutorial
	/// is running, red otherwise. Either way it starts the room's teleport flicker and waits 0.25 s
	/// before recolouring all ten lights.
	/// </summary>
	public IEnumerator LightColourControl ()
	{
		if(enemyRoundStart == false && tutorialRoundStart == false)
		{
			StartCoroutine(roomGen.TeleportLightFlicker());
			
			yield return new WaitForSeconds(0.25f);
			
			roomGen.leftLight01.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.leftLight02.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.leftLight03.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.leftLight04.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.rightLight01.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.rightLight02.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.rightLight03.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.rightLight04.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.frontLight.light.color = new Color(1f, 0.89f, 0.58f);
			roomGen.endLight.light.color = new Color(1f, 0.89f, 0.58f);
		}
		
		else
		{
			StartCoroutine(roomGen.TeleportLightFlicker());
			
			yield return new WaitForSeconds(0.25f);
			
			roomGen.leftLight01.light.color = new Color(1f, 0f, 0f);
			roomGen.leftLight02.light.color = new Color(1f, 0f, 0f);
			roomGen.leftLight03.light.color = new Color(1f, 0f, 0f);
			roomGen.leftLight04.light.color = new Color(1f, 0f, 0f);
			roomGen.rightLight01.light.color = new Color(1f, 0f, 0f);
			roomGen.rightLight02.light.color = new Color(1f, 0f, 0f);
			roomGen.rightLight03.light.color = new Color(1f, 0f, 0f);
			roomGen.rightLight04.light.color = new Color(1f, 0f, 0f);
			roomGen.frontLight.light.color = new Color(1f, 0f, 0f);
			roomGen.endLight.light.color = new Color(1f, 0f, 0f);
		}
	}
}
