/*
 * Spins the object about z: one full turn every 10 seconds, then it wraps to 0.
 */
using UnityEngine;

public class Rotation_t : MonoBehaviour {

    public float Value;
    private float Z;

    private void Update()
    {
        Value += (Time.deltaTime)*0.1f;
        Z = Mathf.Lerp(0f, 360f, Value);
        transform.rotation = Quaternion.Euler(0f, 0f, Z);

        if (Value >= 1f)
            Value = 0f;
    }
}
