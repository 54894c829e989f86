// Stand-in for the Unity engine (not the real engine): Sprite, Texture2D, Camera, AudioSource/AudioClip, Canvas and Collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width, height;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        // The first enabled camera tagged "MainCamera", as in Unity.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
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
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }

        internal override void EngineEnabled()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    public class Canvas : Behaviour
    {
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
    }

    public class Collider : Component { }
}
