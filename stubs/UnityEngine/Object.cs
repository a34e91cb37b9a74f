// Stand-in for the Unity engine, not the engine: objects, components and their messages, as far as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string ownName;
        public virtual string name { get => ownName; set => ownName = value; }
        internal virtual bool Dead => destroyed;

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) => (object)o == null || o.Dead;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Copies the object with its children and components; references into the original point at the copy's parts.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = source.Copy(null, map);
            copy.name += "(Clone)";
            // The rotation argument is ignored here, unlike Unity, which gives it to the copy.
            copy.transform.position = position;
            foreach (var part in map.Values.OfType<MonoBehaviour>())
                for (var type = part.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(part) is Object inside && map.TryGetValue(inside, out var counterpart))
                            field.SetValue(part, counterpart);
            copy.Changed(false);
            return (T)map[original];
        }

        // Marks the object at once; Host.Step removes it at the end of the frame.
        public static void Destroy(Object obj) => ((GameObject)obj).Kill();

        public static void DontDestroyOnLoad(Object target) { } // the stand-in loads no other scene

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string can be set as a tag here; Unity throws for a tag the project does not define.
        /// </summary>
        public string tag = "Untagged";
        bool active = true;
        internal List<Component> components = new List<Component>();

        // parent: where the object is made, so that a scene can be put together under an inactive root.
        public GameObject(string name, Transform parent = null, params System.Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            var transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            transform.Attach(parent);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                Add((Component)System.Activator.CreateInstance(type));
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour) behaviour.Activate(true);
            return component;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Changed(was);
        }

        // Sends Awake / OnEnable or OnDisable down the hierarchy when being active in it has changed.
        internal void Changed(bool was)
        {
            bool now = activeInHierarchy;
            if (was == now) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Activate(now);
            foreach (var child in transform.children.ToList())
                if (child.gameObject.active) child.gameObject.Changed(was);
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            Host.objects.Add(copy);
            copy.components = components.Select(c => map[c] = c.CopyTo(copy)).Cast<Component>().ToList();
            copy.transform.Attach(parent);
            foreach (var child in transform.children) child.gameObject.Copy(copy.transform, map);
            return copy;
        }

        internal void Kill()
        {
            destroyed = true;
            foreach (var child in transform.children) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        Vector3 local;
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Position is just the parent's position plus an offset here, while Unity's Transform also
        /// applies the parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        internal void Attach(Transform parent)
        {
            this.parent = parent;
            parent?.children.Add(this);
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Transform)base.CopyTo(owner);
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Here it is the world position, while Unity measures it from the anchors.
        /// </summary>
        public Vector2 anchoredPosition { get => position; set => position = value; }
    }

    /// <summary>
    /// There is no enabled flag in this stub, unlike Unity, so a script runs whenever its object is
    /// active in the hierarchy.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<IEnumerator> routines = new List<IEnumerator>();
        internal List<Repeat> invokes = new List<Repeat>();

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = copy.started = false;
            copy.routines = new List<IEnumerator>();
            copy.invokes = new List<Repeat>();
            return copy;
        }

        // Runs to the first yield at once; Host.Step resumes it each frame after Update.
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields, it resumes on the next frame here, while Unity honours
            // waits such as WaitForSeconds.
            if (routine.MoveNext()) routines.Add(routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new Repeat { method = methodName, left = time, rate = repeatRate });

        public void CancelInvoke(string methodName) => invokes.RemoveAll(r => r.method == methodName);

        internal void Activate(bool now)
        {
            if (now && !awoken) { awoken = true; Send("Awake"); }
            if (!now) routines.Clear();
            Send(now ? "OnEnable" : "OnDisable");
        }

        // A message method is found by name, public or private, as Unity does.
        internal void Send(string message, object argument = null)
        {
            if (Dead) return;
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }

    internal class Repeat
    {
        public string method;
        public float left, rate;
    }
}
