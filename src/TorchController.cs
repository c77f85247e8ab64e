/*
 * Runs a player's torch: each frame it casts nine rays fanned across the facing direction, and
 * while the torch is lit any tagged enemy struck first by a ray is frozen for a short time.
 * Pressing T toggles the light through Torch, which starts or stops the TorchBattery drain
 * coroutine. The battery level drives both the HUD texture and the light intensity. The lit flag,
 * the battery level and the per-enemy freeze counts are shared by Update and the coroutines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TorchController : MonoBehaviour {

	public bool torchOn;
	public float torchBatteryLevel;
	public float torchIntensity;
	public MainGameScript mainGameScript;
	public GameObject lightCone;
	public bool torchOnEnemy = false;
	// How many FreezeEnemy passes are still holding each enemy.
	public System.Collections.Generic.Dictionary<GameObject, int> enemyFreezes = new System.Collections.Generic.Dictionary<GameObject, int>();

	public void Awake () {
		// Awake fills these references before Start runs, which matters because Start already uses
		// lightCone.
		mainGameScript = (MainGameScript)GameObject.Find("Scripts").GetComponent(typeof(MainGameScript));
		lightCone = GameObject.Find("LightCone");
	}
	public void Start () {
		light.enabled = false;
		lightCone.renderer.enabled = false;
		torchOn = false;
		torchBatteryLevel = 100;
		// Matches what Update derives at full charge, since 100 / 40 gives 2.5.
		torchIntensity = 2.5f;
	}
	public void Update () {
		RaycastHit hit;
		RaycastHit hit2;
		RaycastHit hit3;
		RaycastHit hit4;
		RaycastHit hit5;
		RaycastHit hit6;
		RaycastHit hit7;
		RaycastHit hit8;
		RaycastHit hit9;
		// The nine offsets run from 0.3 to -0.3 in steps of 0.075 along the right axis, so the fan
		// spans about 17 degrees either side of forward. Each ray reaches 5 units.
		if (Physics.Raycast(transform.position, transform.forward + transform.right * 0.3f, out hit, 5)) {
			Debug.DrawLine(transform.position, hit.point);
			// Only the first collider on a ray is checked, so a wall in front hides an enemy
			// behind it. An enemy crossed by several rays gets one FreezeEnemy pass per ray each
			// frame.
			if(hit.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward + transform.right * 0.225f, out hit2, 5)) {
			Debug.DrawLine(transform.position, hit2.point);
			if(hit2.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit2.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward + transform.right * 0.15f, out hit3, 5)) {
			Debug.DrawLine(transform.position, hit3.point);
			if(hit3.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit3.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward + transform.right * 0.075f, out hit4, 5)) {
			Debug.DrawLine(transform.position, hit4.point);
			if(hit4.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit4.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward, out hit5, 5)) {
			Debug.DrawLine(transform.position, hit5.point);
			if(hit5.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit5.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward + transform.right * -0.075f, out hit6, 5)) {
			Debug.DrawLine(transform.position, hit6.point);
			if(hit6.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit6.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward + transform.right * -0.15f, out hit7, 5)) {
			Debug.DrawLine(transform.position, hit7.point);
			if(hit7.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit7.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward + transform.right * -0.225f, out hit8, 5)) {
			Debug.DrawLine(transform.position, hit8.point);
			if(hit8.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit8.collider.gameObject));
		}
		if (Physics.Raycast(transform.position, transform.forward + transform.right * -0.3f, out hit9, 5)) {
			Debug.DrawLine(transform.position, hit9.point);
			if(hit9.collider.gameObject.tag=="Enemy" && torchOn)
				StartCoroutine(FreezeEnemy(hit9.collider.gameObject));
		}
		// Only the HUD texture and the T key wait for these flags. The intensity below is updated
		// regardless.
		if(mainGameScript.torchGot && mainGameScript.gameRunning) {
			// Bands are 10 wide, so a level of 47 picks texture 04, and only a level of 100 or more
			// reaches the last branch.
			if(torchBatteryLevel<10)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture00;
			else if(torchBatteryLevel>=10 && torchBatteryLevel<20)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture01;
			else if(torchBatteryLevel>=20 && torchBatteryLevel<30)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture02;
			else if(torchBatteryLevel>=30 && torchBatteryLevel<40)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture03;
			else if(torchBatteryLevel>=40 && torchBatteryLevel<50)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture04;
			else if(torchBatteryLevel>=50 && torchBatteryLevel<60)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture05;
			else if(torchBatteryLevel>=60 && torchBatteryLevel<70)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture06;
			else if(torchBatteryLevel>=70 && torchBatteryLevel<80)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture07;
			else if(torchBatteryLevel>=80 && torchBatteryLevel<90)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture08;
			else if(torchBatteryLevel>=90 && torchBatteryLevel<100)
				mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture09;
			else if(torchBatteryLevel>10)
					mainGameScript.torchBatteryLevel.guiTexture.texture = mainGameScript.torchBatteryTexture10;
			if(Input.GetKeyDown(KeyCode.T))
				Torch();
		}
		// Intensity scales linearly with charge, so a level of 50 gives 1.25 and an empty battery
		// gives 0.
		torchIntensity = torchBatteryLevel / 40;
		light.intensity = torchIntensity;
	}
	/// <summary>
	/// Drains one unit per second while lit. The empty check runs before each wait, so a level
	/// reaching 0 switches the light off on the next pass and the drain ends there. Switching the
	/// torch off stops this drain.
	/// </summary>
	public IEnumerator TorchBattery () {
		// Rechecked after each wait, so the loop also ends once the torch is turned off.
		while(torchOn)
		{
			// Starting from 100 and losing exactly 1 each pass, the level reaches 0 after 100 lit
			// seconds.
			if(torchBatteryLevel == 0) {
				light.enabled = false;
				lightCone.renderer.enabled = false;
				torchOn = false;
				yield break;
			}
			yield return new WaitForSeconds (1);
			// The unit is taken after the wait, so the first drain comes one second after
			// switching on.
			torchBatteryLevel -= 1;
		}
	}
	public void Torch () {
		if (torchOn) {
			light.enabled = false;
			lightCone.renderer.enabled = false;
			torchOn = false;
			// The name matches the string start below. Without this stop, switching back on within
			// the same second would leave the old loop running beside the new one, draining two
			// units per second.
			StopCoroutine("TorchBattery");
		}
		else {
			// With an empty battery the key press does nothing.
			if(torchBatteryLevel>0)
			{
				light.enabled = true;
				lightCone.renderer.enabled = true;
				torchOn = true;
				StartCoroutine("TorchBattery");
			}
		}
	}
	/// <summary>
	/// A lit ray starts this again every frame, so an enemy held in the beam keeps being set to
	/// zero speed. Only the last pass lets it go, so it moves again about 0.1 s after the beam
	/// leaves it.
	/// </summary>
	public IEnumerator FreezeEnemy (GameObject frEnemy) {
		int freezes;
		// TryGetValue leaves freezes at 0 for an enemy not yet held, so its first pass stores 1.
		enemyFreezes.TryGetValue(frEnemy, out freezes);
		enemyFreezes[frEnemy] = freezes + 1;
		((EnemyScript)frEnemy.GetComponent(typeof(EnemyScript))).enemySpeed = 0;
		// The scream starts on every pass, so a held enemy gets a new one each frame for each ray
		// that hits it.
		StartCoroutine(((EnemyScript)frEnemy.GetComponent(typeof(EnemyScript))).EnemyScream());
		frEnemy.gameObject.animation.Stop();
		yield return new WaitForSeconds(0.1f);
		// With two rays hitting in one frame, the count goes 2, then 1, then 0 as both waits end,
		// and only the 0 step restores the speed.
		enemyFreezes[frEnemy] -= 1;
		if(enemyFreezes[frEnemy] == 0) {
			enemyFreezes.Remove(frEnemy);
			((EnemyScript)frEnemy.GetComponent(typeof(EnemyScript))).enemySpeed = ((EnemyScript)frEnemy.GetComponent(typeof(EnemyScript))).enemySpeedConst;
			frEnemy.gameObject.animation.Play();
		}
	}
}
