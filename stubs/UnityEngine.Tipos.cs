// Stand-in for the Unity engine: the value types, renderers, sound and UI components that the game's
// scripts use. Nothing is drawn or played; the components only keep what the scripts set.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new(0, 0);
        public static Vector2 up => new(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, Vector2 b) => new(a.x * b.x, a.y * b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        /// <summary>Lands exactly on target once it is within maxDistanceDelta.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
        }
    }

    /// <summary>Kept as Euler angles in degrees; == compares the angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => Euler(0, 0, 0);
        /// <summary>
        /// Keeps the angles as given, with no wrapping; the engine's eulerAngles read back between
        /// 0 and 360.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new(x, y, z) };
        public static bool operator ==(Quaternion a, Quaternion b) =>
            Same(a.eulerAngles.x, b.eulerAngles.x) && Same(a.eulerAngles.y, b.eulerAngles.y) && Same(a.eulerAngles.z, b.eulerAngles.z);
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        static bool Same(float a, float b) => MathF.Abs(((a - b) % 360 + 540) % 360 - 180) < 1e-3f;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new(1, 1, 1);
        public static Color black => new(0, 0, 0);
        public static Color green => new(0, 1, 0);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
    }

    /// <summary>Two white keys by default, as the engine gives.</summary>
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; private set; } = { new(Color.white, 0), new(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys { get; private set; } = { new() { alpha = 1 }, new() { alpha = 1, time = 1 } };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active Camera counts here; the engine's main camera is the first enabled one tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Stores nothing here; the engine sets the parameter on the controller.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Component
    {
        public Gradient colorGradient = new();
    }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true until Stop here; in the engine it also turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        Color color;
        public MainModule main => new(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) => this.system = system;
            /// <summary>
            /// A plain Color here; in the engine startColor is a MinMaxGradient, which a Color
            /// converts to.
            /// </summary>
            public Color startColor { get => system.color; set => system.color = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
