// Stand-in for the Unity engine (not the real engine): Sprite, Camera, AudioSource/AudioClip, Canvas, Collider and BoxCollider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    // An audio device that records what it was asked to play.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }

        internal override void EngineEnabled()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    public class Canvas : Behaviour
    {
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
    }

    public class Collider : Component
    {
        // How far along the ray it enters this collider: -1 when it misses or starts inside, as a
        // ray cast in the engine ignores a collider around its origin.
        internal virtual float Enter(Ray ray) { return -1f; }
    }

    // A box around center (in the object's space) with the given size; the object's scale is left out.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override float Enter(Ray ray)
        {
            Quaternion toLocal = Quaternion.Inverse(transform.rotation);
            Vector3 origin = toLocal * (ray.origin - (transform.position + transform.rotation * center));
            Vector3 direction = toLocal * ray.direction;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float near = 0f, far = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= Math.Abs(o[i]) < half[i];
                if (d[i] == 0f)
                {
                    if (Math.Abs(o[i]) > half[i]) return -1f;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return inside || near > far ? -1f : near;
        }
    }
}
