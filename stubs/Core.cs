// Stand-in for Unity: objects, components, their lifecycle and coroutines, as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool Dead => destroyed;

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equals is plain reference equality here, so a destroyed object's Equals(null) is false.
        /// Unity's Equals treats a destroyed object as equal to null, as == does.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// This gives the name alone; Unity's ToString adds the type in parentheses after the name.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, position, rotation, parent);
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.rootScene?.roots.Remove(go);
            go.rootScene = Engine.persistent;
            Engine.persistent.roots.Add(go);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();
        internal SceneData rootScene;

        public Transform transform { get; }

        // A new object goes into the scene being built, else into the first loaded scene.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { go = this };
            this.components.Add(transform);
            rootScene = Engine.building ?? Engine.loaded.FirstOrDefault();
            rootScene?.roots.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal SceneData Scene => transform.parent == null ? rootScene : transform.parent.gameObject.Scene;
        internal bool Live => Scene != null && Scene.live && !destroyed;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!Live || wasActive == activeInHierarchy) return;
            foreach (GameObject go in Engine.Tree(this).Where(g => !value || g.activeInHierarchy))
            {
                foreach (Component c in go.components.ToList())
                {
                    if (value) c.Activate(); else c.Deactivate(true);
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Engine.FillSerialized(c);
            components.Add(c);
            if (Live && activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            return Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Only a plain name is matched here; Unity's Find also walks a path when the name contains
        /// a slash.
        /// </summary>
        public static GameObject Find(string name) => Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives an empty array here, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// A message that no script receives is ignored here, whereas Unity's default options log
        /// an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(mb, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        internal override bool Dead => destroyed || go.destroyed;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public bool CompareTag(string tag) => go.CompareTag(tag);

        internal virtual void Activate() { }
        internal virtual void Deactivate(bool objectInactive) { }
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local;
        public Quaternion rotation;

        // Children follow their parent's position; rotation and scale are not passed down.
        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (value == parentTransform) return;
                Vector3 world = position;
                SceneData scene = go.Scene;
                if (parentTransform == null) go.rootScene?.roots.Remove(go);
                else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value == null)
                {
                    go.rootScene = scene;
                    scene?.roots.Add(go);
                }
                else
                {
                    go.rootScene = null;
                    value.children.Add(this);
                }
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children match by name here; Unity's Transform.Find also accepts a path
        /// through the hierarchy.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (!go.Live || !go.activeInHierarchy) return;
                if (value) Activate(); else Deactivate(false);
            }
        }

        public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoke, onEnabled, started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void Activate()
        {
            if (!awoke)
            {
                awoke = true;
                Engine.Call(this, "Awake");
            }
            if (enabled && !onEnabled && !Dead)
            {
                onEnabled = true;
                Engine.Call(this, "OnEnable");
            }
        }

        // Coroutines stop when the object goes inactive, not when the script is disabled.
        internal override void Deactivate(bool objectInactive)
        {
            if (objectInactive) coroutines.Clear();
            if (!onEnabled) return;
            onEnabled = false;
            Engine.Call(this, "OnDisable");
        }

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            // This runs even on an inactive object; Unity refuses to start a coroutine there and
            // logs an error.
            if (coroutine.Advance()) coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines() => coroutines.Clear();
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        float resumeAt;
        Func<bool> until;
        int frame;

        // Runs the routine to its next yield; false once it has ended.
        internal bool Advance()
        {
            frame = Engine.frameCount;
            until = null;
            resumeAt = 0;
            if (!routine.MoveNext()) return false;
            if (routine.Current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
            // Any other yielded value, including another Coroutine, resumes on the next frame
            // here, while Unity waits for a yielded Coroutine to finish.
            if (routine.Current is WaitUntil waitUntil) until = waitUntil.predicate;
            return true;
        }

        internal bool Ready => frame != Engine.frameCount && Time.time >= resumeAt && (until == null || until());
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class ExecuteInEditMode : Attribute { }
    public class ExecuteAlways : Attribute { }
}
