// Plain stand-in for the Unity engine, which can't run here: only the members the game's
// scripts (and the ranking loader stand-in) call, each doing the plain thing, and the engine's
// own part they rely on (frames, Start/Update, coroutines, scene loads), run by Engine.frame ().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

        public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }

        public override string ToString () { return "(" + x.ToString ("0.0") + ", " + y.ToString ("0.0") + ", " + z.ToString ("0.0") + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color black { get { return new Color { a = 1 }; } }
        public static Color green { get { return new Color { g = 1, a = 1 }; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode> ();

        // A key pressed counts as down during the next frame only.
        public static void press (KeyCode key) { down.Add (key); }

        public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }

        internal static void clear () { down.Clear (); }
    }

    public static class Time
    {
        // Every frame lasts a fixed sixtieth of a second.
        public const float deltaTime = 1f / 60f;
    }

    public static class Random
    {
        static System.Random numbers = new System.Random ();

        public static float Range (float min, float max) { return min + (float)numbers.NextDouble () * (max - min); }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }

    public class Sprite { public string name; }

    public class AudioClip { public string name; }

    public static class Resources
    {
        // A sprite of that name when Resources/ beside the program holds a file of that name.
        public static T Load<T> (string name) where T : Sprite, new ()
        {
            string dir = Path.Combine (AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists (dir) || Directory.GetFiles (dir, name + ".*").Length == 0) return null;
            return new T { name = name };
        }
    }

    public static class PlayerPrefs
    {
        // Saved beside the program and read at the next start, as on a phone.
        static string file = Path.Combine (AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> all ()
        {
            if (prefs == null) {
                prefs = new Dictionary<string, int> ();
                if (File.Exists (file))
                    foreach (string[] kv in File.ReadAllLines (file).Select (l => l.Split ('=')))
                        prefs[kv[0]] = int.Parse (kv[1]);
            }
            return prefs;
        }

        public static int GetInt (string key, int defaultValue) { int v; return all ().TryGetValue (key, out v) ? v : defaultValue; }

        public static void SetInt (string key, int value) { all ()[key] = value; }

        public static void Save () { File.WriteAllLines (file, all ().Select (kv => kv.Key + "=" + kv.Value)); }
    }

    public static class Application
    {
        static string url;
        static bool quit;

        // There is no browser: the URL is kept.
        public static void OpenURL (string address) { url = address; }

        public static void Quit () { quit = true; }

        public static string openedURL () { return url; }

        public static bool quitting () { return quit; }

        internal static void reset () { url = null; quit = false; }
    }

    public class GameObject
    {
        public string name;
        public Transform transform;
        List<Component> parts = new List<Component> ();
        bool active = true;

        // A new object belongs to the active scene.
        public GameObject (string name)
        {
            this.name = name;
            transform = AddComponent<Transform> ();
            Engine.add (this);
        }

        public bool activeSelf { get { return active; } }

        public T AddComponent<T> () where T : Component, new ()
        {
            T part = new T ();
            part.gameObject = this;
            parts.Add (part);
            return part;
        }

        public T GetComponent<T> () where T : class { return parts.OfType<T> ().FirstOrDefault (); }

        public T[] GetComponents<T> () where T : class { return parts.OfType<T> ().ToArray (); }

        public void SetActive (bool value) { active = value; }
    }

    public class Component
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        class Routine { public IEnumerator steps; public float left; }

        List<Routine> routines = new List<Routine> ();
        internal bool started;

        public void StartCoroutine (IEnumerator routine) { resume (new Routine { steps = routine }); }

        // Runs a routine to its next yield; a WaitForSeconds holds it for that many seconds.
        void resume (Routine r)
        {
            if (!r.steps.MoveNext ()) return;
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.left = wait == null ? 0 : wait.seconds;
            routines.Add (r);
        }

        internal void tick ()
        {
            foreach (Routine r in routines.ToList ()) {
                r.left -= Time.deltaTime;
                if (r.left > 0.0001f) continue;
                routines.Remove (r);
                resume (r);
            }
        }

        // Start and Update are found by name, private or not, as the engine does.
        internal void call (string method)
        {
            MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null) m.Invoke (this, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        // Rotation matrix: its columns are the object's axes in the world.
        double[,] m = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };

        public Vector3 up { get { return new Vector3 ((float)m[0, 1], (float)m[1, 1], (float)m[2, 1]); } }

        public Vector3 localEulerAngles
        {
            get {
                double x = Math.Asin (Math.Clamp (-m[1, 2], -1, 1)), y = 0, z = 0;
                if (Math.Abs (Math.Cos (x)) > 1e-6) {
                    y = Math.Atan2 (m[0, 2], m[2, 2]);
                    z = Math.Atan2 (m[1, 0], m[1, 1]);
                } else {
                    y = Math.Atan2 (-m[2, 0], m[0, 0]);
                }
                return new Vector3 (degrees (x), degrees (y), degrees (z));
            }
        }

        static float degrees (double radians)
        {
            double d = radians * 180 / Math.PI % 360;
            return (float)(d < 0 ? d + 360 : d);
        }

        static double[,] turn (double x, double y, double z, double angle)
        {
            double len = Math.Sqrt (x * x + y * y + z * z), a = angle * Math.PI / 180, c = Math.Cos (a), s = Math.Sin (a), t = 1 - c;
            x /= len; y /= len; z /= len;
            return new double[,] {
                { t * x * x + c, t * x * y - s * z, t * x * z + s * y },
                { t * x * y + s * z, t * y * y + c, t * y * z - s * x },
                { t * x * z - s * y, t * y * z + s * x, t * z * z + c } };
        }

        static double[,] times (double[,] a, double[,] b)
        {
            double[,] r = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++) r[i, j] += a[i, k] * b[k, j];
            return r;
        }

        // Euler angles in the engine's order: z first, then x, then y.
        static double[,] euler (double x, double y, double z) { return times (turn (0, 1, 0, y), times (turn (1, 0, 0, x), turn (0, 0, 1, z))); }

        // From p, by r applied to (x, y, z).
        static Vector3 move (Vector3 p, double[,] r, double x, double y, double z)
        {
            return new Vector3 (p.x + (float)(r[0, 0] * x + r[0, 1] * y + r[0, 2] * z), p.y + (float)(r[1, 0] * x + r[1, 1] * y + r[1, 2] * z), p.z + (float)(r[2, 0] * x + r[2, 1] * y + r[2, 2] * z));
        }

        public void Translate (float x, float y, float z) { position = move (position, m, x, y, z); }

        public void Rotate (Vector3 eulers) { m = times (m, euler (eulers.x, eulers.y, eulers.z)); }

        public void RotateAround (Vector3 point, Vector3 axis, float angle)
        {
            double[,] r = turn (axis.x, axis.y, axis.z, angle);
            position = move (point, r, position.x - point.x, position.y - point.y, position.z - point.z);
            m = times (r, m);
        }

        internal void spin (Vector3 axis, float angle) { m = times (turn (axis.x, axis.y, axis.z, angle), m); }

        // Comes to rest on a face: each angle to the nearest multiple of 90.
        internal void rest ()
        {
            Vector3 e = localEulerAngles;
            m = euler (Math.Round (e.x / 90) * 90, Math.Round (e.y / 90) * 90, Math.Round (e.z / 90) * 90);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++) m[i, j] = Math.Round (m[i, j]);
        }
    }

    public class Rigidbody : Component
    {
        bool gravity;
        int moving;
        float floor, falling;
        Vector3 spinning;

        // Once gravity is on or a torque is given, it moves for a second of frames, then sleeps.
        // Gravity pulls it back to the height where it was turned on: the floor.
        public bool useGravity
        {
            get { return gravity; }
            set {
                gravity = value;
                if (!value) return;
                moving = 60;
                floor = transform.position.y;
            }
        }

        // A torque turns it about that axis, a radian a second for each unit, until it lands.
        public void AddTorque (Vector3 torque)
        {
            spinning = new Vector3 (spinning.x + torque.x, spinning.y + torque.y, spinning.z + torque.z);
            moving = 60;
        }

        public bool IsSleeping () { return moving == 0; }

        internal void step ()
        {
            if (moving == 0) return;
            Vector3 p = transform.position;
            float speed = MathF.Sqrt (spinning.x * spinning.x + spinning.y * spinning.y + spinning.z * spinning.z);
            if (gravity && p.y > floor) {
                falling += 9.81f * Time.deltaTime;
                transform.position = new Vector3 (p.x, MathF.Max (floor, p.y - falling * Time.deltaTime), p.z);
            }
            if (speed > 0 && (!gravity || p.y > floor)) transform.spin (spinning, speed * 180 / MathF.PI * Time.deltaTime);
            if (--moving > 0) return;
            spinning = new Vector3 ();
            falling = 0;
            transform.rest ();
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> flags = new Dictionary<string, bool> ();

        public void SetBool (string name, bool value) { flags[name] = value; }

        public bool GetBool (string name) { bool v; return flags.TryGetValue (name, out v) && v; }

        public string[] setFlags () { return flags.Where (f => f.Value).Select (f => f.Key).ToArray (); }
    }

    public class AudioSource : Behaviour
    {
        // There is no sound device: the clip last played is kept.
        public AudioClip played;

        public void PlayOneShot (AudioClip clip) { played = clip; }
    }

    // The engine's own part: the active scene's objects, run one frame at a time.
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject> ();
        static string scene, next;
        static Action<string> build;

        // A new start: the builder makes each scene's objects, beginning with the first.
        public static void begin (Action<string> builder, string first)
        {
            build = builder;
            Application.reset ();
            Input.clear ();
            load (first);
        }

        public static string sceneName () { return scene; }

        public static GameObject[] sceneObjects () { return objects.ToArray (); }

        internal static void add (GameObject o) { objects.Add (o); }

        internal static void loadNext (string name) { next = name; }

        static List<T> active<T> () where T : Component
        {
            return objects.Where (o => o.activeSelf).SelectMany (o => o.GetComponents<T> ()).ToList ();
        }

        static void startAll ()
        {
            foreach (MonoBehaviour b in active<MonoBehaviour> ().Where (b => b.enabled && !b.started)) {
                b.started = true;
                b.call ("Start");
            }
        }

        // The old scene's objects, their Updates and coroutines are gone.
        static void load (string name)
        {
            objects = new List<GameObject> ();
            scene = name;
            next = null;
            build (name);
            startAll ();
        }

        // One frame: Start where due, Update, physics, coroutines; a scene load takes effect at its end.
        public static void frame ()
        {
            startAll ();
            foreach (MonoBehaviour b in active<MonoBehaviour> ().Where (b => b.enabled)) b.call ("Update");
            foreach (Rigidbody r in active<Rigidbody> ()) r.step ();
            foreach (MonoBehaviour b in active<MonoBehaviour> ()) b.tick ();
            Input.clear ();
            if (next != null) load (next);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene (string sceneName) { Engine.loadNext (sceneName); }
    }
}
