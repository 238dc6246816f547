// Stand-in for the Unity engine: objects, components, the frame loop and the engine services that the
// game's scripts call. It is not the engine: the host part (the example or a test) builds the scenes,
// feeds the input and runs the steps through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Gone => destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.Gone;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var go = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(go.name + "(Clone)") { tag = go.tag, layer = go.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = go.transform.localScale;
            // The components are shallow copies and no children are cloned. A field that points
            // into the original still points there; the engine would remap it to the copy.
            foreach (var c in go.components.Skip(1)) copy.Attach(c.Clone());
            foreach (var b in copy.components.OfType<MonoBehaviour>()) b.Send("Awake");
            return original is GameObject ? copy as T : copy.components[go.components.IndexOf(original as Component)] as T;
        }

        /// <summary>
        /// No OnDestroy is sent to the destroyed object's scripts here, unlike the engine.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0) Engine.Later(t, obj, () => Engine.doomed.Add(obj));
            else Engine.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here. The engine throws for a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal readonly List<Component> components = new();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool Gone => destroyed || transform.parent?.gameObject.Gone == true;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !Gone && transform.parent?.gameObject.activeInHierarchy != false;
        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike the engine.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Nothing is sent when a component is added here. Awake comes only after a scene load or
        /// Instantiate, and Start at the next step. The engine calls Awake at once on an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        /// <summary>For the host part: the active object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool Gone => destroyed || gameObject.Gone;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    /// <summary>World position; moving a transform carries its children.</summary>
    public class Transform : Component
    {
        Vector3 pos;
        Transform up;
        readonly List<Transform> children = new();
        /// <summary>
        /// Turning a parent neither turns nor moves its children here, and scale is not passed
        /// down, unlike the engine.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => pos;
            set
            {
                var delta = value - pos;
                pos = value;
                foreach (var c in children) c.position += delta;
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, Flags)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        public void Invoke(string methodName, float time) => Engine.Later(time, this, () => Send(methodName));
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Flags).Invoke(this, null));
        /// <summary>
        /// Waits run on game time, so while Time.timeScale is 0 even a yield of null or 0 never
        /// ends. In the engine a yield of null still resumes on the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class SerializeField : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The host part's handle on the stand-in. A step: Start for new scripts, FixedUpdate and the
    /// physics, Update, the Invoke calls and coroutine waits that fall due, LateUpdate, then the
    /// destroys and the scene load asked for. Game time goes 0.02 s × Time.timeScale a step.
    /// </summary>
    public static class Engine
    {
        /// <summary>Makes the objects of the scene with that build index, as a scene file would.</summary>
        public static Action<int> BuildScene;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> doomed = new();
        internal static int? sceneToLoad;
        static readonly List<(double due, Object owner, Action act)> timers = new();
        static readonly List<(double due, MonoBehaviour owner, IEnumerator routine)> routines = new();
        static readonly HashSet<MonoBehaviour> started = new();
        static double now;

        /// <summary>Fills a serialized field, as the engine does from a scene file.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Component
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.02); i++) Step();
        }

        public static void Step()
        {
            float dt = 0.02f * Time.timeScale;
            Time.deltaTime = dt;
            now += dt;
            foreach (var b in Behaviours()) if (started.Add(b)) b.Send("Start");
            if (dt > 0)
            {
                Call("FixedUpdate");
                Physics2D.Simulate(dt);
            }
            Call("Update");
            foreach (var t in timers.ToList().Where(t => t.due <= now + 1e-6))
            {
                timers.Remove(t);
                if (t.owner) t.act();
            }
            foreach (var r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.due <= now + 1e-6)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            }
            Call("LateUpdate");
            Input.Clear();
            foreach (var o in doomed) o.destroyed = true;
            doomed.Clear();
            objects.RemoveAll(o => o.Gone);
            if (sceneToLoad is int escena)
            {
                Call("OnDisable");
                Clear();
                SceneManager.active = escena;
                BuildScene(escena);
                foreach (var b in Behaviours()) b.Send("Awake");
            }
        }

        /// <summary>Back to no scene, time scale 1, no saved preferences and no one signed in.</summary>
        public static void Reset()
        {
            Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Random.InitState(0);
            Social.localUser = new();
            Social.scores.Clear();
            DoozyUI.UIManager.Soundy.masterVolume = 1;
        }

        static void Clear()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            timers.Clear();
            routines.Clear();
            started.Clear();
            Physics2D.contacts.Clear();
            Input.Clear();
            sceneToLoad = null;
        }

        internal static void Later(float delay, Object owner, Action act) => timers.Add((now + delay, owner, act));

        /// <summary>Runs the routine to its next wait; even a wait of 0 lasts until the next step.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((now + Math.Max((routine.Current as WaitForSeconds)?.seconds ?? 0, 1e-5), owner, routine));
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Call(string message)
        {
            foreach (var b in Behaviours()) if (started.Contains(b) && b.gameObject.activeInHierarchy) b.Send(message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static bool tapped;
        static KeyCode? key;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
        public static bool GetKeyDown(KeyCode k) => key == k;

        /// <summary>For the host part: a tap at (x, y) pixels, held for the next step.</summary>
        public static void Tap(float x, float y)
        {
            tapped = true;
            mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>For the host part: a key pressed in the next step.</summary>
        public static void Press(KeyCode k) => key = k;

        internal static void Clear()
        {
            tapped = false;
            key = null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 pixels here; the engine reports the real screen size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// Writes the URL to standard output instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so each run gives the same numbers; the engine seeds from an arbitrary
        /// value such as the clock.
        /// </summary>
        static System.Random generator = new(0);
        public static void InitState(int seed) => generator = new(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    /// <summary>Leaderboards kept in memory; ShowLeaderboardUI writes them to standard output.</summary>
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser = new();
        internal static readonly Dictionary<string, long> scores = new();

        /// <summary>
        /// Keeps only the last score reported for each board, lower or not, and always reports
        /// success. The engine passes the platform's result.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var s in scores) Console.WriteLine($"Leaderboard {s.Key}: {s.Value}");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Sign-in stand-in: it always succeeds.</summary>
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal class GameCenterPlatform { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    internal class CrossPlatformInputManager { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int active = -1;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        /// <summary>Takes effect at the end of the step.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
