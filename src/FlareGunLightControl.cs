/*
 * Lets a flare's light burn at full intensity for 12 seconds, then lowers its intensity by 0.03
 * every frame, so the fade speed depends on frame rate.
 */
using UnityEngine;
using System.Collections;

public class FlareGunLightControl : MonoBehaviour
{
	public bool lightFade;
	
	void Start () 
	{
		StartCoroutine(LightFade ());
	}
	
	void Update ()
	{	
		if(lightFade)
			light.intensity -= 0.03f;
	}
	
	public IEnumerator LightFade ()
	{
		yield return new WaitForSeconds(12); 	
		lightFade = true;
	}
}
