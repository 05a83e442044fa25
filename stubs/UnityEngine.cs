// Stand-in for the Unity engine (UnityEngine): a plain replacement that lets the scripts in src/ run
// without the engine. Only what src/ and the example's host part call; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part of the engine: loads a scene anew and runs one frame per call.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<IEnumerator> endOfFrame = new List<IEnumerator>();

        /// <summary>
        /// Forgets every object, the coroutines, the input and a requested quit.
        /// </summary>
        public static void LoadScene()
        {
            objects.Clear();
            endOfFrame.Clear();
            Input.Clear();
            Application.exitCode = null;
        }

        public static void Frame()
        {
            foreach (var c in Active().Where(c => !c.started))
            {
                c.started = true;
                c.Call("Start");
            }
            // Scripts activated during Start get their Start next frame, before their first Update.
            foreach (var c in Active().Where(c => c.started)) c.Call("Update");
            var waiting = endOfFrame;
            endOfFrame = new List<IEnumerator>();
            // Every waiting coroutine resumes here, between Update and OnGUI. In Unity a yield of
            // null resumes after Update, and a WaitForEndOfFrame resumes only after OnGUI and
            // rendering.
            foreach (var routine in waiting) Step(routine);
            GUILayout.area = null;
            GUILayout.label = null;
            foreach (var c in Active()) c.Call("OnGUI");
            Input.EndFrame();
        }

        static List<Component> Active()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
        }

        internal static T Find<T>() where T : Component
        {
            return Active().OfType<T>().FirstOrDefault();
        }

        internal static void Wake(Transform t)
        {
            foreach (var c in t.gameObject.components.ToList()) c.Wake();
            foreach (var child in t.children.ToList()) Wake(child);
        }

        /// <summary>
        /// Runs a coroutine to its next yield; every yield waits for the end of the frame.
        /// </summary>
        internal static void Step(IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext()) endOfFrame.Add(routine);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public class GameObject
    {
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// The name is dropped in this stub, so no object can be told apart by it; Unity keeps it
        /// as the object's name.
        /// </summary>
        public GameObject(string name)
        {
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is run here, on activation. Unity also calls OnEnable on activation and
        /// OnDisable when an object is deactivated.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(transform);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            c.Wake();
            return c;
        }
    }

    public class Component
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Wake()
        {
            if (awoken || !gameObject.activeInHierarchy) return;
            awoken = true;
            Call("Awake");
        }

        /// <summary>
        /// Calls a script's callback by name, private ones too; an exception is logged and the frame goes on.
        /// </summary>
        internal void Call(string callback)
        {
            var method = GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // World scale is not kept here. Unity's parent setter also adjusts the local scale
                // so the world scale stays as it was.
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        Vector3 TransformPoint(Vector3 p)
        {
            p = localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z) + localPosition;
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null) p = parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }

    public enum Space { Self }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    /// <summary>
    /// Left-handed like the engine's: positive angles about Y turn +Z towards +X.
    /// </summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Rotates about Z, then X, then Y, in degrees.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);
        }

        static Quaternion AngleAxis(float degrees, float ax, float ay, float az)
        {
            float half = degrees * MathF.PI / 360;
            float s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        /// <summary>
        /// Looks along forward with the world's up kept upward.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            float pitch = -MathF.Asin(Math.Clamp(f.y, -1, 1)) * 180 / MathF.PI;
            return Euler(pitch, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }
    }

    /// <summary>
    /// Set by the host before each frame.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// A settable field here, while Unity's Time.deltaTime is read-only and measured by the
        /// engine.
        /// </summary>
        public static float deltaTime = 1f / 60;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum KeyCode { Escape, LeftControl, LeftAlt, G }

    /// <summary>
    /// The host sets which keys are held and the axes; a key goes down or up between two frames.
    /// </summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        internal static void EndFrame() => heldBefore = new HashSet<KeyCode>(held);

        internal static void Clear()
        {
            held.Clear();
            heldBefore.Clear();
            axes.Clear();
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Set by Quit: the host ends after the frame with this code.
        /// </summary>
        public static int? exitCode;

        /// <summary>
        /// Gives the program's base folder here. In Unity it is the Assets folder in the editor or
        /// the data folder of a built player.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory;

        public static void Quit(int exitCode)
        {
            Application.exitCode = exitCode;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output here, where Unity writes to its Console window and player log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Camera : Component
    {
        public static Camera main => Engine.Find<Camera>();
    }

    public class Animator : Component
    {
        Dictionary<int, float> floats = new Dictionary<int, float>();
        HashSet<int> triggers = new HashSet<int>();

        /// <summary>
        /// string.GetHashCode is randomised per process in .NET, so ids here hold only within one
        /// run, unlike Unity's fixed hashes.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetFloat(int id, float value) => floats[id] = value;
        /// <summary>
        /// A trigger stays set for this Animator's lifetime, while Unity's Animator clears it once
        /// a transition consumes it.
        /// </summary>
        public void SetTrigger(int id) => triggers.Add(id);
        public float GetFloat(string name) => floats.GetValueOrDefault(StringToHash(name));
        public bool GetBool(string name) => triggers.Contains(StringToHash(name));
    }

    public class Material
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class Sprite
    {
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class RectOffset
    {
        public RectOffset(int left, int right, int top, int bottom)
        {
        }
    }

    public class GUIStyle
    {
        public RectOffset padding, margin;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            padding = other.padding;
            margin = other.margin;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), box = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
    }

    public class GUILayoutOption
    {
    }

    /// <summary>
    /// Draws nothing; keeps the area and the label that the last OnGUI asked to show.
    /// </summary>
    public static class GUILayout
    {
        public static Rect? area;
        public static string label;

        public static void BeginArea(Rect screenRect, GUIStyle style) => area = screenRect;
        public static void Label(string text, GUIStyle style) => label = text;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) => scrollPosition;
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndScrollView() { }
        public static void EndVertical() { }
        public static void EndArea() { }
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption();
    }
}

// Only named by a using directive in src/.
namespace UnityEngine.Assertions
{
}

namespace UnityEngine.UIElements
{
}
