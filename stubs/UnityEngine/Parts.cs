// Stand-in for Unity's audio, particles, renderer, physics messages, UI and drag events: only the members
// that the game's scripts and the host call. Unity itself can't be had here; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// The clip of the last PlayOneShot.
        /// </summary>
        public AudioClip oneShot;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Nothing plays, so isPlaying stays true until Stop, unlike Unity, where it turns
            // false once a clip that does not loop has ended.
            isPlaying = true;
            Engine.Report("sound: " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShot = clip;
            Engine.Report("sound: " + clip?.name);
        }
    }

    public class ParticleSystem : Component
    {
        public int maxParticles = 1000;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play(bool withChildren = true)
        {
            Each(withChildren, p => p.isPlaying = true);
        }

        public void Stop(bool withChildren = true)
        {
            Each(withChildren, p => p.isPlaying = false);
        }

        public void Clear(bool withChildren = true)
        {
            Each(withChildren, p => p.particleCount = 0);
        }

        private void Each(bool withChildren, Action<ParticleSystem> act)
        {
            foreach (var g in withChildren ? Engine.Tree(gameObject) : new[] { gameObject })
            {
                var system = g.GetComponent<ParticleSystem>();
                if (system != null)
                {
                    act(system);
                }
            }
        }

        public void Emit(int count)
        {
            // Particles never age out here: the count changes only through Emit and Clear.
            particleCount = Math.Min(particleCount + count, maxParticles);
        }
    }

    public class Material : Object
    {
        /// <summary>
        /// The colour a script set, if any.
        /// </summary>
        internal Color? colour;

        public Color color
        {
            get => colour ?? Color.white;
            set => colour = value;
        }
    }

    public class Renderer : Component
    {
        private Material _material;

        public Material material => _material ??= new Material();
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// The snapshot in force.
        /// </summary>
        public static AudioMixerSnapshot current;

        public void TransitionTo(float timeToReach)
        {
            // The switch is immediate and timeToReach is ignored, unlike Unity, which blends over
            // that many seconds.
            current = this;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            _listeners.ForEach(call => call());
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
