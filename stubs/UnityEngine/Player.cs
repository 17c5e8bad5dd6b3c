// Stand-in for Unity's engine (UnityEngine): the frame loop that the host drives (Player), messages,
// 2D triggers, mouse messages, time, screen, one finger of input and the camera. It renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static event Action Tick;
        static List<Action> nextFrame = new List<Action>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static List<GameObject> under = new List<GameObject>(), pressed = new List<GameObject>();
        static bool wasDown;

        internal static void NextFrame(Action a) => nextFrame.Add(a);

        /// <summary>One frame of 1/30 s game time.</summary>
        public static void Step()
        {
            Time.Advance();
            var actions = nextFrame;
            nextFrame = new List<Action>();
            foreach (var a in actions) Guard(a);
            foreach (var mb in behaviours.ToList())
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            Triggers();
            Mouse();
            // Only Start and Update reach behaviours in the loop; Unity also sends FixedUpdate and
            // LateUpdate each frame.
            foreach (var mb in behaviours.ToList())
                if (mb.started && Live(mb)) Send(mb, "Update");
            foreach (var c in coroutines.ToList())
                if (c.done || c.owner.destroyed) coroutines.Remove(c);
                else if (c.Ready) c.Resume();
            Tick?.Invoke();
            for (int i = 0; i < destroyQueue.Count; i++)
                if (destroyQueue[i].at <= Time.now + 1e-6) { var o = destroyQueue[i].obj; destroyQueue.RemoveAt(i--); Kill(o); }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 30); i++) Step();
        }

        /// <summary>OnApplicationQuit to all, then every object is destroyed.</summary>
        public static void Quit()
        {
            foreach (var mb in behaviours.ToList()) Send(mb, "OnApplicationQuit");
            foreach (var o in objects.Where(o => o.transform.parent is null).ToList()) Kill(o);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            contacts.Clear(); under.Clear(); pressed.Clear(); nextFrame.Clear();
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return methods[(type, name)] = m;
        }

        // Calls a message on one behaviour; an exception is printed with its stack trace and the frame goes on.
        internal static bool Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static bool Message(GameObject go, string name, object arg = null)
        {
            bool any = false;
            foreach (var mb in go.GetComponents<MonoBehaviour>()) any |= Send(mb, name, arg);
            return any;
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (var t in go.transform.children.ToList())
                if (t.gameObject.activeSelf) Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                foreach (var c in coroutines.Where(c => c.owner == mb)) c.done = true;
            }
            foreach (var t in go.transform.children.ToList())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        // Instantiate: clones the whole hierarchy, then wakes its active parts.
        internal static GameObject Spawn(GameObject original, Transform parent)
        {
            var go = Clone(original);
            go.name += "(Clone)";
            if (!(parent is null)) parent.Adopt(go.transform);
            Register(go);
            if (go.activeInHierarchy) Activate(go);
            return go;
        }

        static GameObject Clone(GameObject src)
        {
            var go = new GameObject(src.name, true);
            if (!src.activeSelf) go.SetActive(false);
            go.layer = src.layer;
            go.transform.CopyPose(src.transform);
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed)) go.Attach((Component)c.Copy());
            foreach (var t in src.transform.children) go.transform.Adopt(Clone(t.gameObject).transform);
            return go;
        }

        static void Register(GameObject go)
        {
            go.template = false;
            objects.Add(go);
            behaviours.AddRange(go.GetComponents<MonoBehaviour>());
            foreach (var t in go.transform.children) Register(t.gameObject);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.template) return;
                foreach (var t in go.transform.children.ToList()) Kill(t.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToList()) Kill(c, active);
                go.destroyed = true;
                go.transform.Orphan();
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (!(c is Transform) && !c.gameObject.template)
                {
                    Kill(c, c.gameObject.activeInHierarchy);
                    c.gameObject.components.Remove(c);
                }
            }
            else o.destroyed = true;
        }

        static void Kill(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // Each frame every pair of enabled colliders is tested where at least one side has a Rigidbody2D
        // on its object, they are not under the same Rigidbody2D, at least one is a trigger, and the
        // project's layer collision matrix lets their layers meet.
        static void Triggers()
        {
            var cols = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Pairs without a trigger are skipped, so OnCollisionEnter2D and the other
                    // collision messages that Unity sends are never sent here.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Physics2DSettings.Ignores(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    if (Body(a.transform) == Body(b.transform) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)))
                    {
                        Message(a.gameObject, "OnTriggerEnter2D", b);
                        Message(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    Message(a.gameObject, "OnTriggerStay2D", b);
                    Message(b.gameObject, "OnTriggerStay2D", a);
                }
            // Pairs that stopped overlapping are dropped without a message; Unity sends
            // OnTriggerExit2D for them.
            contacts = now;
        }

        static Rigidbody2D Body(Transform t) => t is null ? null : t.GetComponent<Rigidbody2D>() ?? Body(t.parent);

        // OnMouseEnter, OnMouseDown and OnMouseUp from the pointer that the finger moves.
        static void Mouse()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector2 p = cam.ScreenToWorld(Input.mousePosition);
            // Every object with a collider holding the point gets the messages, where Unity picks
            // one hit by raycast; OnMouseExit, OnMouseOver, OnMouseDrag and OnMouseUpAsButton are
            // never sent here.
            var now = objects.Where(o => o.activeInHierarchy && o.GetComponents<Collider2D>().Any(c => c.enabled && c.Contains(p))).ToList();
            foreach (var o in now.Except(under).ToList()) Message(o, "OnMouseEnter");
            under = now;
            bool down = Input.GetMouseButton(0);
            if (down && !wasDown)
            {
                pressed = now;
                foreach (var o in pressed) Message(o, "OnMouseDown");
            }
            if (!down && wasDown)
                foreach (var o in pressed.Where(o => o != null)) Message(o, "OnMouseUp");
            wasDown = down;
        }
    }

    public static class Time
    {
        internal static double now;
        const float step = 1f / 30;
        public static float timeScale = 1;
        public static float time => (float)now;
        /// <summary>
        /// Each frame is a fixed 1/30 s scaled by timeScale, whatever the wall clock, whereas
        /// Unity's deltaTime measures the real frame.
        /// </summary>
        public static float deltaTime => step * timeScale;
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; now += deltaTime; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// The fullscreen argument is ignored; only the size is stored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool touching;
        static Touch touch;
        public static int touchCount => touching ? 1 : 0;
        public static Touch[] touches => touching ? new[] { touch } : new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Buttons other than 0 are never held here; in Unity they follow the real mouse.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && touching && touch.phase != TouchPhase.Ended;

        // The host's finger: a touch also moves the mouse and holds button 0, as on phones.
        public static void Press(Vector2 position) { touching = true; touch.phase = TouchPhase.Began; touch.position = position; mousePosition = position; }
        public static void Move(Vector2 position)
        {
            touch.position = position; mousePosition = position;
            if (touch.phase != TouchPhase.Began) touch.phase = TouchPhase.Moved;
        }
        public static void Release() { if (touching) touch.phase = TouchPhase.Ended; }
        internal static void EndFrame()
        {
            if (touch.phase == TouchPhase.Ended) touching = false;
            touch.phase = TouchPhase.Stationary;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Takes the first enabled camera on an active object, with no tag check; Unity's main is
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Player.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // The screen maps onto the orthographic view centred on the camera.
        internal Vector2 ScreenToWorld(Vector2 s) => (Vector2)transform.position +
            new Vector2((s.x / Screen.width - 0.5f) * orthographicSize * 2 * Screen.width / Screen.height, (s.y / Screen.height - 0.5f) * orthographicSize * 2);
    }
}
