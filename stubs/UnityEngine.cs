// Stand-in for the Unity engine, which cannot be had here: an object tree, components with Awake and
// Start, coroutines, clicks, prefabs, prefs kept in a file. Only what the game's scripts call, plus
// Engine, with which the example and the tests play the engine's part (run frames, deliver clicks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Prints up to two decimals and drops trailing zeros, as in (1, 0.5, 0); Unity prints a
        /// fixed number of decimals.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Object
    {
        public virtual string name { get; set; }

        // Builds a new copy of the prefab that Resources.Load gave, under parent.
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            // Only an object from Resources.Load has a recipe, and the copy is built fresh from
            // it; Unity clones any object as it stands at that moment.
            GameObject go = original.recipe();
            go.transform.SetParent(parent, worldPositionStays);
            return go;
        }

        // Gone at once: out of the tree, and its coroutines and Awake/Start never run again.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is accepted, and it leaves the tree at once; Unity also destroys
            // components and waits until the end of the frame.
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null, false);
            go.MarkDestroyed();
        }
    }

    public class GameObject : Object
    {
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> recipe;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike in Unity, showing an object does not run its Awake until the next Engine.Frame,
        /// and hiding it does not stop its coroutines.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            // Unity runs the Awake of an active object inside AddComponent; here each
            // MonoBehaviour waits in fresh for the next Engine.Frame.
            if(c is MonoBehaviour m)
                Engine.fresh.Add(m);
            return c;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach(Transform child in transform.children)
                child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTr;
        Vector3 euler;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTr;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Quaternion rotation => new Quaternion { eulerAngles = euler };

        public Vector3 position
        {
            // The world position is the sum of the local positions up the tree, with no parent
            // rotation or scale, both of which Unity applies.
            get => parentTr == null ? localPosition : parentTr.position + localPosition;
            set => localPosition = parentTr == null ? value : value - parentTr.position;
        }

        // Each angle is kept in [0, 360), as the engine reads it back.
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTr?.children.Remove(this);
            parentTr = parent;
            parent?.children.Add(this);
            if(worldPositionStays)
                position = world;
        }

        public void SetAsFirstSibling()
        {
            parentTr.children.Remove(this);
            parentTr.children.Insert(0, this);
        }

        // "a/b/c" over direct children, hidden ones too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach(string n in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == n);
                if(t == null)
                    return null;
            }
            return t;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeAt;

        internal void Resume()
        {
            if(!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            // null waits for the next frame.
            wakeAt = Engine.time + (routine.Current is WaitForSeconds w ? w.seconds : Engine.step / 2);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        // Runs up to the first yield now, as the engine does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // The prefabs, by path, as recipes that the example gives.
        public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        // A prefab, a blank sprite for any path, or a text file from the output's Resources folder.
        public static T Load<T>(string path) where T : Object
        {
            if(typeof(T) == typeof(Sprite))
                return (T)(Object)new Sprite { name = path };
            if(typeof(T) == typeof(TextAsset))
            {
                string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string file = Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault();
                return file == null ? null : (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return prefabs.TryGetValue(path, out Func<GameObject> recipe) ? (T)(Object)new GameObject(path) { recipe = recipe } : null;
        }
    }

    // Kept in a file in the working directory, so a second start sees what the first saved.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.json";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> All => prefs ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static int GetInt(string key) => All.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key) => All.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value)
        {
            All[key] = value;
            // The whole set goes to the file on every change; Unity writes PlayerPrefs to disk
            // only on Save or when the application quits.
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            File.Delete(file);
        }
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Japanese, Unknown }

    public static class Application
    {
        // From the machine's language.
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "zh" => SystemLanguage.Chinese,
            "en" => SystemLanguage.English,
            "ja" => SystemLanguage.Japanese,
            _ => SystemLanguage.Unknown,
        };
    }

    // Not Unity's: the frame loop that the example and the tests drive in place of the engine.
    public static class Engine
    {
        public const float step = 0.02f;
        public static float time;
        internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        public static void Run(float seconds)
        {
            for(int i = 0; i < Math.Ceiling(seconds / step - 0.001); i++)
                Frame();
        }

        // Wakes the new components (all Awakes before the Starts), then steps coroutines and tweens.
        public static void Frame()
        {
            time += step;
            fresh.RemoveAll(m => m.gameObject.destroyed);
            List<MonoBehaviour> ready = fresh.Where(m => m.gameObject.activeInHierarchy).ToList();
            fresh.RemoveAll(ready.Contains);
            foreach(string call in new[] { "Awake", "Start" })
                foreach(MonoBehaviour m in ready)
                    m.GetType().GetMethod(call, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(m, null);
            foreach(Coroutine c in coroutines.ToList())
            {
                if(c.owner.gameObject.destroyed)
                    coroutines.Remove(c);
                else if(time >= c.wakeAt && coroutines.Contains(c))
                    c.Resume();
            }
            DG.Tweening.DOTween.Step(step);
        }

        // A click calls every click handler of an active object.
        public static void Click(GameObject go)
        {
            if(go.activeInHierarchy)
                foreach(EventSystems.IPointerClickHandler h in go.components.OfType<EventSystems.IPointerClickHandler>().ToList())
                    h.OnPointerClick(new EventSystems.PointerEventData());
        }

        // A new level: nothing of the last one runs on.
        public static void Reset()
        {
            time = 0;
            fresh.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
