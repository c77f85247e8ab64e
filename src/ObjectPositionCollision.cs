/*
 * Moves the object it sits on to a new random spot from ObjectGen while that object keeps touching
 * another object tagged "Objects", so overlapping props get pushed apart.
 */
using UnityEngine;

[System.Serializable]
public class ObjectPositionCollision : MonoBehaviour {
	public ObjectGen objectGen;

	public void Awake ()
	{
		objectGen = GameObject.Find("Scripts").GetComponent<ObjectGen>();
	}

	/// <summary>
	/// Runs on every physics step while contact lasts, so the object keeps jumping until it lands
	/// clear.
	/// </summary>
	public void OnCollisionStay (Collision ObjectCollision)
	{
		if(ObjectCollision.gameObject.tag == "Objects")
		{
			Debug.Log("Object Collision");
			// Refreshes the shared random x/z in ObjectGen, which are read just below.
			objectGen.ObjectReposition();
			
			float objXPos = objectGen.randomObjectX;
			Vector3 position = transform.position;
			position.x = objXPos;
			transform.position = position;
			
			float objZPos = objectGen.randomObjectZ;
			position = transform.position;
			position.z = objZPos;
			transform.position = position;
			
			Debug.Log("Object repositioned");
		}
	}
}
