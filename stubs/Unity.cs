// Stand-in for the Unity engine: only what the game, example and tests call, and Time.Frame, the player's frame step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public static List<GameObject> all = new();
        public string name;
        public bool activeSelf = true;
        public List<Component> parts = new();

        public GameObject(string name) {
            this.name = name;
            all.Add(this);
            AddComponent<Transform>();
        }
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject Find(string name) => all.Find(g => g.activeSelf && g.name == name);
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            parts.Add(c);
            return c;
        }
        /// <summary>
        /// A method that no script has is skipped silently here, while Unity by default logs an
        /// error for a message with no receiver.
        /// </summary>
        public void SendMessage(string method, object value = null) {
            foreach (var s in parts.OfType<MonoBehaviour>()) s.Call(method, value);
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => GetComponent<Transform>();
        public bool enabled = true;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// This stub removes the object from the scene at once, while Unity destroys it only at the
        /// end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => GameObject.all.Remove(obj);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public List<Transform> children = new();
        public Transform GetChild(int index) => children[index];
    }

    public class Canvas : Component { }
    public class Collider : Component { }

    public class MonoBehaviour : Component
    {
        Dictionary<IEnumerator, float> routines = new();
        internal void Call(string method, object value = null) {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m?.Invoke(this, m.GetParameters().Length > 0 ? new[] { value } : null) is IEnumerator routine) Run(routine);
        }

        public void StartCoroutine(string method) => Call(method);
        void Run(IEnumerator routine) {
            if (routine.MoveNext()) routines[routine] = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            else routines.Remove(routine);
        }

        internal void Resume() {
            foreach (var r in routines.Keys.Where(r => Time.time > routines[r]).ToList()) Run(r);
        }
    }

    public class AudioSource : Component { public int plays; public void Play() => plays++; }

    public record WaitForSeconds(float seconds);
    public record struct Color(float r, float g, float b, float a);
    public record struct Vector3(float x, float y, float z);

    public static class Time
    {
        public static float deltaTime, time;
        public static int frameCount;
        static HashSet<MonoBehaviour> started = new();

        /// <summary>
        /// Start and Update run here even on scripts whose enabled is false, unlike Unity, which
        /// skips them.
        /// </summary>
        public static void Frame(float seconds) {
            deltaTime = seconds;
            time += seconds;
            frameCount++;
            var scripts = GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.parts.OfType<MonoBehaviour>()).ToList();
            foreach (var s in scripts) {
                if (started.Add(s)) s.Call("Start");
                s.Call("Update");
            }
            foreach (var s in scripts) s.Resume();
        }
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
        public static int GetInt(string key, int value = 0) => prefs.GetValueOrDefault(key, value);
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Mathf { public static float Floor(float f) => MathF.Floor(f); }
    public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
}

namespace UnityEngine.UI
{
    public class Graphic : Component { public Transform rectTransform => transform; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Color color; }
}
