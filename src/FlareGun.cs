/*
 * Flare gun with a two-round magazine (gunAmmo) fed from a reserve (ammo). Update starts
 * ShootFlare when Fire1 is released and Reload when R is pressed. ShootFlare fires a flare toward
 * whatever the screen centre hits and then blocks shooting for 1.5 s; firing with an empty
 * magazine starts a reload instead. canShoot and reloading keep shots and reloads from
 * overlapping.
 */
using UnityEngine;
using System.Collections;

public class FlareGun : MonoBehaviour
{	
	public Rigidbody flare;
	public float flareSpeed;
	public bool canShoot = true;
	public bool reloading;
	public int gunAmmo;
	public int reloadAm;
	public int ammo;
	public AudioClip flareShot;
	public AudioClip flareReload;
	public GameObject flareSpawn;
	public GameObject flareGun;
	public GameObject crosshair;
	public MainGameScript mainGameScript;
	
	void Awake ()
	{
		mainGameScript = GameObject.Find ("Scripts").GetComponent(typeof(MainGameScript)) as MainGameScript;
		
		flareGun = GameObject.Find("FlareGun");
		flareSpawn = GameObject.Find ("FlareSpawn");
		crosshair = GameObject.Find ("Crosshair");
		
		flareSpeed = 60;
		gunAmmo = 2;
		ammo = 10;
	}
	
	void Update ()
	{
		
		if(mainGameScript.flareGunGot == true && mainGameScript.gameRunning == true)
		{
			// Fires on button release, not on press, and only while weaponSwap is true.
			if(Input.GetButtonUp ("Fire1") && canShoot == true && reloading == false && mainGameScript.weaponSwap == true)
				StartCoroutine(ShootFlare());
		
			// A manual reload is allowed only when the magazine is not full and there is reserve
			// ammo.
			if(Input.GetKeyDown(KeyCode.R) && gunAmmo < 2 && ammo > 0 && reloading == false)
				StartCoroutine(Reload ());
		}
	}
	
	public IEnumerator ShootFlare()
	{
		if(gunAmmo > 0)
		{
			canShoot = false;
			flareGun.animation.Play("Recoil");
			gunAmmo -= 1;
			CreateFlare ();		
		
			yield return new WaitForSeconds(1.5f);
		
			canShoot = true;
		}
		
		else
			StartCoroutine(Reload());
	}
	
	public void CreateFlare ()
	{
		audio.clip = flareShot;
		flareSpawn.audio.Play ();
		
		// Aims from the centre of the view. When the ray hits something, the flare is aimed from
		// the muzzle at that point so it meets the crosshair target; otherwise it flies parallel
		// to the camera ray.
		Ray ray = Camera.main.ViewportPointToRay (new Vector3(0.5f, 0.5f, 0));
		
		RaycastHit raycastHit = new RaycastHit();
		
		Vector3 dir = new Vector3();
		
		if(Physics.Raycast (ray, out raycastHit))
			dir = (raycastHit.point - flareSpawn.transform.position).normalized;
		else
			dir = ray.direction;
		
		// Rotates the prefab so that its forward axis points along dir.
		Quaternion rot = Quaternion.FromToRotation(flare.transform.forward, dir);
		
		Rigidbody newFlare = Instantiate (flare, flareSpawn.transform.position, rot) as Rigidbody;
		newFlare.name = "Flare";
		newFlare.tag = "Flare";
		newFlare.rigidbody.velocity = dir * flareSpeed;
	}
	
	public IEnumerator Reload ()
	{
		reloading = true;
		canShoot = false;
		
		// With 2 or more in reserve the magazine is topped up fully; for example gunAmmo 0 and
		// ammo 10 give reloadAm 2, leaving gunAmmo 2 and ammo 8.
		if(ammo > 1)
		{
			flareGun.animation.Play("Reload");
			audio.clip = flareReload;
			flareSpawn.audio.Play ();
			Debug.Log("Reloading");
			yield return new WaitForSeconds(1);
			reloadAm = 2 - gunAmmo;
			gunAmmo += reloadAm;
			ammo -= reloadAm;
			Debug.Log ("Ammo Remaining: " + ammo);
			canShoot = true;
			reloading = false;
		}
		
		else if (ammo > 0)
		{
			// Only one round is left in reserve, so all of it goes in: gunAmmo rises by 1 and ammo
			// becomes 0.
			flareGun.animation.Play("Reload");
			audio.clip = flareReload;
			flareSpawn.audio.Play ();
			Debug.Log ("Reloading");
			yield return new WaitForSeconds(1);
			reloadAm = ammo;
			gunAmmo += reloadAm;
			ammo -= reloadAm;
			Debug.Log ("Ammo Remaining: " + ammo);
			canShoot = true;
			reloading = false;
		}
		
		else
		{
			// The flags are released so the gun is usable again; firing with an empty magazine
			// just calls Reload again and lands back here.
			Debug.Log ("No Ammo");
			canShoot = true;
			reloading = false;
		}
	}
}
