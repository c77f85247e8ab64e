/*
 * Plays one of three ambient clips on the player camera's second audio source at long random
 * intervals. Start runs StartAmbientSound, which waits 60 to 239 seconds and raises
 * playAmbientSound. Update sees that flag while no clip is marked as playing, clears it and starts
 * PlayAmbientSound. PlayAmbientSound holds ambientSoundPlaying for 10 seconds, waits 50 to 229
 * more seconds and raises the flag again, which keeps the loop going. EnemyRoundAmbient picks and
 * plays a clip the same way and holds the same busy flag, but does not raise playAmbientSound
 * afterwards.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AmbientSoundControl : MonoBehaviour
{

	public AudioSource ambientAudioSource01;
	public AudioSource ambientAudioSource02;
	public AudioClip ambientSound01;
	public AudioClip ambientSound02;
	public AudioClip ambientSound03;
	public GameObject playerCamera;
	public bool playAmbientSound;
	public  bool ambientSoundPlaying;
	public float randomAmbientSound;
	public float enemyRandomAmbientSound;
	
	
	public virtual  void  Start (){
		this.playerCamera = GameObject.Find("PlayerCamera");
		// PlayerCamera must carry at least two AudioSource components; only the one at index 1 is
		// played in this class.
		object[] getAudioSources = playerCamera.GetComponents(typeof(AudioSource));
		this.ambientAudioSource01 = (AudioSource)getAudioSources[0];
		this.ambientAudioSource02 = (AudioSource)getAudioSources[1];
		this.StartCoroutine_Auto(this.StartAmbientSound());
	}
	
	
	public virtual  void  Update (){
		// Clearing the flag before starting the coroutine stops the next frame from starting a
		// second one.
		if ((this.playAmbientSound && !this.ambientSoundPlaying)) {
			this.playAmbientSound = false;
			this.StartCoroutine_Auto(this.PlayAmbientSound());
		}
	}
	
	
	public virtual  System.Collections.IEnumerator  PlayAmbientSound (){
		this.ambientSoundPlaying = true;
		// Random.value is between 0 and 1 and is split into thirds: 0.2 picks clip 01, 0.5 picks
		// clip 02 and 0.8 picks clip 03.
		this.randomAmbientSound = Random.value;
		if ((this.randomAmbientSound <= 0.33f)) {
			this.ambientAudioSource02.clip = this.ambientSound01;
			this.ambientAudioSource02.Play();
		}
		else if (((this.randomAmbientSound > 0.33f) 
					&& (this.randomAmbientSound <= 0.66f))) {
			this.ambientAudioSource02.clip = this.ambientSound02;
			this.ambientAudioSource02.Play();
		}
		else {
			this.ambientAudioSource02.clip = this.ambientSound03;
			this.ambientAudioSource02.Play();
		}
		yield return new WaitForSeconds(10);
		this.ambientSoundPlaying = false;
		// The integer Random.Range excludes its upper bound, so the gap is a whole number of
		// seconds from 50 to 229.
		yield return new WaitForSeconds(Random.Range(50, 230));
		this.playAmbientSound = true;
	}
	
	
	public virtual  System.Collections.IEnumerator  StartAmbientSound (){
		yield return new WaitForSeconds(Random.Range(60, 240));
		this.playAmbientSound = true;
	}
	
	
	public virtual  System.Collections.IEnumerator  EnemyRoundAmbient (){
		this.ambientSoundPlaying = true;
		this.enemyRandomAmbientSound = Random.value;
		if ((this.enemyRandomAmbientSound <= 0.33f)) {
			this.ambientAudioSource02.clip = this.ambientSound01;
			this.ambientAudioSource02.Play();
		}
		else if (((this.enemyRandomAmbientSound > 0.33f) 
					&& (this.enemyRandomAmbientSound <= 0.66f))) {
			this.ambientAudioSource02.clip = this.ambientSound02;
			this.ambientAudioSource02.Play();
		}
		else {
			this.ambientAudioSource02.clip = this.ambientSound03;
			this.ambientAudioSource02.Play();
		}
		yield return new WaitForSeconds(10);
		this.ambientSoundPlaying = false;
	}
}
