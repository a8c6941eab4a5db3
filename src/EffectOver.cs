using UnityEngine;

public class EffectOver : MonoBehaviour
{
    ParticleSystem myParticle;

    // Use this for initialization
    void Start()
    {
        myParticle = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Destroys the object once the particles stop, so a looping system stays.
        if (!myParticle.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
