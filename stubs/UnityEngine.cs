// Stand-in for the game engine's UnityEngine API (not the engine itself): objects and
// transforms, behaviours and their messages, the frame loop with time, invokes and coroutines,
// instantiation, plain box physics, input, and rendering, audio and particle data. Written from
// what the game's scripts and the start call; Engine is the host's handle on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public enum Space { World, Self }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum KeyCode { None, Space, Escape }
    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum ParticleSystemStopBehavior { StopEmitting }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-6f ? this / m : zero; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
        }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        const float Deg = (float)(Math.PI / 180);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>Rotates about z, then x, then y, as the engine does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion qx = new Quaternion((float)Math.Sin(x * Deg / 2), 0, 0, (float)Math.Cos(x * Deg / 2));
            Quaternion qy = new Quaternion(0, (float)Math.Sin(y * Deg / 2), 0, (float)Math.Cos(y * Deg / 2));
            Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(z * Deg / 2), (float)Math.Cos(z * Deg / 2));
            return qy * qx * qz;
        }
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public Vector3 eulerAngles
        {
            get
            {
                float m12 = 2 * (y * z - w * x);
                float ex, ey, ez;
                if (Math.Abs(m12) > 0.99999f)
                {
                    ex = m12 < 0 ? 90 : -90;
                    ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)) / Deg;
                    ez = 0;
                }
                else
                {
                    ex = (float)Math.Asin(-m12) / Deg;
                    ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) / Deg;
                    ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) / Deg;
                }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }

        static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return Math.Abs(a - 360) < 1e-3f ? 0 : a; }

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            if (r.sqrMagnitude < 1e-6f) r = Vector3.right;
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float s2 = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, s2 / 4, (r.y - u.x) / s2);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color LerpUnclamped(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Min(params float[] values) => values.Min();
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static System.Random _Rng = new System.Random();
        public static void InitState(int seed) => _Rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : _Rng.Next(min, max);
        /// <summary>
        /// Neither float form ever gives max itself, because NextDouble stays below 1. Unity's
        /// float Range and value both include their upper end.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_Rng.NextDouble() * (max - min);
        public static float value => (float)_Rng.NextDouble();
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Unity's version is read-only and comes from the player settings; here it is a fixed
        /// value that a test may change.
        /// </summary>
        public static string version = "1.0";
        /// <summary>Pages the game opened, newest last; the host has no browser.</summary>
        public static List<string> openedURLs = new List<string>();
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("Open page: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that tests may set. Unity's Screen width and height are read-only
        /// and give the real window size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Input
    {
        internal static bool _MouseDown;
        internal static HashSet<KeyCode> _Down = new HashSet<KeyCode>(), _Up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && _MouseDown;
        public static bool GetKeyDown(KeyCode key) => _Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _Up.Contains(key);
    }

    public class Object
    {
        static int _NextId;
        [NonSerialized] readonly int _Id = ++_NextId;
        [NonSerialized] internal bool _Destroyed;
        string _Name = "";
        public virtual string name { get => _Name; set => _Name = value; }
        public int GetInstanceID() => _Id;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._Destroyed, bNull = b is null || b._Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && this == null;
        public override int GetHashCode() => _Id;
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation);
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>
        /// Here the whole root of a child object is kept. Unity keeps only root objects, or
        /// components on them, and gives a warning for any other object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject._Kept = true;
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine._Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._Components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> _Components = new List<Component>();
        [NonSerialized] internal bool _Prefab, _Kept;
        bool _Active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine._Objects.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }

        void Attach(Component c)
        {
            c._GameObject = this;
            _Components.Add(c);
        }

        public bool activeSelf => _Active;
        public bool activeInHierarchy => _Active && !_Prefab && (transform._Parent == null || transform._Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_Active == value)
                return;
            _Active = value;
            Engine.Refresh(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!Engine._Hold && activeInHierarchy)
                Engine.Wake(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => _Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return default;
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform c in transform._Children)
            {
                T found = c.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                    return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._Parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public bool CompareTag(string t) => tag == t;
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _GameObject;
        public GameObject gameObject => _GameObject;
        public virtual Transform transform => _GameObject.transform;
        public override string name { get => _GameObject.name; set => _GameObject.name = value; }
        public string tag { get => _GameObject.tag; set => _GameObject.tag = value; }
        public T GetComponent<T>() => _GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => _GameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => _GameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => _GameObject.tag == t;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _Parent;
        [NonSerialized] internal List<Transform> _Children = new List<Transform>();
        internal Vector3 _LocalPosition;
        internal Quaternion _LocalRotation = Quaternion.identity;
        internal Vector3 _LocalScale = Vector3.one;

        public override Transform transform => this;
        public Transform parent { get => _Parent; set => SetParent(value); }
        public Transform root => _Parent == null ? this : _Parent.root;
        public int childCount => _Children.Count;
        public Transform GetChild(int index) => _Children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _Parent?._Children.Remove(this);
            _Parent = p;
            p?._Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 localPosition { get => _LocalPosition; set => _LocalPosition = value; }
        public Quaternion localRotation { get => _LocalRotation; set => _LocalRotation = value; }
        public Vector3 localScale { get => _LocalScale; set => _LocalScale = value; }
        public Vector3 localEulerAngles { get => _LocalRotation.eulerAngles; set => _LocalRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _Parent == null ? _LocalScale : Vector3.Scale(_Parent.lossyScale, _LocalScale);

        public Vector3 position
        {
            get => _Parent == null ? _LocalPosition : _Parent.TransformPoint(_LocalPosition);
            set
            {
                if (_Parent == null)
                {
                    _LocalPosition = value;
                    return;
                }
                Vector3 l = Quaternion.Inverse(_Parent.rotation) * (value - _Parent.position);
                Vector3 s = _Parent.lossyScale;
                _LocalPosition = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get => _Parent == null ? _LocalRotation : _Parent.rotation * _LocalRotation;
            set => _LocalRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(d);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>Corners clockwise from bottom left; positions are screen pixels on the canvas.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 p = position, s = lossyScale;
            float w = sizeDelta.x * s.x, h = sizeDelta.y * s.y, x0 = p.x - pivot.x * w, y0 = p.y - pivot.y * h;
            corners[0] = new Vector3(x0, y0, p.z);
            corners[1] = new Vector3(x0, y0 + h, p.z);
            corners[2] = new Vector3(x0 + w, y0 + h, p.z);
            corners[3] = new Vector3(x0 + w, y0, p.z);
        }
    }

    public class Behaviour : Component
    {
        bool _Enabled = true;
        public bool enabled
        {
            get => _Enabled;
            set
            {
                _Enabled = value;
                if (gameObject != null && !Engine._Hold)
                    Engine.Refresh(gameObject);
            }
        }
        public bool isActiveAndEnabled => _Enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal MonoBehaviour _Owner;
        internal IEnumerator _Routine;
        internal object _Wait;
        internal float _Left;
    }

    public sealed class WaitForSeconds
    {
        internal float _Seconds;
        public WaitForSeconds(float seconds) { _Seconds = seconds; }
    }
    public sealed class WaitWhile
    {
        internal Func<bool> _Predicate;
        public WaitWhile(Func<bool> predicate) { _Predicate = predicate; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _Awoken, _Started, _On;

        public void Invoke(string methodName, float time) => Engine._Invokes.Add(new Engine.Timer { Owner = this, Method = methodName, Left = time, Repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine._Invokes.Add(new Engine.Timer { Owner = this, Method = methodName, Left = time, Repeat = repeatRate });
        public void CancelInvoke() => Engine._Invokes.RemoveAll(t => t.Owner == (object)this);
        public void CancelInvoke(string methodName) => Engine._Invokes.RemoveAll(t => t.Owner == (object)this && t.Method == methodName);
        public bool IsInvoking(string methodName) => Engine._Invokes.Any(t => t.Owner == (object)this && t.Method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { _Owner = this, _Routine = routine };
            Engine._Coroutines.Add(c);
            Engine.Step(c);
            return c;
        }
        public void StopAllCoroutines() => Engine._Coroutines.RemoveAll(c => c._Owner == (object)this);
    }

    public class Sprite : Object { }
    public class Mesh : Object { }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> _Colors = new Dictionary<string, Color>();
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            _Colors = new Dictionary<string, Color>(source._Colors);
            mainTextureOffset = source.mainTextureOffset;
        }
        public Color GetColor(string property) => _Colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetColor(string property, Color c) => _Colors[property] = c;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        [NonSerialized] internal bool _Seen;
        [NonSerialized] bool _OwnMaterial;
        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!_OwnMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    _OwnMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine._Objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>There are no speakers: a sound that starts is named on standard output.</summary>
        public void Play()
        {
            // isPlaying stays true once it is set, however short the clip; in Unity it turns false
            // when the clip ends or the source stops.
            isPlaying = true;
            Console.WriteLine("Sound: " + (clip == null ? "none" : clip.name));
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f, startLifetime = 1f;
        public Color startColor = Color.white;
        public bool isEmitting = true;
        public MainModule main => new MainModule(this);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isEmitting = false;

        public struct MainModule
        {
            readonly ParticleSystem _System;
            internal MainModule(ParticleSystem system) { _System = system; }
            public float duration => _System.duration;
            public MinMaxCurve startLifetime { get => _System.startLifetime; set => _System.startLifetime = value.constantMax; }
            public MinMaxGradient startColor { get => _System.startColor; set => _System.startColor = value.color; }
        }

        public struct MinMaxCurve
        {
            public float constantMax;
            public static implicit operator MinMaxCurve(float f) => new MinMaxCurve { constantMax = f };
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient { color = c };
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Evaluated piecewise linearly between its keys.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>
        /// Unity interpolates between keys along curves shaped by each key's tangents, so values
        /// between keys differ from this straight line; at the keys themselves the two agree.
        /// </summary>
        public float Evaluate(float t)
        {
            if (t <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
    }

    /// <summary>An axis-aligned box; rotation is not taken into account.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
            Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            min = c - h;
            max = c + h;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>
        /// The angular velocity is only stored, because the physics step never rotates a body.
        /// Torque is divided by mass rather than by an inertia tensor as in Unity, and the Force
        /// mode is not scaled by the fixed step.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
            angularVelocity += mode == ForceMode.Impulse || mode == ForceMode.Force ? torque / mass : torque;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>Boxes on the mask's layers; a ray that starts inside a box hits it at once.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // Unity leaves out a collider that contains the ray's origin, while here such a box is
            // hit at distance 0; only boxes are tested at all.
            hitInfo = default;
            float best = float.MaxValue;
            Vector3 d = direction.normalized;
            foreach (BoxCollider b in Engine.LiveColliders())
            {
                if ((layerMask & (1 << b.gameObject.layer)) == 0)
                    continue;
                b.Bounds(out Vector3 min, out Vector3 max);
                float enter = 0, exit = maxDistance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit)
                    || !Slab(origin.z, d.z, min.z, max.z, ref enter, ref exit) || enter >= best)
                    continue;
                best = enter;
                hitInfo = new RaycastHit { collider = b, distance = enter, point = origin + d * enter };
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-8f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }

    /// <summary>
    /// The host's side of the engine: it runs frames, sends messages, copies and destroys objects,
    /// and steps the physics. The start and the tests drive it.
    /// </summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Left, Repeat;
        }

        internal static List<GameObject> _Objects = new List<GameObject>();
        internal static List<Timer> _Invokes = new List<Timer>();
        internal static List<Coroutine> _Coroutines = new List<Coroutine>();
        static List<Object> _ToDestroy = new List<Object>();
        static HashSet<(Collider, Collider)> _Touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> _Methods = new Dictionary<(Type, string), MethodInfo>();
        static float _FixedTime;
        internal static bool _Hold, _InFrame;

        /// <summary>Exceptions thrown by the game's code, which the engine logs and survives.</summary>
        public static List<Exception> errors = new List<Exception>();

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
                e = t.InnerException;
            errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (_Methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return _Methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name, most derived class first; a returned routine runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null)
                return;
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform._Children.ToArray().SelectMany(c => Tree(c.gameObject)));

        /// <summary>Awakes and enables what became active, disables what stopped being active.</summary>
        internal static void Refresh(GameObject root)
        {
            if (_Hold)
                return;
            foreach (GameObject g in Tree(root).ToList())
            {
                if (g.activeInHierarchy)
                    Wake(g);
                else
                    Sleep(g);
            }
        }

        internal static void Wake(GameObject g)
        {
            foreach (MonoBehaviour b in g._Components.OfType<MonoBehaviour>().ToList())
            {
                if (!g.activeInHierarchy || b._Destroyed)
                    return;
                if (!b._Awoken)
                {
                    b._Awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b._On && g.activeInHierarchy)
                {
                    b._On = true;
                    Send(b, "OnEnable");
                }
                else if (!b.enabled && b._On)
                {
                    b._On = false;
                    Send(b, "OnDisable");
                }
            }
        }

        static void Sleep(GameObject g)
        {
            foreach (MonoBehaviour b in g._Components.OfType<MonoBehaviour>().ToList())
            {
                if (b._On)
                {
                    b._On = false;
                    b.StopAllCoroutines();
                    Send(b, "OnDisable");
                }
            }
        }

        /// <summary>Keeps a hierarchy out of the scene as a prefab: no messages, not found, only copied.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject g in Tree(root))
                g._Prefab = true;
            return root;
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool hold = _Hold;
            _Hold = true;
            GameObject copy = CopyTree(source.transform, map).gameObject;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            _Hold = hold;
            Refresh(copy);
            return (T)map[original];
        }

        static Transform CopyTree(Transform source, Dictionary<Object, Object> map)
        {
            // The copy keeps its source's name, whereas Unity adds "(Clone)" to the name of the
            // copied root.
            GameObject g = new GameObject(source.name, source is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = source.gameObject.tag;
            g.layer = source.gameObject.layer;
            g.SetActive(source.gameObject.activeSelf);
            map[source.gameObject] = g;
            map[source] = g.transform;
            foreach (Component c in source.gameObject._Components.Where(c => !(c is Transform)))
                map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in source._Children)
                CopyTree(child, map).SetParent(g.transform, false);
            return g.transform;
        }

        /// <summary>
        /// Copies the fields the engine would serialize: all of a stand-in component's own state, a
        /// script's public and [SerializeField] fields. References into the copied hierarchy point at the copies.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool stub = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(stub || t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    Array copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(MapValue(copy.GetValue(i), map), i);
                    return copy;
                case IList list when v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]):
                    IList l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                        l.Add(MapValue(item, map));
                    return l;
                // Values that are not engine objects, and lists or arrays of them, are shared with
                // the original. Unity's serialization gives the copy its own lists, arrays and
                // serializable class instances.
                default:
                    return v;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!_ToDestroy.Contains(obj))
                _ToDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            // Here a Transform falls through to destroying its whole object. Unity refuses to
            // destroy a Transform and logs an error instead.
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b._On)
                {
                    b._On = false;
                    Send(b, "OnDisable");
                }
                c._Destroyed = true;
                c.gameObject._Components.Remove(c);
                return;
            }
            GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
            if (g._Destroyed)
                return;
            List<GameObject> tree = Tree(g).ToList();
            foreach (GameObject x in tree)
                Sleep(x);
            g.transform._Parent?._Children.Remove(g.transform);
            foreach (GameObject x in tree)
            {
                x._Destroyed = true;
                foreach (Component k in x._Components)
                    k._Destroyed = true;
                _Objects.Remove(x);
            }
            _Invokes.RemoveAll(t => t.Owner._Destroyed);
            _Coroutines.RemoveAll(r => r._Owner._Destroyed);
        }

        /// <summary>Everything not kept across loads, for a scene change.</summary>
        internal static void ClearScene()
        {
            foreach (GameObject g in _Objects.Where(g => g.transform._Parent == null && !g._Kept).ToList())
                DestroyNow(g);
        }

        /// <summary>Runs a scene builder with messages held back, then wakes what it made, in creation order.</summary>
        internal static void Build(Action builder)
        {
            int first = _Objects.Count;
            _Hold = true;
            try
            {
                builder();
            }
            finally
            {
                _Hold = false;
            }
            foreach (GameObject g in _Objects.Skip(first).ToList())
            {
                if (!g._Destroyed && g.activeInHierarchy)
                    Wake(g);
            }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            _Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._Components).OfType<MonoBehaviour>().Where(b => b.enabled && b._Awoken).ToList();

        static void Each(string message, IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b._Destroyed && b.isActiveAndEnabled && b._Started)
                    Send(b, message);
            }
        }

        /// <summary>One frame of the given real length: start, fixed steps, update, coroutines, invokes, tweens, visibility, destroy, scene change.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            _InFrame = true;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Live().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b._Started))
            {
                if (b._Destroyed || !b.isActiveAndEnabled)
                    continue;
                b._Started = true;
                Send(b, "Start");
            }
            _FixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // Any number of fixed steps is run to catch up on a long frame, whereas Unity caps a
            // frame's scaled time with Time.maximumDeltaTime.
            while (_FixedTime >= Time.fixedDeltaTime)
            {
                _FixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate", live);
                PhysicsStep(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }
            Each("Update", live);
            // A routine started earlier in this frame, in Start, FixedUpdate or Update, is stepped
            // again here, so a yield of null or a short wait resumes within the same frame. Unity
            // resumes such a routine on the next frame.
            foreach (Coroutine c in _Coroutines.ToList())
            {
                if (_Coroutines.Contains(c))
                    Step(c);
            }
            foreach (Timer t in _Invokes.ToList())
            {
                if (!_Invokes.Contains(t) || t.Owner._Destroyed)
                    continue;
                t.Left -= Time.deltaTime;
                if (t.Left > 0)
                    continue;
                if (t.Repeat > 0)
                    t.Left += t.Repeat;
                else
                    _Invokes.Remove(t);
                Send(t.Owner, t.Method);
            }
            DG.Tweening.DOTween.Update();
            Visibility();
            while (_ToDestroy.Count > 0)
            {
                Object o = _ToDestroy[0];
                _ToDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            _InFrame = false;
            SceneManagement.SceneManager.LoadPending();
            Input._MouseDown = false;
            Input._Down.Clear();
            Input._Up.Clear();
        }

        /// <summary>Runs frames at 60 per second for the given real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
                Frame();
        }

        /// <summary>A touch at a screen position for one frame.</summary>
        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input._MouseDown = true;
            Frame();
        }

        /// <summary>A key pressed for one frame and released the next.</summary>
        public static void Key(KeyCode key)
        {
            Input._Down.Add(key);
            Frame();
            Input._Up.Add(key);
            Frame();
        }

        internal static void Step(Coroutine c)
        {
            // Only WaitForSeconds and WaitWhile hold a routine back. Anything else that is
            // yielded, another Coroutine included, resumes the routine on its next step, whereas
            // Unity waits for a yielded Coroutine to finish.
            switch (c._Wait)
            {
                case WaitForSeconds _:
                    c._Left -= Time.deltaTime;
                    if (c._Left > 0)
                        return;
                    break;
                case WaitWhile w:
                    if (w._Predicate())
                        return;
                    break;
            }
            try
            {
                if (!c._Routine.MoveNext())
                {
                    _Coroutines.Remove(c);
                    return;
                }
            }
            catch (Exception e)
            {
                _Coroutines.Remove(c);
                Report(e);
                return;
            }
            c._Wait = c._Routine.Current;
            if (c._Wait is WaitForSeconds s)
                c._Left = s._Seconds;
        }

        internal static IEnumerable<BoxCollider> LiveColliders() =>
            _Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._Components).OfType<BoxCollider>().Where(b => b.enabled).ToList();

        static bool Overlap(BoxCollider a, BoxCollider b, float margin)
        {
            a.Bounds(out Vector3 amin, out Vector3 amax);
            b.Bounds(out Vector3 bmin, out Vector3 bmax);
            return amin.x < bmax.x + margin && bmin.x < amax.x + margin && amin.y < bmax.y + margin && bmin.y < amax.y + margin
                && amin.z < bmax.z + margin && bmin.z < amax.z + margin;
        }

        /// <summary>Gravity and velocity, resting on solid boxes, then trigger and collision enter messages.</summary>
        static void PhysicsStep(float dt)
        {
            List<(BoxCollider box, Rigidbody body)> colliders = LiveColliders().Select(c => (c, c.attachedRigidbody)).ToList();
            foreach (Rigidbody r in colliders.Select(c => c.body).Where(r => r != null).Distinct().ToList())
            {
                if (r.useGravity)
                    r.velocity += Physics.gravity * dt;
                r.transform.position += r.velocity * dt;
                foreach (var own in colliders.Where(c => c.body == r && !c.box.isTrigger))
                {
                    // A body is pushed out of static solid boxes only, so two bodies pass through
                    // each other. Unity's physics keeps two non-trigger bodies apart.
                    foreach (var solid in colliders.Where(c => !c.box.isTrigger && c.body == null))
                        PushOut(r, own.box, solid.box);
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders.Where(c => c.body != null))
            {
                foreach (var b in colliders)
                {
                    if (b.body == a.body || (b.body != null && b.box.GetInstanceID() < a.box.GetInstanceID()))
                        continue;
                    bool trigger = a.box.isTrigger || b.box.isTrigger;
                    if (!Overlap(a.box, b.box, trigger ? 0 : 0.001f))
                        continue;
                    now.Add((a.box, b.box));
                    if (_Touching.Contains((a.box, b.box)))
                        continue;
                    // Only enter messages exist here; Unity also sends Stay and Exit messages for
                    // triggers and collisions.
                    string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                    Notify(a.box, message, trigger ? (object)b.box : new Collision { collider = b.box });
                    Notify(b.box, message, trigger ? (object)a.box : new Collision { collider = a.box });
                }
            }
            _Touching = now;
        }

        /// <summary>Moves a body out of a solid box along the shortest way, stopping it on that axis.</summary>
        static void PushOut(Rigidbody r, BoxCollider own, BoxCollider solid)
        {
            own.Bounds(out Vector3 amin, out Vector3 amax);
            solid.Bounds(out Vector3 bmin, out Vector3 bmax);
            float[] push = { bmax.x - amin.x, bmin.x - amax.x, bmax.y - amin.y, bmin.y - amax.y, bmax.z - amin.z, bmin.z - amax.z };
            if (push[0] <= 0 || push[1] >= 0 || push[2] <= 0 || push[3] >= 0 || push[4] <= 0 || push[5] >= 0)
                return;
            int best = 0;
            for (int i = 1; i < 6; i++)
            {
                if (Math.Abs(push[i]) < Math.Abs(push[best]))
                    best = i;
            }
            Vector3 move = best < 2 ? new Vector3(push[best], 0, 0) : best < 4 ? new Vector3(0, push[best], 0) : new Vector3(0, 0, push[best]);
            r.transform.position += move;
            Vector3 v = r.velocity;
            if (best < 2) v.x = 0; else if (best < 4) v.y = 0; else v.z = 0;
            r.velocity = v;
        }

        static void Notify(Collider c, string message, object other)
        {
            List<GameObject> targets = new List<GameObject> { c.gameObject };
            Rigidbody r = c.attachedRigidbody;
            if (r != null && r.gameObject != c.gameObject)
                targets.Add(r.gameObject);
            foreach (MonoBehaviour b in targets.SelectMany(g => g._Components).OfType<MonoBehaviour>().ToList())
            {
                if (b.isActiveAndEnabled)
                    Send(b, message, other);
            }
        }

        /// <summary>A renderer is seen while it is in front of the main camera; leaving sight sends OnBecameInvisible.</summary>
        static void Visibility()
        {
            Camera cam = Camera.main;
            foreach (Renderer r in _Objects.Where(g => g.activeInHierarchy).SelectMany(g => g._Components).OfType<Renderer>().ToList())
            {
                // A renderer counts as seen only when it lies further along z than the main
                // camera, and no OnBecameVisible is ever sent. Unity tests against the cameras'
                // view frustums and sends OnBecameVisible as well.
                bool seen = r.enabled && cam != null && r.transform.position.z > cam.transform.position.z;
                if (seen == r._Seen)
                    continue;
                r._Seen = seen;
                if (!seen)
                {
                    foreach (MonoBehaviour b in r.gameObject._Components.OfType<MonoBehaviour>().ToList())
                        Send(b, "OnBecameInvisible");
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners wired in the scene stay; RemoveAllListeners drops only those added at run time.</summary>
    public class UnityEvent
    {
        List<UnityAction> _Persistent = new List<UnityAction>(), _Runtime = new List<UnityAction>();
        public void AddPersistentListener(UnityAction call) => _Persistent.Add(call);
        public void AddListener(UnityAction call) => _Runtime.Add(call);
        public void RemoveAllListeners() => _Runtime.Clear();
        public void Invoke()
        {
            foreach (UnityAction a in _Persistent.Concat(_Runtime).ToList())
                a();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>Scenes are builders registered by build index; a load made during a frame happens at its end.</summary>
    public static class SceneManager
    {
        static Dictionary<int, (string name, Action build)> _Scenes = new Dictionary<int, (string, Action)>();
        static Scene _Active = new Scene { buildIndex = -1, name = "" };
        static int _Pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static void Register(int buildIndex, string name, Action build) => _Scenes[buildIndex] = (name, build);
        public static Scene GetActiveScene() => _Active;

        public static void LoadScene(int sceneBuildIndex)
        {
            _Pending = sceneBuildIndex;
            // Outside a frame the scene loads before this call returns, whereas Unity never loads
            // within the call but in the next frame.
            if (!Engine._InFrame)
                LoadPending();
        }

        internal static void LoadPending()
        {
            if (_Pending < 0)
                return;
            int index = _Pending;
            _Pending = -1;
            Engine.ClearScene();
            Scene previous = _Active;
            _Active = new Scene { buildIndex = index, name = _Scenes[index].name };
            Engine.Build(_Scenes[index].build);
            sceneLoaded?.Invoke(_Active, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(previous, _Active);
        }
    }
}
