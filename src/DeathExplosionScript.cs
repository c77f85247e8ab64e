/*
 * Destroys the object carrying this component three seconds after it starts.
 */
using System;
using UnityEngine;

[Serializable]
public class DeathExplosionScript : MonoBehaviour
{
    public DeathExplosionScript()
    {
    }

    public virtual void Start()
    {
        // The second argument is a delay in seconds.
        UnityEngine.Object.Destroy(gameObject, 3);
    }

    public virtual void Main()
    {
    }
}
