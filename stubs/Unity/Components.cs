// Stand-in for the Unity engine (UnityEngine): renderers and materials, audio and particle systems.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared = new Material();
        [NonSerialized] Material own;
        // As in Unity, material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (own == null) shared = own = new Material { color = shared.color, mainTextureOffset = shared.mainTextureOffset };
                return own;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip played, in order, for the host to read.</summary>
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// Here isPlaying stays true until Stop and no sound is made. In Unity, isPlaying turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public enum ParticleSystemTriggerEventType { Inside, Outside, Enter, Exit }

    public class ParticleSystem : Component
    {
        public struct Particle { public Vector3 position; }

        public struct TriggerModule
        {
            internal ParticleSystem system;
            public void SetCollider(int index, Component collider) => system.triggerColliders[index] = collider;
        }

        public bool isPlaying { get; private set; } = true;
        public bool isPaused { get; private set; }
        [NonSerialized] public readonly Component[] triggerColliders = new Component[8];
        [NonSerialized] int entered;
        public TriggerModule trigger => new TriggerModule { system = this };
        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }

        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            particles.Clear();
            // Only Enter events give particles in this stub, all at the system's own position.
            // Unity reports the actual particles.
            for (int i = 0; type == ParticleSystemTriggerEventType.Enter && i < entered; i++) particles.Add(new Particle { position = transform.position });
            return particles.Count;
        }

        /// <summary>Host side: that many particles entered a trigger this frame; OnParticleTrigger follows.</summary>
        public void EnterTrigger(int count)
        {
            entered = count;
            SendMessage("OnParticleTrigger");
            entered = 0;
        }
    }
}
