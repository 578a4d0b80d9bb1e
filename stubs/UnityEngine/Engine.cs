// A stand-in for the Unity engine's player loop. Engine is not Unity API: it is the host's handle
// (the example's and the tests'): run a frame, press a key, build a prefab, reset everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs Unity's player loop by hand. Frame advances the clocks, gives the keys pressed since
    /// the last frame to this frame, runs Start, FixedUpdate and Update by reflection, resumes
    /// coroutines by their wait kind and fires due Invoke timers. Last, it processes queued
    /// destroys and any pending scene switch. Register adds objects, and Awaken and Activate wake
    /// their components. The awake and started sets and the coroutine list are the state those
    /// paths share. Clone, the copy behind Instantiate, rebuilds a hierarchy while buildingPrefab
    /// is set, copies serialized fields with references remapped to the copies, and only then
    /// activates the clone.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> awake = new HashSet<Component>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool buildingPrefab;
        internal static SceneManagement.Scene? pendingScene;
        static float fixedAccumulator;

        /// <summary>Runs one frame of the given length in seconds (unscaled), as the player loop does.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.realtimeSinceStartup += seconds;
            // Unity caps Time.deltaTime at Time.maximumDeltaTime, but nothing caps it here. So
            // Frame(1f) at timeScale 1 gives a deltaTime of 1, and with a fixedDeltaTime of 0.02
            // the loop below runs 50 FixedUpdate steps in that one frame.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();

            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Resume(c => c.wait == Wait.FixedUpdate);
                Time.deltaTime = frameDelta;
            }
            RunStarts();
            Send("Update");
            Resume(c => (c.wait == Wait.NextFrame && c.frame < Time.frameCount)
                || (c.wait == Wait.Seconds && c.frame < Time.frameCount && Time.time >= c.until)
                || (c.wait == Wait.Realtime && c.frame < Time.frameCount && Time.realtimeSinceStartup >= c.until));
            foreach (var invoke in invokes.Where(i => Time.time >= i.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner != null)
                {
                    Call(invoke.owner, invoke.method);
                }
            }
            Resume(c => c.wait == Wait.EndOfFrame);
            // Queued destroys run after the WaitForEndOfFrame coroutines. Unity destroys objects
            // after the Update loop and before rendering, which is before end-of-frame coroutines
            // resume. So here a coroutine waiting for end of frame still sees objects destroyed in
            // that frame, unlike in Unity.
            ProcessDestroy();
            if (pendingScene != null)
            {
                SceneManagement.Scene scene = pendingScene.Value;
                pendingScene = null;
                foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
                {
                    QueueDestroy(go);
                }
                ProcessDestroy();
                SceneManagement.SceneManager.active = scene;
                SceneManagement.SceneManager.RaiseLoaded(scene);
            }
        }

        /// <summary>Runs frames of the given length until the given (unscaled) time has passed.</summary>
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += frame)
            {
                Frame(frame);
            }
        }

        /// <summary>Presses a key for the next frame: Input.GetKeyDown reads true during it.</summary>
        public static void PressKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        /// <summary>Makes a prefab: an object outside the scene that only Instantiate brings in.</summary>
        public static GameObject Prefab(string name, params Type[] types)
        {
            buildingPrefab = true;
            try
            {
                return new GameObject(name, types);
            }
            finally
            {
                buildingPrefab = false;
            }
        }

        /// <summary>Forgets every object, coroutine, timer, scene handler and time; the prefs are read again from their file.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            awake.Clear();
            started.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingKeys.Clear();
            keysDown.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            Time.Reset();
            Random.InitState(0);
            PlayerPrefs.Unload();
            SceneManagement.SceneManager.Reset();
            Application.targetFrameRate = -1;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Debug.unityLogger.logEnabled = true;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed && !o.isPrefab);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        static List<Behaviour> Behaviours()
        {
            return SceneObjects().SelectMany(o => o.components.OfType<Behaviour>()).ToList();
        }

        static void Send(string message)
        {
            foreach (Behaviour b in Behaviours().Where(started.Contains))
            {
                if (b.isActiveAndEnabled)
                {
                    Call(b, message);
                }
            }
        }

        static void RunStarts()
        {
            foreach (Behaviour b in Behaviours())
            {
                if (awake.Contains(b) && !started.Contains(b) && b.isActiveAndEnabled)
                {
                    started.Add(b);
                    Call(b, "Start");
                }
            }
        }

        internal static bool IsAwake(Component c)
        {
            return awake.Contains(c);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || awake.Contains(c))
            {
                return;
            }
            awake.Add(c);
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (!awake.Contains(c))
                {
                    Awaken(c);
                }
                else if (c is Behaviour b && b.enabled)
                {
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform)
            {
                Activate(child.gameObject);
            }
        }

        internal static List<Behaviour> EnabledBehaviours(GameObject go)
        {
            return go.GetComponentsInChildren<Behaviour>().Where(b => b.enabled && awake.Contains(b)).ToList();
        }

        /// <summary>Calls a message (a method found by name, private or not) as Unity does.</summary>
        internal static void Call(Component target, string name, object value = null)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            object result = method.Invoke(target, args);
            if (result is IEnumerator routine && target is MonoBehaviour mono)
            {
                StartCoroutine(mono, routine);
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null)
                {
                    break;
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void ProcessDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    go.transform.SetParent(null, true);
                    DestroyHierarchy(go);
                }
                else if (obj is Component c)
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    obj.destroyed = true;
                }
            }
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyHierarchy(child.gameObject);
            }
            foreach (Component c in go.components.ToList())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && awake.Contains(b))
            {
                if (b.isActiveAndEnabled)
                {
                    Call(b, "OnDisable");
                }
                Call(b, "OnDestroy");
            }
            StopCoroutines(c);
            c.destroyed = true;
        }

        // Coroutines

        internal enum Wait { Running, NextFrame, Seconds, Realtime, FixedUpdate, EndOfFrame, Coroutine }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner))
            {
                co.stopped = true;
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine co in coroutines.Where(c => !c.stopped && !c.done && due(c)).ToList())
            {
                Step(co);
            }
            coroutines.RemoveAll(c => c.stopped || c.done);
        }

        static void Step(Coroutine co)
        {
            while (!co.stopped)
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.stopped = true;
                    return;
                }
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    foreach (Coroutine waiting in coroutines.Where(c => c.wait == Wait.Coroutine && c.waitFor == co && !c.stopped).ToList())
                    {
                        Step(waiting);
                    }
                    return;
                }
                co.wait = Wait.Running;
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    continue;
                }
                co.frame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done || other.stopped)
                        {
                            continue;
                        }
                        co.wait = Wait.Coroutine;
                        co.waitFor = other;
                        return;
                    case WaitForSeconds seconds:
                        co.wait = Wait.Seconds;
                        co.until = Time.time + seconds.seconds;
                        return;
                    case WaitForSecondsRealtime real:
                        co.wait = Wait.Realtime;
                        co.until = Time.realtimeSinceStartup + real.waitTime;
                        return;
                    case WaitForFixedUpdate _:
                        co.wait = Wait.FixedUpdate;
                        return;
                    case WaitForEndOfFrame _:
                        co.wait = Wait.EndOfFrame;
                        return;
                    default:
                        co.wait = Wait.NextFrame;
                        return;
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        // Serialization: what Unity's serializer does to new and copied objects

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                && CanSerialize(f.FieldType);
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsArray)
            {
                return CanSerialize(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return CanSerialize(t.GetGenericArguments()[0]);
            }
            // Any non-generic value type counts as serializable here, even without [Serializable].
            // Unity serializes a custom struct field only when the struct is marked
            // [Serializable], so this stub copies such fields in Clone where Unity would leave
            // them at their default.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && !t.IsGenericType) || IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"))
                && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // The engine's own components (bodies, colliders, renderers) keep their fields too; the base classes hold none.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static void ApplySerializationDefaults(object target, int depth = 0)
        {
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string))
                    {
                        value = "";
                    }
                    else if (t.IsArray)
                    {
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    }
                    else if (t.IsGenericType || IsSerializableClass(t))
                    {
                        value = Activator.CreateInstance(t);
                        if (!t.IsGenericType)
                        {
                            ApplySerializationDefaults(value, depth + 1);
                        }
                    }
                    f.SetValue(target, value);
                }
            }
        }

        // Instantiate: copies the object, its children and their serialized fields

        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            if (original is ScriptableObject)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return (T)(Object)copy;
            }
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            buildingPrefab = true;
            GameObject root;
            try
            {
                root = CloneHierarchy(source, null, map);
            }
            finally
            {
                buildingPrefab = false;
            }
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go.isPrefab = false;
            }
            place?.Invoke(root.transform);
            Activate(root);
            return (T)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            copy.transform.CopyValues(source.transform);
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
                if (c is Behaviour b)
                {
                    ((Behaviour)clone).enabled = b.enabled;
                }
            }
            foreach (Transform child in source.transform)
            {
                CloneHierarchy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
                default:
                    if (value.GetType().IsValueType)
                    {
                        return value;
                    }
                    object copy = Activator.CreateInstance(value.GetType());
                    CopyFields(value, copy, map);
                    return copy;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Engine.Wait wait;
        internal Coroutine waitFor;
        internal float until;
        internal int frame;
        internal bool stopped;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
