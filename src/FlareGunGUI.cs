/*
 * Each frame copies the reserve ammo count into the ammo text. While the flare gun is held and the
 * game is running, it also shows one of three magazine textures, for 0, 1, or 2 or more rounds
 * loaded.
 */
using UnityEngine;

public class FlareGunGUI : MonoBehaviour
{
	public MainGameScript mainGameScript;
	public FlareGun flareGunScript;
	
	void Awake ()
	{
		mainGameScript = GameObject.Find("Scripts").GetComponent(typeof(MainGameScript)) as MainGameScript;
		flareGunScript = GameObject.Find("FlareSpawn").GetComponent(typeof(FlareGun)) as FlareGun;
	}
	
	void Update ()
	{
		// Updated every frame, even before the gun has been picked up.
		mainGameScript.ammoText.guiText.text = flareGunScript.ammo.ToString();
		
		if(mainGameScript.flareGunGot == true && mainGameScript.gameRunning == true)
		{
			if(flareGunScript.gunAmmo == 0)
				mainGameScript.flareAmmo.guiTexture.texture = mainGameScript.flareAmmoTexture0;
			
			else if(flareGunScript.gunAmmo == 1)
				mainGameScript.flareAmmo.guiTexture.texture = mainGameScript.flareAmmoTexture1;
			
			else
				mainGameScript.flareAmmo.guiTexture.texture = mainGameScript.flareAmmoTexture2;
		}
	}
}
