// Stand-in for the Unity engine's player loop, which can't run here: it wakes the scene's objects,
// sends the scripts their messages frame by frame, runs their coroutines and destroys objects. The
// start (example/) builds the scene and drives it through this class, as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double until;
            public long frame;
            public bool stopped;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;
        static bool paused;
        static long frame;

        /// <summary>
        /// Time moves by exactly Time.deltaTime a frame, so WaitForSeconds counts frames, whereas
        /// Unity's time follows the real clock.
        /// </summary>
        internal static double time { get { return frame * (double)Time.deltaTime; } }

        /// <summary>Empties the scene, as a new start of the game would.</summary>
        public static void Reset()
        {
            scene.Clear();
            doomed.Clear();
            routines.Clear();
            loaded = paused = false;
            frame = 0;
            Input.Clear();
            AudioListener.volume = 1;
        }

        /// <summary>Takes an object out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            return go;
        }

        /// <summary>One frame: Awake and Start where due, FixedUpdate, a physics step, Update,
        /// coroutines, destruction, then the end-of-frame coroutines.</summary>
        public static void Frame()
        {
            if (paused)
                return;
            loaded = true;
            frame++;
            foreach (MonoBehaviour m in Behaviours(false))
            {
                // An earlier Awake may have woken it already, by activating it.
                if (!m.awoken)
                    Enable(m);
            }
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour m in Behaviours(true))
                {
                    if (!m.started && Live(m))
                    {
                        m.started = again = true;
                        Call(m, "Start");
                    }
                }
            }
            // FixedUpdate and a physics step run exactly once per frame here, where Unity runs
            // them as many times as the fixed timestep needs, possibly none.
            Tick("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Tick("Update");
            Resume(false);
            // Destroyed objects just leave the scene; this stub sends no OnDisable or OnDestroy,
            // which Unity does.
            foreach (GameObject go in doomed)
            {
                go.destroyed = true;
                scene.Remove(go);
            }
            doomed.Clear();
            StopCoroutines(r => !r.owner.gameObject.activeInHierarchy);
            Resume(true);
            Input.Clear();
        }

        /// <summary>The phone leaving (true) or coming back to (false) the game.</summary>
        public static void Pause(bool pause)
        {
            paused = pause;
            Send("OnApplicationPause", pause);
            if (pause)
                PlayerPrefs.Save();
        }

        internal static void Quit()
        {
            Send("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static List<T> Find<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in scene)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is T t)
                        found.Add(t);
                }
            }
            return found;
        }

        /// <summary>
        /// Copies only the object's own components, not its child objects, unlike Unity's
        /// Instantiate, which copies the whole hierarchy.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component k = (Component)c.Clone();
                copies[c] = k;
                copy.components.Add(k);
            }
            // References between the copied parts point at the copies.
            foreach (Component k in copy.components)
            {
                for (Type t = k.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(k);
                        if (value != null && copies.TryGetValue(value, out object replacement))
                            f.SetValue(k, replacement);
                    }
                }
                if (k is MonoBehaviour m)
                    m.awoken = m.started = false;
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.activeSelf = original.activeSelf;
            if (loaded && copy.activeInHierarchy)
                ActiveChanged(copy, false);
            return copy;
        }

        internal static void Destroy(GameObject go)
        {
            doomed.Add(go);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!loaded || wasActive == go.activeInHierarchy)
                return;
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour m in Find<MonoBehaviour>())
                {
                    if (m.gameObject == go || IsChild(m.transform, go.transform))
                        Enable(m);
                }
            }
            else
            {
                // Deactivating only stops coroutines here; Unity also sends OnDisable.
                StopCoroutines(r => !r.owner.gameObject.activeInHierarchy);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        internal static void StopCoroutines(Predicate<Routine> which)
        {
            foreach (Routine r in routines)
            {
                if (which(r))
                    r.stopped = true;
            }
            routines.RemoveAll(r => r.stopped);
        }

        static bool IsChild(Transform t, Transform ancestor)
        {
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                if (p == ancestor)
                    return true;
            }
            return false;
        }

        static bool Live(MonoBehaviour m)
        {
            return m.enabled && m.gameObject.activeInHierarchy;
        }

        /// <summary>The behaviours on active objects that have (or have not) been woken.</summary>
        static List<MonoBehaviour> Behaviours(bool awoken)
        {
            return Find<MonoBehaviour>().FindAll(m => m.awoken == awoken);
        }

        static void Enable(MonoBehaviour m)
        {
            if (!m.gameObject.activeInHierarchy)
                return;
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (m.enabled)
                Call(m, "OnEnable");
        }

        static void Tick(string message)
        {
            foreach (MonoBehaviour m in Behaviours(true))
            {
                if (m.started && Live(m))
                    Call(m, message);
            }
        }

        static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour m in Behaviours(true))
            {
                if (Live(m))
                    Call(m, message, args);
            }
        }

        internal static void SendTo(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && m.awoken && Live(m))
                    Call(m, message, args);
            }
        }

        static void Call(MonoBehaviour m, string message, params object[] args)
        {
            Type type = m.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(m, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception in " + type.Name + "." + message + ": " + e.InnerException);
            }
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.Log("Exception in a coroutine of " + r.owner.GetType().Name + ": " + e);
                return false;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w)
                r.until = time + w.seconds - 1e-6;
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.stopped || (r.wait is WaitForEndOfFrame) != endOfFrame)
                    continue;
                if (!endOfFrame && (r.frame == frame || r.wait is WaitForSeconds && time < r.until))
                    continue;
                routines.Remove(r);
                if (Step(r) && !r.stopped)
                    routines.Add(r);
            }
        }
    }
}
