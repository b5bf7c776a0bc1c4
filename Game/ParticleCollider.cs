/*
 * Exposes an inspector force value, 500 by default, alongside a particle collision callback.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleCollider : MonoBehaviour
{
    public int force;

    public ParticleCollider()
    {
        force = 500;
    }

    public virtual void OnParticleCollision(GameObject other)
    {
    }

    public virtual void Main()
    {
    }
}
