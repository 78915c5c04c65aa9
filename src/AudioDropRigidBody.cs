/*
 * Plays an FMOD event at the first contact point whenever this body hits something, with volume
 * scaled by impact speed.
 */
using FMOD;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class AudioDropRigidBody : MonoBehaviour
{
    [SerializeField] public EventReference clip;

    void OnCollisionEnter(Collision other)
    {
        var sqrSpeed = other.relativeVelocity.sqrMagnitude;
        var threshold = 25.0f;
        // Squared speed over 25 gives the volume: a 3 m/s impact gives 9/25 = 0.36, and 5 m/s or
        // more gives full volume.
        var value = Mathf.Clamp01(sqrSpeed / threshold);

        if (value < 0.01f) return;

        var contact = other.contacts[0].point;
        var instance = RuntimeManager.CreateInstance(clip);

        instance.set3DAttributes(contact.To3DAttributes());
        instance.setVolume(value);
        instance.start();
        instance.release();
    }
}
