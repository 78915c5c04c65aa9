// Stand-in for HurricaneVR: the damage handler's life and the sound player, which plays through
// the FMOD stand-in.
using FMODUnity;
using UnityEngine;

namespace HurricaneVR.Framework.Components
{
    public class HVRDamageHandler : MonoBehaviour
    {
        public float Life;
    }
}

namespace HurricaneVR.Framework.Core.Utils
{
    public class SFXPlayer
    {
        public static readonly SFXPlayer Instance = new();

        public void PlaySFX(EventReference clip, Vector3 position)
        {
            var instance = RuntimeManager.CreateInstance(clip);
            instance.set3DAttributes(position.To3DAttributes());
            instance.start();
            instance.release();
        }
    }
}
