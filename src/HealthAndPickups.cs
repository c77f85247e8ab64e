/*
 * Keeps the player's health and handles pickups the character controller runs into. Ammo pickups
 * add 1 to 4 flares to the gun's reserve, and batteries recharge the torch, capped at 100. Update
 * marks the player dead when health drops below 1. It also plays the heartbeat in 5-second bursts,
 * one for each unit of heartBeatLength.
 */
using UnityEngine;
using System.Collections;

public class HealthAndPickups : MonoBehaviour {

	public FlareGun flareGun;
	public TorchController torch;
	public int playerHealth;
	public bool playerDeath;
	public float randomAmmoAmount;
	public int ammoAmount;
	public int heartBeatLength;
	public bool heartBeatPlaying;
	public AudioSource pickUpAudioSource;
	public AudioSource heartBeatAudioSource;
	
	void Start ()
	{
		heartBeatLength = 0;
		playerDeath = false;
		
		torch = GameObject.Find("Torch").GetComponent(typeof(TorchController)) as TorchController;
		flareGun = GameObject.Find ("FlareSpawn").GetComponent(typeof(FlareGun)) as FlareGun;
		
		playerHealth = 5;

		// Expects at least three AudioSources on this object: index 1 for pickups and index 2 for
		// the heartbeat.
		AudioSource[] audioSource = gameObject.GetComponents<AudioSource>();
		pickUpAudioSource =  audioSource[1];
		heartBeatAudioSource = audioSource[2];
		heartBeatAudioSource.loop = true;
	}
	
	void Update () 
	{
		if(playerHealth < 1)
		{
			playerDeath = true;
			heartBeatAudioSource.Stop();
			Debug.Log ("Player dead");
		}
		
		// heartBeatLength counts pending heartbeat bursts, and each one starts only after the
		// previous 5-second burst has finished.
		if(heartBeatPlaying == false && heartBeatLength > 0)
		{
			StartCoroutine(PlayHeartBeat());
			heartBeatLength -= 1;
		}
	}
	
	void OnControllerColliderHit(ControllerColliderHit playerHit)
	{
		if(playerHit.gameObject.tag == "Ammo")
		{
			Debug.Log ("Ammo got");
			// Rounding a float between 1 and 4 gives 1 to 4, with 1 and 4 about half as likely as
			// 2 and 3; for example 3.6 rounds to 4.
			randomAmmoAmount = Random.Range(1f, 4f);
			ammoAmount = (int)Mathf.Round(randomAmmoAmount);
			flareGun.ammo += ammoAmount;
			pickUpAudioSource.Play();
			Destroy(playerHit.gameObject);
		}
		
		if(playerHit.gameObject.tag == "Battery")
		{
			Debug.Log ("Battery got");
			
			// Adds 10 up to a level of 90 and otherwise sets the level to 100, so it never goes
			// above 100; for example 95 becomes 100.
			if(torch.torchBatteryLevel <= 90)
				torch.torchBatteryLevel += 10;
			else
				torch.torchBatteryLevel = 100;
			
			pickUpAudioSource.Play();
			Destroy(playerHit.gameObject);
		}
	}
	
	public IEnumerator PlayHeartBeat()
	{
		heartBeatPlaying = true;
		heartBeatAudioSource.Play();
		yield return new WaitForSeconds(5);
		heartBeatAudioSource.Stop();
		heartBeatPlaying = false;
	}
}
