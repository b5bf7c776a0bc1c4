/*
 * Moves a Rigidbody object with a smoothed vertical velocity: a strong upward push while it is
 * below water_level and a gentle rise above it.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatingObjects : MonoBehaviour
{
    public Vector3 gravity;

    public Vector3 target_gravity;

    public float water_level;

    public FloatingObjects()
    {
        gravity = Vector3.zero;
        target_gravity = new Vector3(0, -10, 0);
        water_level = 65f;
    }

    public virtual void Update()
    {
        float dh = water_level - transform.position.y;
        target_gravity = new Vector3(0, 4, 0);
        if (dh > 0)
        {
            target_gravity = new Vector3(0, 26, 0);
        }

        // Lerp by 2 × deltaTime eases toward the target, so at 60 fps each frame closes about 3%
        // of the gap.
        gravity = Vector3.Lerp(gravity, target_gravity, 2 * Time.deltaTime);
        GetComponent<Rigidbody>().MovePosition(transform.position + gravity * Time.deltaTime);
    }

    public virtual void Main()
    {
    }
}
