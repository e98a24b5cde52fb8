// Stand-in for the Unity engine's value types, assets and built-in components (Vector3,
// Quaternion, Color, Sprite, AudioClip, AudioSource, ParticleSystem, Collider) and attributes.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    // Keeps the Euler angles it was made from.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    // Blank placeholders for art and sound, known by name.
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        public AudioClip clip;
        public AudioClip last_played;

        public void PlayOneShot(AudioClip clip) => last_played = clip;
    }

    public class ParticleSystem : Component
    {
        public float startSpeed;
        public Color startColor;
        public MinMaxCurve emission_rate;

        public EmissionModule emission => new EmissionModule { system = this };

        // A copy that writes through to its particle system, as in Unity.
        public struct EmissionModule
        {
            internal ParticleSystem system;

            public MinMaxCurve rate
            {
                get => system.emission_rate;
                set => system.emission_rate = value;
            }
        }

        public struct MinMaxCurve
        {
            public float constantMax;
        }
    }

    public class Collider : Component
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
