/*
 * Starts a wave when the player walks into this trigger in a room not yet used for a wave, while
 * the game is running and no wave is active, and only if the room is neither the safe room nor the
 * tutorial room.
 */
using UnityEngine;

public class EnemySpawnTrigger : MonoBehaviour {
	
	public EnemySpawn enemySpawn;
	public RoomGen roomGen;
	public MainGameScript mainGameScript;
	
	void Awake()
	{
		roomGen = GameObject.Find ("Scripts").GetComponent(typeof(RoomGen)) as RoomGen;
		enemySpawn = GameObject.Find ("Scripts").GetComponent(typeof(EnemySpawn)) as EnemySpawn;
		mainGameScript = GameObject.Find ("Scripts").GetComponent(typeof(MainGameScript)) as MainGameScript;
	}
	
	void OnTriggerEnter (Collider	SpawnTrigger)
	{
		if(	SpawnTrigger.gameObject.tag == "Player" && enemySpawn.enemyRoundStart == false 
		    && roomGen.newRoom	== true	&& mainGameScript.gameRunning == true && roomGen.safeRoom == false && roomGen.tutorialRoom == false)
		{
			Debug.Log("Spawn Trigger");
			// newRoom is cleared first so that re-entering the trigger does not start a second
			// wave in the same room. EnemyRound must run before SpawnEnemies so that numEnemies is
			// already filled.
			roomGen.newRoom	= false;
			enemySpawn.EnemyRound ();
			StartCoroutine(enemySpawn.SpawnEnemies());
		}
	}
}
