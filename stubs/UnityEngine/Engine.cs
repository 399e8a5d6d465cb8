// Stand-in for the Unity engine: the host's part. Engine runs the frames (Start, Update, agents,
// invokes, coroutines, destroys) and offers the host's entry points Run, Reset, Prefab and Set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed step of 0.02 s times timeScale, whereas Unity's deltaTime is the measured length
        /// of the last frame; with timeScale 0 both are 0.
        /// </summary>
        public static float deltaTime { get { return 0.02f * timeScale; } }
    }

    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float due, repeat;
        }

        class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal float wake;
            internal int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        // Runs frames of 0.02 s for that long.
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / 0.02f); n > 0; n--)
                Frame();
        }

        // An empty scene, time 0, timeScale 1, no invokes, PlayerPrefs empty.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                Remove(g);
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            PlayerPrefs.Clear();
        }

        // Takes the object out of the scene as a prefab asset: active, but getting no messages and
        // never found.
        public static void Prefab(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree(false))
            {
                g.isPrefab = true;
                objects.Remove(g);
            }
            prefab.activeSelf = true;
        }

        // Sets a field as the inspector does, private [SerializeField] ones included.
        public static void Set(Object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        static void Frame()
        {
            frame++;
            // Invokes due together run in the order they were asked for (OrderBy is stable).
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i))
                    continue;
                if (i.repeat > 0)
                    i.due += i.repeat;
                else
                    invokes.Remove(i);
                if (i.target)
                    Call(i.target, i.method);
            }
            // Routines resume here, ahead of Start and Update. In Unity, a routine that yielded
            // null resumes after the frame's Update calls.
            foreach (Routine r in routines.Where(r => r.frame < frame && r.wake <= Time.time).ToList())
                Step(r);
            List<MonoBehaviour> behaviours = Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Running(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Running(b)))
                Call(b, "Update");
            foreach (NavMeshAgent agent in Live().SelectMany(g => g.components).OfType<NavMeshAgent>().ToList())
                agent.Step();
            Time.time += Time.deltaTime;
            foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.Key);
            }
        }

        static bool Running(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => g.activeInHierarchy);
        }

        /// <summary>
        /// No OnDestroy is called on the removed components, unlike Unity, which calls it on the
        /// components of an object that was active.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                    Remove(child.gameObject);
                foreach (Component c in g.components)
                    c.destroyed = true;
                if (g.transform.parent is not null)
                    g.transform.parent.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // Calls the method by name, at any access level, with the argument where it takes one.
        internal static void Call(MonoBehaviour target, string name, object arg = null)
        {
            (Type, string) key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Awake for every MonoBehaviour that has just become active in the hierarchy.
        internal static void Wake(GameObject go)
        {
            if (go.isPrefab || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        // A routine resumes the next frame after a null, after t seconds of scaled time after a
        // WaitForSeconds(t), and ends with its object.
        static void Step(Routine r)
        {
            // A routine ends here only once its owner is gone; Unity also stops it when the
            // owner's GameObject is deactivated.
            if (!r.owner || !r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }

        // Instantiate: copies the object with its children and components; a field that points
        // into the copied hierarchy points at the copy.
        internal static Object Copy(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original as GameObject ?? ((Component)original).gameObject, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
                }
            }
            copy.transform.position = position ?? copy.transform.position;
            copy.transform.rotation = rotation ?? copy.transform.rotation;
            if (parent != null)
                copy.transform.SetParent(parent);
            Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component component = c.Clone();
                component.gameObject = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }
    }
}
