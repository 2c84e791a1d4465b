// Stand-in for the Unity engine: the frame loop, scenes, messages, Instantiate and Destroy, and the
// small handle (EngineHost) that the host and the tests use to register scenes, run frames and set input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's handle: the only members the scripts do not call
    public static class EngineHost
    {
        public static string prefsFile = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        public static bool quit => Engine.quit;

        public static void Register(string sceneName, Action build) => Engine.builders[sceneName] = build;

        public static void Start(string sceneName, int seed = 1)
        {
            Engine.now = 0;
            Engine.frame = 0;
            Engine.quit = false;
            Time.timeScale = 1f;
            Random.Seed(seed);
            Input.Set(new Dictionary<string, float>(), new string[0]);
            Input.NextFrame();
            Physics2D.ignored.Clear();
            Analytics.Analytics.sent.Clear();
            Engine.Load(sceneName);
        }

        public static void Frame() => Engine.Frame();

        public static void SetInput(IDictionary<string, float> axes, IEnumerable<string> held) => Input.Set(axes, held);
    }

    internal static class Engine
    {
        internal class Repeating
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double next;
            internal float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Repeating> invokes = new List<Repeating>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        internal static string sceneName, pendingScene;
        internal static bool loading, quit;
        internal static int frame;
        internal static double now;

        // kept until an object or component is made, destroyed, activated, enabled or moved to another parent
        // (the physics keeps its enabled colliders while this list stands)
        internal static List<GameObject> active;
        internal static List<GameObject> ActiveObjects() => active ??= objects.Where(g => g.activeInHierarchy).ToList();

        internal static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            Input.NextFrame();
            for (int i = 0; i < objects.Count; i++)
            {
                if (!objects[i].activeInHierarchy)
                    continue;
                for (int j = 0; j < objects[i].components.Count; j++)
                {
                    if (objects[i].components[j] is Behaviour b && b.awake && !b.started && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
            }
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c))
                    continue;
                if (!c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (frame >= c.resumeFrame && now >= c.resumeTime - 1e-6 && !Advance(c))
                    coroutines.Remove(c);
            }
            foreach (Repeating r in invokes.ToList())
            {
                if (r.owner.destroyed)
                    invokes.Remove(r);
                else if (now >= r.next - 1e-6)
                {
                    r.next += r.rate;
                    Call(Method(r.owner.GetType(), r.method), r.owner, null);
                }
            }
            foreach (var d in destroys.Where(d => d.due <= now + 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
                Load(pendingScene);
        }

        static void Each(string message)
        {
            foreach (GameObject g in ActiveObjects())
                for (int i = 0; i < g.components.Count; i++)
                    if (g.components[i] is Behaviour b && b.started && b.isActiveAndEnabled)
                        Send(b, message);
        }

        internal static void Load(string name)
        {
            pendingScene = null;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(g);
            objects.Clear();
            active = null;
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics2D.touching.Clear();
            sceneName = name;
            loading = true;
            builders[name]();
            loading = false;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && g.activeSelf).ToList())
                ActiveChanged(g, true);
        }

        // Messages are found by name on the type or a base type, public or private, with one parameter or none
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(Component); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        // As in Unity, a script's exception is logged and the frame goes on
        static object Call(MethodInfo m, object target, object arg)
        {
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static object Send(Component c, string message, object arg = null) => Call(Method(c.GetType(), message), c, arg);

        internal static void SendAll(GameObject g, string message, object arg)
        {
            if (g.activeInHierarchy)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    Send(b, message, arg);
        }

        internal static void Wake(Behaviour b)
        {
            if (loading || b.destroyed)
                return;
            if (!b.awake)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            if (b.isActiveAndEnabled)
                Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            if (loading)
                return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
            {
                if (active)
                    Wake(b);
                else if (b.awake && b.enabled)
                    Send(b, "OnDisable");
            }
            if (!active)
                coroutines.RemoveAll(c => c.owner.gameObject == g);
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, active);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c))
                coroutines.Add(c);
            return c;
        }

        // Runs a coroutine to its next yield; false when it has ended
        static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            c.resumeFrame = frame + 1;
            // Only WaitForSeconds delays here, and any other yielded value resumes on the next
            // frame. Unity instead waits for a yielded coroutine to finish.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
            return true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null) && !obj.destroyed)
                destroys.Add((obj, now + t));
        }

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject g)
            {
                List<GameObject> tree = Tree(g).ToList();
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                }
                active = null;
                // Destroying sends only OnDestroy here, for a GameObject and for a single
                // component alike. Unity first sends OnDisable to the enabled scripts of an active
                // object.
                foreach (Behaviour b in tree.SelectMany(x => x.components).OfType<Behaviour>())
                    if (b.awake)
                        Send(b, "OnDestroy");
                g.transform.parentTransform?.children.Remove(g.transform);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                active = null;
                if (c is Behaviour b && b.awake)
                    Send(b, "OnDestroy");
            }
            obj.destroyed = true;
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        // Clones the whole hierarchy; references into it are pointed at the clone's counterparts
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            // Any other reference-typed field, such as a Dictionary or a plain class instance,
            // ends up shared with the original here. Unity instead gives the clone its own
            // serialized copy, or leaves types it does not serialize to their initializers.
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Fields(from.GetType()))
                        f.SetValue(pair.Value, MapValue(f.GetValue(from), map));
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            if (root.activeSelf)
                ActiveChanged(root, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            clone.activeSelf = source.activeSelf;
            clone.transform.position = source.transform.position;
            clone.transform.rotation = source.transform.rotation;
            clone.transform.localScale = source.transform.localScale;
            clone.transform.parentTransform = parent;
            parent?.children.Add(clone.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.owner = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        // The fields Unity serializes: the scripts' public and [SerializeField] ones, the engine's own state
        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] found))
                return found;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                        && (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField)))));
            return fields[type] = list.ToArray();
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(MapValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        listCopy.Add(MapValue(item, map));
                    return listCopy;
                default:
                    return value;
            }
        }
    }
}
