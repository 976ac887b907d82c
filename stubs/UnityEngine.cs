// Заглушка (stand-in) движка Unity: не настоящий движок, а простая замена, на которой скрипты игры
// идут без изменений. Только то, что зовут src/ и example/. Рендера нет; физика — только луч по BoxCollider.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Уничтоженный объект равен null, как в Unity
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject is affected, and it is destroyed at once. Destroying a component does
        /// nothing here, while Unity removes the component and delays destruction until the end of
        /// the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            (o as GameObject)?.Kill();
        }

        // Ищет и на выключенных скриптах, но только на активных объектах
        public static T FindAnyObjectByType<T>() where T : Object
        {
            return Engine.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindAnyObjectByType<T>();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here, and coroutines whose owners are now inactive end; Unity also
        /// calls OnDisable or OnEnable on the object's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            // Выключение объекта останавливает его корутины
            Engine.coroutines.ForEach(c => c.done |= !c.owner.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// No Awake, OnEnable or RequireComponent handling happens here; Unity calls Awake at once
        /// on a script added to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        internal void Kill()
        {
            foreach (var b in components.OfType<Behaviour>().Where(b => b.enabled && b.awoken && activeInHierarchy))
            {
                Engine.Call(b, "OnDisable");
            }
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            // Setting enabled back to true calls no OnEnable here, unlike Unity.
            set
            {
                if (isEnabled && !value && awoken && gameObject.activeInHierarchy)
                {
                    isEnabled = false;
                    Engine.Call(this, "OnDisable");
                }
                isEnabled = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        // До следующего yield: null — следующий кадр, WaitForSeconds — по часам
        internal void Step()
        {
            frame = Engine.frameCount;
            if (!owner || !routine.MoveNext())
            {
                done = true;
                return;
            }
            // Any yield other than WaitForSeconds, including a nested IEnumerator or Coroutine,
            // resumes on the next frame here; Unity waits for the nested coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds wait ? Engine.clock + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Transform : Component
    {
        /// <summary>
        /// This is a plain field, so assigning it keeps localPosition and the world position
        /// changes; Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }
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

        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, while Unity returns the zero vector.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);
        internal N.Vector3 numerics => new N.Vector3(x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    // Углы Эйлера в порядке Unity: сначала z, потом x, потом y
    public struct Quaternion
    {
        internal N.Quaternion q;

        Quaternion(N.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        public static Quaternion Euler(Vector3 e)
        {
            const float k = MathF.PI / 180;
            return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * k, e.x * k, e.z * k));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler(new Vector3(-MathF.Asin(f.y), MathF.Atan2(f.x, f.z), 0) * (180 / MathF.PI));
        }

        public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, t));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.numerics, r.q));

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
                float Degrees(float radians) => (radians * 180 / MathF.PI % 360 + 360) % 360;
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
            }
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

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color Lerp(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)MathF.Round(f, MidpointRounding.ToEven);
        public static float Log10(float f) => MathF.Log10(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 0.02 seconds per frame; in Unity it is the measured duration of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    // Клавиши и кнопки по имени (Space, Escape, Fire1, Fire2): Down и Up — один кадр, держится до отпускания
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        public static void Press(string name)
        {
            held.Add(name);
            down.Add(name);
        }

        public static void Release(string name)
        {
            held.Remove(name);
            up.Add(name);
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// Any camera is returned here, enabled or not, with no MainCamera tag check; Unity returns
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindAnyObjectByType<Camera>();

        // Перспектива: луч из камеры через пиксель (0 0 — левый нижний угол)
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float tan = MathF.Tan(fieldOfView * MathF.PI / 360);
            var direction = new Vector3((pixel.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pixel.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            return Raycast(ray, out hit, float.PositiveInfinity);
        }

        // Ближайшее пересечение с включёнными BoxCollider (оси мира, размер size вокруг объекта)
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            // Box rotation is ignored here, and a ray that starts inside a box hits it at distance
            // 0 because near starts at 0; Unity tests the rotated box and ignores colliders the
            // ray starts inside.
            hit = default;
            foreach (var box in Engine.Live().SelectMany(g => g.components).OfType<BoxCollider>().Where(b => b.enabled))
            {
                Vector3 min = box.transform.position - box.size * 0.5f, max = box.transform.position + box.size * 0.5f;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (MathF.Abs(d) < 1e-7f)
                    {
                        far = o < min[i] || o > max[i] ? -1 : far;
                        continue;
                    }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far)
                {
                    hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = box };
                    maxDistance = near;
                }
            }
            return hit.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class Light : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string triggerName)
        {
            Debug.Log($"animator {name}: {triggerName}");
        }
    }

    // Вместо колонок: каждый начатый звук — строка в консоли
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;

        public void Play()
        {
            PlayOneShot(clip);
        }

        /// <summary>
        /// This does nothing here; Unity stops the clip that is playing.
        /// </summary>
        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1);
        }

        /// <summary>
        /// volumeScale and the source's volume and pitch are ignored here; the sound is only
        /// logged.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log($"sound {name}: {(clip ? clip.name : "None")}");
        }
    }

    public sealed class AudioClip : Object
    {
        float[] samples;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, samples, offsetSamples, Math.Min(data.Length, samples.Length - offsetSamples));
            return true;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + random.Next(int.MaxValue) / (float)(int.MaxValue - 1) * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            foreach (var b in Engine.Behaviours().Where(b => b.enabled && b.awoken))
            {
                Engine.Call(b, "OnDisable");
            }
            Engine.quit = true;
        }
    }

    // Хранится в маленьком файле рядом с программой
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, float> values;

        static Dictionary<string, float> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// Nothing is written to disk until Save, and Application.Quit does not call it; Unity also
        /// saves PlayerPrefs on quit.
        /// </summary>
        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => $"{p.Key}={p.Value.ToString(CultureInfo.InvariantCulture)}"));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, float>();
            File.Delete(file);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Texture2D : Object
    {
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    // Только для хоста (example/): цикл кадров Unity, список сцен сборки, флаг выхода
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<DG.Tweening.Tween> tweens = new List<DG.Tweening.Tween>();
        internal static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Scene active;
        internal static int pending = -1, frameCount;
        internal static double clock;

        public static IReadOnlyList<GameObject> Objects => objects.ToList();
        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();
        internal static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void Call(Behaviour b, string method)
        {
            var key = (b.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            info?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Один кадр: Start, Update, корутины, твины, затем загрузка сцены
        public static void Frame()
        {
            // No FixedUpdate or LateUpdate is called, and there is no OnEnable after Awake, though
            // Unity calls all of these.
            frameCount++;
            clock += Time.deltaTime;
            foreach (var b in Behaviours())
            {
                if (b && b.enabled && !b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in Behaviours())
            {
                if (b && b.enabled && b.started && b.gameObject.activeInHierarchy)
                {
                    Call(b, "Update");
                }
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && c.frame != frameCount && clock >= c.resumeAt - 1e-6)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            tweens.ToList().ForEach(t => t.Step());
            tweens.RemoveAll(t => t.finished);
            Input.down.Clear();
            Input.up.Clear();
            if (pending >= 0)
            {
                Load();
            }
        }

        static void Load()
        {
            int index = pending;
            pending = -1;
            // Unloading calls only OnDisable here; Unity also calls OnDestroy on the scripts it
            // destroys.
            objects.ToList().ForEach(g => g.Kill());
            coroutines.Clear();
            tweens.Clear();
            active = new Scene { name = scenes[index].name, buildIndex = index };
            scenes[index].build();
            foreach (var b in Behaviours())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Console.WriteLine($"scene {active.name} loaded");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    // Загрузка — в конце кадра, по списку сцен, что дал хост
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.active;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
        }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
