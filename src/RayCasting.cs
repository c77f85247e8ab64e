/*
 * Drives the player's look-to-interact and melee input each frame by casting forward rays from
 * this object's transform. A 5-unit ray highlights tagged pickups, buttons and the lift lever; on
 * E it applies a pickup or starts a door, lift or room coroutine. A 2.5-unit ray damages enemies
 * when Fire1 is released. The coroutines set shared bool flags (endDoorOpened, frontDoorOpened,
 * liftGoingDown, liftDown, meleeHit) that gate which interactions Update accepts, so the lift
 * cycle runs lever, LiftDown, FakeDoorButton, then RoomRespawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RayCasting : MonoBehaviour
{

public GameObject lift, endDoorOpen, frontDoorOpen, liftLever;
public float liftStart;

public bool endDoorOpened = false;
public bool frontDoorOpened = false;
public bool liftDown = false;
public EnemySpawn enemySpawn;
public EnemyScript enemyScript;
public bool meleeHit = false;
public GameObject endLift;

public AudioSource liftAudio1;
public AudioSource liftAudio2;

public GameObject player;
public RoomGen roomGen;
public MainGameScript mainGameScript;
public FlareGun flareGunScript;
public TorchController torchScript;
public HealthAndPickups healthAndPickups;
public GameObject meleeWeapon;
public bool liftGoingDown;

public void Awake () {
	enemySpawn = GameObject.Find("Scripts").GetComponent<EnemySpawn>();
	roomGen = GameObject.Find("Scripts").GetComponent<RoomGen>();
	mainGameScript = GameObject.Find("Scripts").GetComponent<MainGameScript>();

	flareGunScript = GameObject.Find("FlareSpawn").GetComponent<FlareGun>();
	torchScript = GameObject.Find("Torch").GetComponent<TorchController>();
	healthAndPickups = GameObject.Find("Player").GetComponent<HealthAndPickups>();
	endLift = GameObject.Find("EndLift");
	frontDoorOpen = GameObject.Find("FrontDoor");

	endDoorOpen = GameObject.Find("EndDoor");

	endDoorOpened = false;
	frontDoorOpened = false;

	lift = GameObject.Find("EndLift");
	liftLever = GameObject.FindGameObjectWithTag("LiftLever");
	// The lift's height is recorded before anything moves it, so RoomRespawn can snap the lift
	// back to this y after LiftDown lowers it by 23.
	liftStart = lift.transform.position.y;

	liftDown = false;

	meleeHit = false;

	player = GameObject.Find("Player");

	meleeWeapon = GameObject.Find("MeleeWeapon");
}

public void Start () {

	// EndLift needs at least two AudioSource components; the first two found are played together
	// while the lift descends.
	Component[] audioSources = endLift.GetComponents(typeof(AudioSource));

	liftAudio1 = (AudioSource)audioSources[0];
	liftAudio2 = (AudioSource)audioSources[1];

	liftGoingDown = false;

}

public void Update() {

	RaycastHit hit;
	if(Physics.Raycast(transform.position, transform.forward, out hit, 5))
	{
		Debug.DrawLine (transform.position, hit.point);

		if(hit.collider.gameObject.tag == "SafeRoomBattery"){

			// The highlight coroutine is started on every frame the ray rests on the object, so
			// several brighten-then-restore passes can overlap.
			StartCoroutine(AddHighlight(hit.collider.gameObject));

			if(Input.GetKeyDown("e")){
				healthAndPickups.pickUpAudioSource.Play();
				hit.collider.gameObject.SetActive(false);
				// Adds 10 but caps the level at 100, e.g. 85 becomes 95 while 95 becomes 100.
				if(torchScript.torchBatteryLevel <= 90)
				 torchScript.torchBatteryLevel = torchScript.torchBatteryLevel + 10;
				else
				 torchScript.torchBatteryLevel = 100;
			}
		}

		if(hit.collider.gameObject.tag == "SafeRoomAmmo"){

			StartCoroutine(AddHighlight(hit.collider.gameObject));

			if(Input.GetKeyDown("e")){
				healthAndPickups.pickUpAudioSource.Play();
				hit.collider.gameObject.SetActive(false);
				flareGunScript.ammo = flareGunScript.ammo + 4;
			}
		}

		if(hit.collider.gameObject.tag == "Torch"){

			StartCoroutine(AddHighlight(hit.collider.gameObject));

			if(Input.GetKeyDown("e")){
				healthAndPickups.pickUpAudioSource.Play();
				hit.collider.gameObject.SetActive(false);
				mainGameScript.torchGot = true;
			}
		}

		if(hit.collider.gameObject.tag == "FlareGun"){

			StartCoroutine(AddHighlight(hit.collider.gameObject));

			if(Input.GetKeyDown("e")) {
				healthAndPickups.pickUpAudioSource.Play();
				hit.collider.gameObject.SetActive(false);
				mainGameScript.flareGunGot = true;
			}
		}

		if(hit.collider.gameObject.tag == "MeleeWeapon"){

			StartCoroutine(AddHighlight(hit.collider.gameObject));

			if(Input.GetKeyDown("e")) {
				healthAndPickups.pickUpAudioSource.Play();
				hit.collider.gameObject.SetActive(false);
				mainGameScript.meleeWeaponGot = true;
			}
		}

		if(hit.collider.gameObject.tag == "LiftLever" && !liftDown){
			StartCoroutine(AddHighlight(hit.collider.gameObject));

			// The lever is refused while the end door is cycling or the lift is already moving,
			// and the outer check ignores it once the lift is down.
			if(Input.GetKeyDown(KeyCode.E) && !endDoorOpened && !liftGoingDown) {

					StartCoroutine(LiftDown());
			}
		}

		// This branch opens the end door in the first room once both tutorials are done; the next
		// branch covers later rooms between enemy rounds.
		if(hit.collider.gameObject.tag == "EndDoorButton"
			   && mainGameScript.meleeTorchTutorialDone
			   && mainGameScript.tutorialEnemyKilled && roomGen.roomCounter == 1){

				StartCoroutine(AddHighlight(hit.collider.gameObject));

				if(Input.GetKeyDown(KeyCode.E) && !endDoorOpened) {

					 // DoorOpenEnd sets endDoorOpened before its first yield, so if both
					 // EndDoorButton branches match on one frame, the second one's E check fails
					 // and the door starts only once.
					 StartCoroutine(DoorOpenEnd());
				}
		}

		if(hit.collider.gameObject.tag == "EndDoorButton"
			   && !enemySpawn.enemyRoundStart && mainGameScript.flareTutorialDone){

			StartCoroutine(AddHighlight(hit.collider.gameObject));

			if(Input.GetKeyDown(KeyCode.E) && !endDoorOpened) {

				 StartCoroutine(DoorOpenEnd());
			}
		}

		if(hit.collider.gameObject.tag == "FakeDoorButton"){

			StartCoroutine(AddHighlight(hit.collider.gameObject));

			// The fake door only responds after LiftDown has finished and set liftDown.
			if(Input.GetKeyDown(KeyCode.E) && liftDown) {

				 StartCoroutine(RoomRespawn());
			}
		}

		if(hit.collider.gameObject.tag == "FrontDoorButton"
			   && !enemySpawn.enemyRoundStart){

			StartCoroutine(AddHighlight(hit.collider.gameObject));

			if(Input.GetKeyDown(KeyCode.E) && !frontDoorOpened) {

				 StartCoroutine(DoorOpenFront());
			}
		}
	}

	// For attacking the enemy with the melee weapon
	RaycastHit hit2;
	// The melee ray is shorter (2.5 units) than the interaction ray, so enemies must be closer to
	// be struck.
	if(Physics.Raycast(transform.position, transform.forward, out hit2, 2.5f))
	{
	   Debug.DrawLine (transform.position, hit2.point);

		if(hit2.collider.gameObject.tag == "Enemy"
			   && Input.GetButtonUp("Fire1")
			   && !meleeHit && mainGameScript.meleeWeaponGot
			   && !mainGameScript.weaponSwap){

				meleeWeapon.animation.Play("Hit");
				StartCoroutine(MeleeDelay());
				// Each hit removes 1 health and raises the enemy's speed by half, truncated to an
				// int, e.g. 4 becomes 6 and 3 becomes 4.
				StartCoroutine((hit2.collider.gameObject.GetComponent<EnemyScript>()).MeleeHit());

				(hit2.collider.gameObject.GetComponent<EnemyScript>()).enemyHealth = (hit2.collider.gameObject.GetComponent<EnemyScript>()).enemyHealth - 1;

				 (hit2.collider.gameObject.GetComponent<EnemyScript>()).enemySpeedConst
				= (int)((hit2.collider.gameObject.GetComponent<EnemyScript>()).enemySpeedConst * 1.5f);
		}
	}

	//Melee weapon swing
	if(Input.GetButtonUp("Fire1")
			   && !meleeHit && mainGameScript.meleeWeaponGot
			   && !mainGameScript.weaponSwap){

		// MeleeDelay sets meleeHit synchronously, so on a frame where the enemy branch above
		// already swung, this check fails and the animation is not restarted.
		meleeWeapon.animation.Play("Hit");
		StartCoroutine(MeleeDelay());
	}
}

/// <summary>
/// Brightens every material on the object tenfold for 0.1 seconds, then divides the colors by 10
/// again, e.g. a channel of 0.05 goes to 0.5 and back to 0.05.
/// </summary>
public IEnumerator AddHighlight (GameObject hiOb) {

	Material[] materials = hiOb.renderer.materials;

	for(int i = 0; i < materials.Length; i++){
		Color color = materials[i].color;
		color.r = color.r * 10;
		color.g = color.g * 10;
		color.b = color.b * 10;
		materials[i].color = color;
	}
	hiOb.renderer.materials = materials;

	yield return new WaitForSeconds(0.1f);

	Material[] materials2 = hiOb.renderer.materials;

	for(int a = 0; a < materials.Length; a++){
		Color color2 = materials2[a].color;
		color2.r = color2.r / 10;
		color2.g = color2.g / 10;
		color2.b = color2.b / 10;
		materials2[a].color = color2;
	}
	hiOb.renderer.materials = materials2;

}

/// <summary>
/// Slides the end door 2 units along x over 3 seconds, holds it for 1 more second, then slides it
/// back; endDoorOpened stays true for the full 7 seconds and blocks re-triggering.
/// </summary>
public IEnumerator DoorOpenEnd () {

	endDoorOpened = true;

	Debug.Log("Clicked");

	endDoorOpen.audio.Play();
	iTween.MoveBy(endDoorOpen , iTween.Hash("x", 2, "easeType", "linear" , "time", 3 ));

	yield return new WaitForSeconds(4);

	endDoorOpen.audio.Play();
	iTween.MoveBy(endDoorOpen , iTween.Hash("x", -2, "easeType", "linear" , "time", 3 ));

	yield return new WaitForSeconds(3);

	Debug.Log("Done");

	endDoorOpened = false;

}

public IEnumerator DoorOpenFront () {

	frontDoorOpened = true;

	Debug.Log("Clicked");

	frontDoorOpen.audio.Play();
	iTween.MoveBy(frontDoorOpen , iTween.Hash("x", 2, "easeType", "linear" , "time", 3 ));

	yield return new WaitForSeconds(4);

	frontDoorOpen.audio.Play();
	iTween.MoveBy(frontDoorOpen , iTween.Hash("x", -2, "easeType", "linear" , "time", 3 ));

	yield return new WaitForSeconds(3);

	Debug.Log("Done");

	frontDoorOpened = false;

}

/// <summary>
/// Turns the lever, then drops the lift 23 units over 11 seconds with red lights and audio; the
/// extra half second of waiting lets the tween finish before liftDown allows the fake door button.
/// </summary>
public IEnumerator LiftDown () {

	Debug.Log("Clicked");

	liftGoingDown = true;

	liftLever.audio.Play();

	iTween.RotateBy(liftLever , iTween.Hash("z", 0.17f, "easeType", "linear" , "time", 1 ));

	yield return new WaitForSeconds(1);

	// light effect flashes
	roomGen.LiftLightsRedStart();

	iTween.MoveBy(lift , iTween.Hash("y", -23, "easeType", "easeInOutBounce" , "time", 11 ));
	liftAudio1.Play();
	liftAudio2.Play();

	yield return new WaitForSeconds(11.5f);

	liftAudio1.Stop();
	liftAudio2.Stop();

	roomGen.LiftLightsRedStop();
	liftDown = true;
	liftGoingDown = false;
	Debug.Log("Done");
}

/// <summary>
/// Builds the next room, waits a second, opens the front door and returns the lift and lever to
/// their starting state so the lever can be used again.
/// </summary>
public IEnumerator RoomRespawn () {
	Debug.Log("Clicked");

	StartCoroutine(roomGen.GenerateRoom());

	yield return new WaitForSeconds(1);


	StartCoroutine(DoorOpenFront());

	Vector3 liftPosition = lift.transform.position;
	liftPosition.y = liftStart;
	lift.transform.position = liftPosition;

	iTween.RotateBy(liftLever , iTween.Hash("z", -0.17f, "easeType", "linear" , "time", .5f ));

	liftDown = false;
	Debug.Log("Done");
}

/// <summary>
/// Blocks further swings for half a second after each one.
/// </summary>
public IEnumerator MeleeDelay () {
	meleeHit = true;
	yield return new WaitForSeconds(0.5f);
	meleeHit = false;
}
}
