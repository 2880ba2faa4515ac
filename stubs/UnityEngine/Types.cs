// Stand-in for Unity's small engine types: vectors, logging, timing, the camera, and blank sprites
// and sound (an AudioSource prints what it plays).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Here the struct holds only its three fields, while Unity's Vector3 also has constructors,
    /// operators and helper methods.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3();
    }

    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2();

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3 { x = v.x, y = v.y };
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion { w = 1 };
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output with a "Warning: " prefix, where Unity sends the message to
        /// its own console and log.
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver, DontRequireReceiver
    }

    public class HideInInspector : Attribute
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// This stays true until Stop is called; in Unity it turns false once the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine(gameObject.name + " plays " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip shot)
        {
            Console.WriteLine(gameObject.name + " plays " + shot.name);
        }
    }
}
