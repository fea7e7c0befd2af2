// Stand-in for the Unity player loop: the host's part, shared by the example and the tests. It keeps
// the world's objects, makes prefabs, loads scenes the host has registered, runs frames (Start,
// physics, Update, coroutines, Invoke, destroys, scene load) and passes on keys, axes, touches and
// pointer events. It is not an engine: nothing is rendered and there is no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Unity.Services.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(UnityEngine.Object target, float time)> destroys = new List<(UnityEngine.Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string sceneToLoad;
        static int frame;

        public static string ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        /// <summary>Empties the world and sets time, input, screen and services back (for tests).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            destroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            Physics.Reset();
            sceneToLoad = ActiveScene = null;
            QuitRequested = false;
            frame = 0;
            Time.time = Time.deltaTime = 0;
            Input.keysDown.Clear();
            Input.axes.Clear();
            Input.touches = new Touch[0];
            Display.displays = new[] { new Display() };
            Screen.width = 1920;
            Screen.height = 1080;
            UnityServices.State = ServicesInitializationState.Uninitialized;
            UnityServices.EnvironmentName = null;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene at once, as a pending SceneManager.LoadScene does at the end of a frame.</summary>
        public static void Load(string name)
        {
            sceneToLoad = null;
            foreach (var g in SceneObjects().Where(g => g.transform.parent == null && !g.kept)) DestroyNow(g);
            ActiveScene = name;
            scenes[name]();
            RunDestroys();
        }

        /// <summary>Keeps an object aside as a prefab: never found, updated or touched by physics.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetTouches(params Touch[] touches) => Input.touches = touches;

        /// <summary>
        /// Calls every handler on exactly this object, even on disabled behaviours or inactive
        /// objects, with no raycast and no search of parents; Unity's event system reaches only
        /// active, enabled behaviours hit by the pointer.
        /// </summary>
        public static void Click(GameObject go) => Handlers<IPointerClickHandler>(go).ForEach(h => h.OnPointerClick(new PointerEventData()));
        public static void PointerEnter(GameObject go) => Handlers<IPointerEnterHandler>(go).ForEach(h => h.OnPointerEnter(new PointerEventData()));
        public static void PointerExit(GameObject go) => Handlers<IPointerExitHandler>(go).ForEach(h => h.OnPointerExit(new PointerEventData()));
        static List<T> Handlers<T>(GameObject go) => go.components.OfType<T>().ToList();

        /// <summary>One frame: time, Start, physics, Update, coroutines, Invoke, destroys, scene load.</summary>
        public static void Step(float deltaTime = 1f / 60)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started))
                if (Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Physics.Step(deltaTime);
            foreach (var b in Behaviours().Where(b => b.started))
                if (Runs(b)) Send(b, "Update");
            // Each live coroutine moves one step per frame whatever it yielded, so a yielded
            // WaitForSeconds lasts one frame here, where Unity would wait out its time.
            foreach (var c in coroutines.Where(c => c.frame < frame).ToList())
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) coroutines.Remove(c);
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
            RunDestroys();
            Input.keysDown.Clear();
            if (sceneToLoad != null) Load(sceneToLoad);
        }

        internal static void RequestLoad(string name) => sceneToLoad = name;

        internal static void Register(GameObject go) => objects.Add(go);

        static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return !t.gameObject.prefab && !go.destroyed;
        }

        internal static List<GameObject> SceneObjects() => objects.Where(InScene).ToList();
        internal static List<GameObject> ActiveObjects() => objects.Where(g => g.activeInHierarchy && InScene(g)).ToList();

        static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Calls the named message on one behaviour, whatever its access, if it has it.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
        }

        /// <summary>Awake for the behaviours under go that are active and in the scene and not yet awake.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy || !InScene(go)) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in go.transform) Awaken(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, frame = frame };
            if (routine.MoveNext()) coroutines.Add(c);
            return c;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

        internal static void Destroy(UnityEngine.Object target, float t) => destroys.Add((target, Time.time + t));

        static void RunDestroys()
        {
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
        }

        /// <summary>
        /// Only flags and unlinks the target. Unity sends OnDisable and OnDestroy to the behaviours
        /// it destroys; no message is sent here.
        /// </summary>
        static void DestroyNow(UnityEngine.Object target)
        {
            if (target is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)target;
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            foreach (var component in go.components) component.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void Keep(UnityEngine.Object target)
        {
            Transform t = ((target as Component)?.gameObject ?? (GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        /// <summary>
        /// Copies the object with its children and components: public and [SerializeField] fields are
        /// copied, references into the copied tree point at the copies, other fields are as new.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
        {
            GameObject source = (original as Component)?.gameObject ?? (GameObject)(UnityEngine.Object)original;
            var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            GameObject copy = Copy(source, null, map);
            foreach (var (from, to) in map)
                if (to is Component) CopyFields(from, to, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Awaken(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, meshSize = source.meshSize, active = source.active };
            go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform) Copy(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(UnityEngine.Object from, UnityEngine.Object to, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            if (value is UnityEngine.Object o && map.TryGetValue(o, out var copy)) return copy;
            // Only arrays of engine objects are rebuilt. A List field is copied as the same list
            // object, shared by original and copy, with its entries not remapped, unlike Unity,
            // which copies serialized lists.
            if (value is Array a && typeof(UnityEngine.Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var result = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) result.SetValue(Remap(a.GetValue(i), map), i);
                return result;
            }
            return value;
        }
    }
}
