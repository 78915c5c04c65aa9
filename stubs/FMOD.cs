// Stand-in for FMOD and its Unity integration (FMOD, FMOD.Studio, FMODUnity): no sound is played;
// every event instance that is created is kept, with its path, 3D position, volume, start and release.
using System.Collections.Generic;
using FMOD;
using FMOD.Studio;
using UnityEngine;

namespace FMOD
{
    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
    }
}

namespace FMOD.Studio
{
    public class EventInstance
    {
        public string Path;
        public ATTRIBUTES_3D Attributes;
        public float Volume = 1;
        public bool Started, Released;

        public void set3DAttributes(ATTRIBUTES_3D attributes) => Attributes = attributes;
        public void setVolume(float volume) => Volume = volume;
        public void start() => Started = true;
        public void release() => Released = true;
    }
}

namespace FMODUnity
{
    public struct EventReference
    {
        public string Path;
    }

    public static class RuntimeManager
    {
        public static readonly List<EventInstance> Instances = new();

        public static EventInstance CreateInstance(EventReference eventReference)
        {
            var instance = new EventInstance { Path = eventReference.Path };
            Instances.Add(instance);
            return instance;
        }

        public static ATTRIBUTES_3D To3DAttributes(this Vector3 position) => new() { position = position };
    }
}
