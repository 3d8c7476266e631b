// Stand-in for the Unity engine: the built-in components the game uses. Nothing is drawn or
// heard; each keeps the state the game sets and reads (the host prints it with the hierarchy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.behaviours.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] private bool playing;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    /// <summary>
    /// A burst of <c>burstCount</c> particles at the object's position when it plays; particles are
    /// not simulated further.
    /// </summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        public int burstCount;
        public ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.World;
        [NonSerialized] private bool playing = true;

        public void Stop() => playing = false;
        public void Simulate(float t, bool withChildren, bool restart) { }

        public int GetParticles(Particle[] particles)
        {
            if (!playing) return 0;
            int count = Math.Min(burstCount, particles.Length);
            for (int i = 0; i < count; i++) particles[i] = new Particle { position = transform.position };
            return count;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }
}
