// Stand-in for Unity: the engine's part that a host drives. The host registers the build's scenes as code,
// then runs frames, giving the keys held in each; Unity's order is kept within a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<(string name, Action build)> build = new List<(string, Action)>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly SceneData persistent = new SceneData { name = "DontDestroyOnLoad", live = true };
        internal static SceneData building;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Action> sceneQueue = new List<Action>();
        internal static int frameCount;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions that scripts threw; each is logged and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool quit { get; internal set; }

        /// <summary>Adds a scene to the build list; build creates its objects when the scene loads.</summary>
        public static void AddScene(string name, Action build) => Engine.build.Add((name, build));

        /// <summary>An object outside every loaded scene, as a prefab asset is: never updated, never found.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject prefab = new GameObject(name);
            prefab.rootScene?.roots.Remove(prefab);
            prefab.rootScene = null;
            foreach (Type type in components) prefab.AddComponent(type);
            return prefab;
        }

        /// <summary>Forgets every scene, object and input, and sets the clock back to 0.</summary>
        public static void Reset()
        {
            build.Clear();
            loaded.Clear();
            persistent.roots.Clear();
            destroyQueue.Clear();
            sceneQueue.Clear();
            errors.Clear();
            Physics2D.contacts.Clear();
            Input.NextFrame();
            Input.NextFrame();
            Input.mousePosition = Vector3.zero;
            Time.time = fixedTime = 0;
            frameCount = 0;
            quit = false;
            Application.platform = RuntimePlatform.WindowsPlayer;
            Cursor.visible = true;
        }

        /// <summary>Runs frames of 1/60 s with the given keys held.</summary>
        public static void Run(int frames, params KeyCode[] held)
        {
            for (int i = 0; i < frames && !quit; i++) Frame(1f / 60, held);
        }

        /// <summary>Runs one frame of the given length with the given keys held.</summary>
        public static void Frame(float length, params KeyCode[] held)
        {
            frameCount++;
            Input.NextFrame(held);
            Time.time += length;
            Time.deltaTime = length;
            StartPending();
            // Nothing here caps the number of fixed steps in one frame; Unity limits them through
            // Time.maximumDeltaTime.
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEach("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                StartPending();
            }
            Time.deltaTime = length;
            ForEach("Update");
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    try
                    {
                        if (mb.coroutines.Contains(c) && c.Ready && !c.Advance()) mb.coroutines.Remove(c);
                    }
                    catch (Exception e)
                    {
                        mb.coroutines.Remove(c);
                        Log(e);
                    }
                }
            }
            foreach (Animator animator in Live<Animator>().Where(a => a.isActiveAndEnabled)) animator.Tick();
            ForEach("LateUpdate");
            EndOfFrame();
            Input.mouseScrollDelta = Vector2.zero;
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started && b.enabled))
            {
                mb.started = true;
                Call(mb, "Start");
            }
        }

        static void ForEach(string method)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && b.isActiveAndEnabled && !b.Dead)) Call(mb, method);
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.awoke).ToList();

        internal static IEnumerable<T> Live<T>() =>
            LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static IEnumerable<GameObject> LiveObjects() =>
            loaded.Append(persistent).Where(s => s.live).SelectMany(s => s.roots.ToList()).SelectMany(Tree);

        static List<Component> ActiveComponents(GameObject root) =>
            Tree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        // Destroyed objects and scene changes take effect at the end of the frame.
        static void EndOfFrame()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i] is GameObject go) DestroyNow(go);
                else if (destroyQueue[i] is Component c && !c.Dead)
                {
                    c.Deactivate(true);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
            List<Action> queued = sceneQueue.ToList();
            sceneQueue.Clear();
            foreach (Action op in queued) op();
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            // Destroyed scripts get OnDisable here but never OnDestroy, which Unity also sends.
            if (go.Live) foreach (Component c in ActiveComponents(go)) c.Deactivate(true);
            foreach (GameObject g in Tree(go)) g.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            go.rootScene?.roots.Remove(go);
        }

        internal static void Unload(SceneData scene)
        {
            loaded.Remove(scene);
            foreach (GameObject root in scene.roots.ToList()) DestroyNow(root);
        }

        internal static void Load(int buildIndex, LoadSceneMode mode)
        {
            if (buildIndex < 0 || buildIndex >= build.Count)
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it is not in the build list");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in loaded.ToList()) Unload(s);
            }
            SceneData scene = new SceneData { name = build[buildIndex].name, buildIndex = buildIndex };
            loaded.Add(scene);
            building = scene;
            try { build[buildIndex].build(); }
            finally { building = null; }
            scene.live = true;
            foreach (Component c in scene.roots.ToList().SelectMany(ActiveComponents).ToList()) c.Activate();
        }

        /// <summary>Calls a script's method by name, private ones too, as Unity's messages do.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        static void Log(Exception e)
        {
            errors.Add(e);
            Debug.LogError(e);
        }

        // Fields that Unity's serializer would fill are never null on a new component; strings are empty.
        internal static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()).Where(f => f.GetValue(c) == null))
            {
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Engine).Assembly)) yield return f;
                }
            }
        }

        // Clones the whole hierarchy with its components' serialized fields; references into it point at the clone.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map, null);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                foreach (FieldInfo f in SerializedFields(pair.Key.GetType())) f.SetValue(pair.Value, CloneValue(f.GetValue(pair.Key), map));
            }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.parent = parent;
            if (position.HasValue) copy.transform.SetPositionAndRotation(position.Value, rotation.Value);
            if (copy.Live) foreach (Component c in ActiveComponents(copy)) c.Activate();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            // Clones land in the scene being built or in the first loaded scene, whereas Unity
            // puts them in the active scene.
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (parent != null) copy.transform.parent = parent;
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.local = source.transform.local;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, map, copy.transform);
            return copy;
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CloneValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CloneValue(item, map));
                    return newList;
            }
            Type t = value.GetType();
            if (!t.IsClass || t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(copy, CloneValue(f.GetValue(value), map));
            return copy;
        }
    }
}
