/*
 * Drives one enemy. Each frame it turns on the Y axis toward the player graphics and walks
 * forward. It starts attack, jump and death coroutines when distance or health thresholds are
 * crossed, and slides itself backward while a melee hit is active. Awake looks up the Scripts,
 * Player, Torch and Graphics objects by name, so they must exist in the scene, and it sets every
 * tuning value. Boolean latches let only one attack, one jump and one death run at a time. Death
 * lowers EnemySpawn.numEnemiesAlive, may drop ammo or a battery, and destroys the object two
 * seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyScript : MonoBehaviour
{

	
	public GameObject player;
	/// <summary>
	/// EnemyAttack sets enemySpeed to 0 during its windup and copies this value back into it
	/// afterwards.
	/// </summary>
	public int enemySpeedConst;
	public int enemySpeed;
	public int enemyRotationSpeed;
	public GameObject enemy;
	public float enemyDrop;
	public Rigidbody ammo;
	public Rigidbody battery;
	public bool enemyKilled;
	/// <summary>
	/// An attack starts inside enemyStartAttackDistance (3) but only lands if the player is still
	/// within this distance (1.5) after the one-second windup.
	/// </summary>
	public float enemyAttackDistance;
	public float enemyStartAttackDistance;
	public float enemyJumpDistance;
	public bool enemyJumped;
	public EnemySpawn enemySpawn;
	public int enemyHealth;
	public AudioClip enemyDeathClip;
	public AudioClip enemyNoise;
	public AudioClip enemyScream;
	public HealthAndPickups healthAndPickups;
	public bool enemyMeleeHit;
	public MainGameScript mainGameScript;
	public float knockBackSpeed;
	public bool enemyAttacking;
	public bool damageFlashOn;
	public GameObject meleeWeapon;
	public GameObject playerObject;
	public GameObject deathExplosion;
	/// <summary>
	/// Cached so that DestroyEnemy can hide every child mesh while the object stays alive to play
	/// its death clip.
	/// </summary>
	public Renderer[] renderers;
	public TorchController torchScript;
	public bool enemyScreamed;
	public AmbientSoundControl ambientSoundScript;
	
	public virtual  void  Awake (){
		this.enemySpawn = (EnemySpawn)GameObject.Find("Scripts").GetComponent(typeof(EnemySpawn));
		this.healthAndPickups = (HealthAndPickups)GameObject.Find("Player").GetComponent(typeof(HealthAndPickups));
		this.mainGameScript = (MainGameScript)GameObject.Find("Scripts").GetComponent(typeof(MainGameScript));
		this.torchScript = (TorchController)GameObject.Find("Torch").GetComponent(typeof(TorchController));
		this.ambientSoundScript = (AmbientSoundControl)GameObject.Find("Scripts").GetComponent(typeof(AmbientSoundControl));
		this.meleeWeapon = this.mainGameScript.meleeWeapon;
		this.playerObject = GameObject.Find("Graphics");
		this.enemySpeedConst = 2;
		this.enemySpeed = this.enemySpeedConst;
		this.knockBackSpeed = 10;
		this.enemyRotationSpeed = 5;
		this.enemyAttackDistance = 1.5f;
		this.enemyStartAttackDistance = 3;
		this.enemyJumpDistance = 5;
		this.enemyHealth = 3;
		this.enemy = this.gameObject;
		this.player = GameObject.Find("Player");
		this.gameObject.audio.Play();
		this.renderers = this.GetComponentsInChildren<Renderer>();
	}
	
	
	public virtual  void  Update (){
		if ((!this.enemyKilled && !this.enemyMeleeHit)) {
			// The Slerp factor is 5 × deltaTime; at 0.02 s per frame that is 0.1, so the enemy
			// turns 10% of the remaining angle each frame. The next line zeroes X and Z so a
			// difference in height never tilts the body.
			this.enemy.transform.rotation = Quaternion.Slerp(this.enemy.transform.rotation, Quaternion.LookRotation((this.playerObject.transform.position - this.enemy.transform.position)), ((this.enemyRotationSpeed * Time.deltaTime)));
			this.enemy.transform.eulerAngles = new Vector3(0, this.enemy.transform.eulerAngles.y, 0);
			// At speed 2 the enemy moves 2 units per second along its facing. Movement stops while
			// it is killed or being knocked back.
			this.enemy.transform.position = (this.enemy.transform.position + (((this.enemy.transform.forward * this.enemySpeed) * Time.deltaTime)));
		}
		// EnemyAttack sets enemyAttacking before its first yield, so the very next frame already
		// sees the latch.
		if ((((Vector3.Distance(this.transform.position, this.playerObject.transform.position) < this.enemyStartAttackDistance) 
					&& !this.enemyKilled) 
					&& !this.enemyAttacking)) {
			this.StartCoroutine_Auto(this.EnemyAttack());
		}
		if ((((Vector3.Distance(this.transform.position, this.playerObject.transform.position) < this.enemyJumpDistance) 
					&& !this.enemyKilled) 
					&& !this.enemyJumped)) {
			// The latch is set here and cleared by EnemyJump after its delay, which allows at most
			// one pending jump.
			this.enemyJumped = true;
			this.StartCoroutine_Auto(this.EnemyJump());
		}
		// Health starts at 3. The enemyKilled latch makes DestroyEnemy start only once.
		if (((this.enemyHealth < 1) 
					&& !this.enemyKilled)) {
			this.enemyKilled = true;
			this.StartCoroutine_Auto(this.DestroyEnemy());
		}
		if ((this.enemyMeleeHit && !this.enemyKilled)) {
			// While MeleeHit holds enemyMeleeHit (0.2 s), the enemy slides backward at 10 × 1.5 =
			// 15 units per second.
			this.enemy.transform.position = (this.enemy.transform.position - (((this.enemy.transform.forward * this.knockBackSpeed) * Time.deltaTime) * 1.5f));
		}
	}
	
	
	public virtual  void  OnCollisionEnter ( Collision EnemyCollision  ){
		// Any contact with a Flare sets health to zero, so the next Update starts DestroyEnemy.
		if ((EnemyCollision.gameObject.tag == "Flare") 
					&& !this.enemyKilled) {
			this.enemyHealth = (this.enemyHealth - this.enemyHealth);
		}
	}
	
	
	public virtual  System.Collections.IEnumerator  DestroyEnemy (){
		// Hiding the renderers and the collider makes the body vanish and stop colliding, but the
		// object stays alive for two more seconds so the death clip can play.
		this.audio.Stop();
		this.audio.clip = this.enemyDeathClip;
		this.audio.Play();
		this.gameObject.rigidbody.useGravity = false;
		foreach (Renderer rendererIterator in this.renderers) {
			rendererIterator.enabled = false;
		}
		this.gameObject.collider.enabled = false;
		// The explosion is placed at the enemy's X and Z but at the player's height.
		Instantiate(this.deathExplosion, new Vector3(this.transform.position.x, this.player.transform.position.y, this.transform.position.z), this.deathExplosion.transform.rotation);
		yield return new WaitForSeconds(1);
		// One roll decides both drops: 0.1 or below gives ammo, 0.9 or above gives a battery, and
		// anything in between gives nothing. For example, 0.95 drops a battery.
		this.enemyDrop = Random.value;
		this.enemySpawn.numEnemiesAlive = this.enemySpawn.numEnemiesAlive - 1;
		Debug.Log(("Number of enemies left = " + this.enemySpawn.numEnemiesAlive));
		if ((this.enemyDrop <= 0.1f)) {
			Rigidbody newAmmo = (Rigidbody) Instantiate(this.ammo, this.transform.position, this.transform.rotation);
			newAmmo.name = "Ammo";
		}
		if ((this.enemyDrop >= 0.9f)) {
			Rigidbody newBattery = (Rigidbody) Instantiate(this.battery, this.transform.position, this.transform.rotation);
			newBattery.name = "Battery";
		}
		if (!this.mainGameScript.tutorialEnemyKilled) {
			this.mainGameScript.tutorialEnemyKilled = true;
		}
		yield return new WaitForSeconds(1);
		Destroy(this.gameObject);
	}
	
	
	public virtual  System.Collections.IEnumerator  EnemyJump (){
		// Integer Random.Range gives a wait of 1 or 2 seconds here, and on the next line an offset
		// of -1 or 0 on X and on Z.
		yield return new WaitForSeconds(Random.Range(1, 3));
		enemy.transform.position = (enemy.transform.position + new Vector3(Random.Range(-1, 1), 0, Random.Range(-1, 1)));
		this.enemyJumped = false;
	}
	
	
	public virtual  System.Collections.IEnumerator  MeleeHit (){
		Debug.Log("Melee Hit");
		this.meleeWeapon.audio.Play();
		// The weapon sound leads. Knockback and the hit flash begin 0.3 s later and the knockback
		// lasts 0.2 s.
		yield return new WaitForSeconds(0.3f);
		this.enemyMeleeHit = true;
		this.StartCoroutine_Auto(this.EnemyHitFlash());
		yield return new WaitForSeconds(0.2f);
		this.enemyMeleeHit = false;
	}
	
	
	public virtual  System.Collections.IEnumerator  EnemyAttack (){
		Debug.Log("Enemy Attacking");
		this.enemyAttacking = true;
		yield return new WaitForSeconds(1);
		this.enemySpeed = 0;
		// The distance is checked again after the windup, so a player who has moved beyond 1.5
		// units takes no damage.
		if ((Vector3.Distance(this.transform.position, this.playerObject.transform.position) < this.enemyAttackDistance)) {
			this.healthAndPickups.playerHealth = (this.healthAndPickups.playerHealth - 1);
			// If a heartbeat is already playing, its length is extended by one instead of starting
			// a second heartbeat.
			if (!this.healthAndPickups.heartBeatPlaying) {
				this.healthAndPickups.StartCoroutine_Auto(this.healthAndPickups.PlayHeartBeat());
			}
			else {
				this.healthAndPickups.heartBeatLength = (this.healthAndPickups.heartBeatLength + 1);
			}
	
			this.StartCoroutine_Auto(this.DamageFlash());
			Debug.Log("Enemy Attack Hit");
		}
		this.enemyAttacking = false;
		this.enemySpeed = this.enemySpeedConst;
	}
	
	
	public virtual  System.Collections.IEnumerator  DamageFlash (){
		this.mainGameScript.damageBloodLeft.guiTexture.enabled = true;
		this.mainGameScript.damageBloodRight.guiTexture.enabled = true;
		Color color = this.mainGameScript.damageBloodLeft.guiTexture.color;
		color.a = 1;
		this.mainGameScript.damageBloodLeft.guiTexture.color = color;
		Color color2 = this.mainGameScript.damageBloodRight.guiTexture.color;
		color2.a = 1;
		this.mainGameScript.damageBloodRight.guiTexture.color = color2;
		damageFlashOn = true;
		// Alpha drops by 0.1 every 0.05 s, so the overlays fade over about ten steps (about half a
		// second). The overlays are then hidden and their alpha is reset to 1, ready for the next
		// flash.
		while (this.damageFlashOn){
			Color color3 = this.mainGameScript.damageBloodLeft.guiTexture.color;
			color3.a -= 0.1f;
			this.mainGameScript.damageBloodLeft.guiTexture.color = color3;
			Color color4 = this.mainGameScript.damageBloodRight.guiTexture.color;
			color4.a -= 0.1f;
			this.mainGameScript.damageBloodRight.guiTexture.color = color4;
			yield return new WaitForSeconds(0.05f);
			if ((this.mainGameScript.damageBloodLeft.guiTexture.color.a <= 0)) {
				this.mainGameScript.damageBloodLeft.guiTexture.enabled = false;
				this.mainGameScript.damageBloodRight.guiTexture.enabled = false;
				Color color5 = this.mainGameScript.damageBloodLeft.guiTexture.color;
				color5.a = 1;
				this.mainGameScript.damageBloodLeft.guiTexture.color = color5;
				Color color6 = this.mainGameScript.damageBloodRight.guiTexture.color;
				color6.a = 1;
				this.mainGameScript.damageBloodRight.guiTexture.color = color6;
				this.damageFlashOn = false;
			}
		}
	}
	
	
	public virtual  System.Collections.IEnumerator  EnemyHitFlash (){
		// The RGB channels are multiplied by 10 for 0.1 s and then divided by 10, which restores
		// them. For example, 0.05 becomes 0.5 and then 0.05 again.
		Material[] materials = this.gameObject.renderer.materials;
		foreach (Material matsIterator in materials) {
			Color color = matsIterator.color;
			color.r = color.r * 10;
			color.b = color.b * 10;
			color.g = color.g * 10;
			matsIterator.color = color;
		}
		this.gameObject.renderer.materials = materials;
		yield return new WaitForSeconds(0.1f);
		foreach (Material matsIterator in materials) {
			Color color = matsIterator.color;
			color.r = color.r / 10;
			color.b = color.b / 10;
			color.g = color.g / 10;
			matsIterator.color = color;
		}
		this.gameObject.renderer.materials = materials;
	}
	
	
	public virtual  System.Collections.IEnumerator  EnemyScream (){
		// enemyScreamed blocks overlapping screams. The scream plays, then after 2 s the noise
		// clip loops, and another scream is allowed 10 s after that.
		if (!this.enemyScreamed) {
			this.audio.clip = this.enemyScream;
			this.audio.Play();
			this.enemyScreamed = true;
			yield return new WaitForSeconds(2);
			this.audio.clip = this.enemyNoise;
			this.audio.Play();
			this.audio.loop = true;
			yield return new WaitForSeconds(10);
			this.enemyScreamed = false;
		}
	}
}
