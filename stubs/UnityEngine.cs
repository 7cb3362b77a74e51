// A plain stand-in for the Unity engine: the members that src/ calls, and the engine's own part
// (frames, coroutines, scene loads, a plain physics step) that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    // Holds its Euler angles as they were given.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
    }

    public static class Time
    {
        public static float time => Engine.frame * deltaTime;
        /// <summary>
        /// Fixed here at 0.02 s per frame, unlike Unity, where deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum RigidbodyConstraints { None, FreezeAll }
    public enum KeyCode { Escape }

    // What the host holds this frame: mouse button 0, the mouse's move, the keys by name.
    public static class Input
    {
        public static bool mouse;
        public static float mouseX;
        public static HashSet<string> keys = new();
        static bool lastMouse;
        static HashSet<string> lastKeys = new();
        public static bool GetMouseButton(int button) => mouse;
        public static bool GetMouseButtonDown(int button) => mouse && !lastMouse;
        public static bool GetMouseButtonUp(int button) => !mouse && lastMouse;
        /// <summary>
        /// The axis name is ignored here and every axis returns mouseX, unlike Unity, where each
        /// named axis has its own value.
        /// </summary>
        public static float GetAxis(string axis) => mouseX;
        public static bool GetKey(string key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Except(lastKeys).Contains(key.ToString().ToLower());
        internal static void EndFrame() { lastMouse = mouse; lastKeys = new(keys); }
    }

    public class Object
    {
        public virtual string name { get; set; }
        public static T FindObjectOfType<T>() where T : Object => Engine.All.OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public List<Component> components = new();
        public Transform transform;
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // No parents: local and world angles are the same.
    public class Transform : Component
    {
        public Vector3 position, localEulerAngles;
        /// <summary>
        /// Angles come back as stored, so they can be negative or past 360, unlike Unity, which
        /// reports them in 0 to 360.
        /// </summary>
        public Vector3 eulerAngles => localEulerAngles;
        public Quaternion localRotation { set => localEulerAngles = value.eulerAngles; }
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);

        // Turns about the vertical line through point; the sign comes from axis.y.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            angle *= Math.Sign(axis.y);
            position = point + Engine.Turn(position - point, angle);
            localEulerAngles.y += angle;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public class Camera : Behaviour { }
    public class Canvas : Behaviour { }
    public class Renderer : Behaviour { }
    public class AudioClip : Object { }

    // A trigger box of the given size around its object's position.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal bool Contains(Vector3 p)
        {
            var d = p - transform.position;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2 && Math.Abs(d.z) <= size.z / 2;
        }
    }

    // Mass 1; a force acts for one 0.02 s step along the body's heading.
    public class Rigidbody : Component
    {
        /// <summary>
        /// No gravity, drag or collision response acts here, so velocity changes only when code
        /// sets it or adds force, unlike Unity, where gravity is on by default.
        /// </summary>
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        internal HashSet<Collider> inside = new();
        public void AddRelativeForce(float x, float y, float z) =>
            velocity += Engine.Turn(new Vector3(x, y, z), transform.eulerAngles.y) * Time.deltaTime;
    }

    // The engine's part: the host lists the scenes in build order and runs frames.
    public static class Engine
    {
        public static List<(string name, Action build)> scenes = new();
        public static List<GameObject> objects = new();
        internal static int frame, active, pending = -1;
        static List<(IEnumerator routine, float due)> coroutines = new();
        static HashSet<MonoBehaviour> started = new();

        internal static List<Component> All => objects.SelectMany(o => o.components).ToList();

        // Turns v by angle degrees about the vertical axis, clockwise seen from above.
        internal static Vector3 Turn(Vector3 v, float angle)
        {
            double a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
        }

        // Messages go by name, private methods included.
        static void Send(MonoBehaviour script, string message, params object[] args) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, args);

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0) - 1e-4f));
        }

        public static void Frame()
        {
            if (pending >= 0)
            {
                active = pending;
                pending = -1;
                objects.Clear();
                coroutines.Clear();
                started.Clear();
                scenes[active].build();
                foreach (var script in All.OfType<MonoBehaviour>()) Send(script, "Awake");
            }
            frame++;
            foreach (var body in All.OfType<Rigidbody>().Where(b => b.constraints != RigidbodyConstraints.FreezeAll))
            {
                body.transform.position += body.velocity * Time.deltaTime;
                foreach (var collider in All.OfType<Collider>())
                    if (!collider.Contains(body.transform.position)) body.inside.Remove(collider);
                    else if (body.inside.Add(collider))
                        foreach (var script in body.gameObject.components.OfType<MonoBehaviour>()) Send(script, "OnTriggerEnter", collider);
            }
            foreach (var script in All.OfType<MonoBehaviour>().Where(s => s.enabled))
            {
                if (started.Add(script)) Send(script, "Start");
                Send(script, "Update");
            }
            var due = coroutines.Where(c => Time.time >= c.due).ToList();
            coroutines = coroutines.Except(due).ToList();
            foreach (var c in due) Step(c.routine);
            foreach (var script in All.OfType<MonoBehaviour>().Where(s => s.enabled)) Send(script, "LateUpdate");
            Input.EndFrame();
        }
    }
}

namespace UnityEngine.UI
{
    public class UnityEvent
    {
        System.Action listeners = () => { };
        public void AddListener(System.Action call) => listeners += call;
        public void Invoke() => listeners();
    }

    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { }
    public class Button : Behaviour { public UnityEvent onClick = new(); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active };
        public static void LoadScene(int index) => Engine.pending = index;
        public static void LoadScene(string name) => LoadScene(Engine.scenes.FindIndex(s => s.name == name));
    }
}
