// Stand-in for the Unity engine: only the members the game's scripts call, and Engine,
// which does the player's native part (frames, messages, coroutines, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Builds the scene of that name once LoadScene has cleared the old one
        public static Action<string> BuildScene;
        internal static string sceneToLoad;
        internal static int frames;
        internal static List<(Object obj, int due)> doomed = new();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();

        public static void Frame()
        {
            // Components that a Start adds start in the same frame
            for (List<MonoBehaviour> pending; (pending = Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0; )
            {
                // Unity calls Awake as soon as a component is added to an active object; here
                // Awake waits, together with Start, for the next Frame.
                pending.ForEach(b => Send(b, "Awake"));
                pending.ForEach(b => { b.started = true; Send(b, "Start"); });
            }
            Array.ForEach(Object.FindObjectsOfType<MonoBehaviour>(), b => Send(b, "Update"));
            foreach (var c in coroutines.ToArray())
                if (!Object.objects.Contains(c.owner) || !c.routine.MoveNext()) coroutines.Remove(c);
            GUI.drawn.Clear();
            Array.ForEach(Object.FindObjectsOfType<MonoBehaviour>(), b => Send(b, "OnGUI"));
            frames++;
            foreach (var d in doomed.Where(d => d.due <= frames).ToList())
            {
                doomed.Remove(d);
                Object.objects.RemoveAll(o => o == d.obj || o is Component c && c.gameObject == d.obj);
            }
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                Object.objects.RemoveAll(o => !o.kept && !(o is Component c && c.gameObject.kept));
                BuildScene?.Invoke(scene);
            }
        }

        static void Send(MonoBehaviour b, string message)
        {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
        }

        // A new run, for tests
        public static void Reset()
        {
            Object.objects.Clear();
            doomed.Clear();
            coroutines.Clear();
            PlayerPrefs.values.Clear();
            Handheld.vibrations = 0;
            sceneToLoad = null;
        }
    }

    public class Object
    {
        internal static List<Object> objects = new();
        internal bool kept;
        public string name;

        public Object()
        {
            objects.Add(this);
        }

        // Live objects; components and GameObjects only while active
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return objects.OfType<T>().Where(o => o is Component c ? c.gameObject.activeInHierarchy : !(o is GameObject g) || g.activeInHierarchy).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static void Destroy(Object obj, float seconds = 0f)
        {
            // Due at the frame nearest to that much play time
            Engine.doomed.Add((obj, Engine.frames + (int)Math.Round(seconds / Time.deltaTime)));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            obj.kept = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The clone copies only the name, position and active state, and the rotation argument
            // is ignored; Unity's Instantiate copies every component.
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.localPosition = position;
            clone.SetActive(original.activeInHierarchy);
            return clone;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
        }

        public bool activeInHierarchy => active;

        public static GameObject Find(string name)
        {
            return FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return new T { gameObject = this };
        }

        public T GetComponent<T>()
        {
            return objects.OfType<Component>().Where(c => c.gameObject == this).OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // This only sets the flag. Unity would also send OnEnable or OnDisable. With no parent
            // hierarchy here, activeInHierarchy is just the object's own flag.
            active = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Vector3 position => localPosition;

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3(Wrap(eulerAngles.x + x), Wrap(eulerAngles.y + y), Wrap(eulerAngles.z + z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class RectTransform : Transform { }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white = new Color(1, 1, 1, 1);
        public static Color red = new Color(1, 0, 0, 1);
    }

    public record struct Rect(float x, float y, float width, float height);

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 60 frames a second, where Unity reports the real frame time.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public class WaitForEndOfFrame { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public static class Application
    {
        // Player settings, set by the host
        public static string companyName, identifier;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for the run only; Unity's PlayerPrefs persist between sessions.
        /// </summary>
        internal static Dictionary<string, int> values = new();

        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Resources
    {
        // An asset of that name in Assets/Resources, copied beside the build
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Returns an empty object named after the path when a matching file exists, not the
            // loaded asset.
            return Directory.GetFiles(folder, path + ".*").Length > 0 ? new T { name = path } : null;
        }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public record struct WebCamDevice(string name);

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices = { new WebCamDevice("Back Camera"), new WebCamDevice("Front Camera") };
        public string deviceName;
        public bool isPlaying;

        public WebCamTexture(int width, int height) { }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Camera plays: " + deviceName);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("Camera stops: " + deviceName);
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public bool loop, playOnAwake;
        public AudioClip clip;

        public void Play() => Console.WriteLine("Sound plays: " + clip.name);
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Component
    {
        // The behaviours of its controller's fade state, attached by the host
        public List<StateMachineBehaviour> behaviours = new();

        // The fade plays and ends at once
        public void SetTrigger(string name)
        {
            // Ignores the trigger name and runs every attached behaviour's OnStateExit at once,
            // where Unity would follow the controller's transitions.
            behaviours.ForEach(b => b.OnStateExit(this, new AnimatorStateInfo(), 0));
        }
    }

    public static class Handheld
    {
        public static int vibrations;

        public static void Vibrate() => vibrations++;
    }

    public static class GUI
    {
        // What OnGUI drew in the last frame
        public static List<(Rect rect, string text)> drawn = new();

        public static void Box(Rect rect, string text) => drawn.Add((rect, text));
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

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Completes at the end of the frame
        public static void LoadScene(string name) => Engine.sceneToLoad = name;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
