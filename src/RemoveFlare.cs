/*
 * Marks a fired flare with the tag Flare, plays its sound and destroys it after 17 seconds.
 * Touching an enemy freezes its rotation and horizontal movement, then retags it DeadFlare after
 * 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RemoveFlare : MonoBehaviour {

public void Awake(){
	gameObject.tag = "Flare";
}

public void Start () {
	Destroy (gameObject, 17);
	audio.Play();
}

public IEnumerator OnCollisionEnter(Collision FlareCollision) {
		    if (FlareCollision.gameObject.tag == ("Enemy")){
			    // code to restrict movement
				rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
				yield return new WaitForSeconds(0.1f);
				gameObject.tag = "DeadFlare";
			}
			// Landing on the floor collider retags the flare at once, without freezing it.
			if( FlareCollision.gameObject.name == "FloorCollision"){
				gameObject.tag = "DeadFlare";
			}
}
}
