// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with Unity's destroy, clone, message and activation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static void Destroy(Object o)
        {
            if (o)
            {
                Host.destroyQueue.Add(o);
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component).gameObject;
            go.keep = true;
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject is accepted: passing a component throws an InvalidCastException
            // here, while Unity clones that component's whole GameObject and returns the matching
            // component of the copy.
            return Host.Clone((GameObject)original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // T must be GameObject at run time here, while Unity also accepts a component and
            // returns the copy's matching component.
            return (T)(Object)Host.Clone((GameObject)(Object)original);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool prefab;
        private bool active = true;

        /// <summary>
        /// Any int is kept here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is kept here, while Unity throws when the tag set is not defined in the tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            Host.AddRaw<Transform>(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool live
        {
            get { return !destroyed && !prefab && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            bool wasLive = live;
            active = value;
            if (!wasLive && live)
            {
                Host.Wake(this);
            }
            else if (wasLive && !live)
            {
                Host.Sleep(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Host.AddRaw<T>(this);
            Host.Awaken(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Host.Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            Host.Send(this, methodName, false, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Host.Send(this, methodName, true, value);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.live && (name.Contains("/") ? Host.PathOf(go).TrimStart('/') == name.TrimStart('/') : go.name == name))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag just finds nothing and gives null here, while Unity throws when the
            // tag is not defined.
            return Host.objects.FirstOrDefault(go => go.live && go.tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour mb && owner.live && mb.awoken)
                {
                    Host.Call(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object current;
        internal int frame;
        internal float waitUntil;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Host.Invocation> invocations = new List<Host.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Runs to its first yield even when the GameObject is inactive, while Unity logs an
            // error and starts no coroutine on an inactive GameObject.
            Coroutine co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            Host.Advance(co);
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Host.Invocation { method = methodName, at = Time.time + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Host.Invocation { method = methodName, at = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(i => i.method == methodName);
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        internal Vector3 euler;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                bool wasLive = owner.live;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                    owner.keep = false;
                    owner.prefab = value.owner.prefab;
                }
                position = pos;
                Quaternion parentRot = value == null ? Quaternion.identity : value.rotation;
                if (!Host.SameRotation(parentRot, Quaternion.identity) || !Host.SameRotation(rot, localRotation))
                {
                    euler = (Quaternion.Inverse(parentRot) * rot).eulerAngles;
                }
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Host.Div(scale.x, parentScale.x), Host.Div(scale.y, parentScale.y), Host.Div(scale.z, parentScale.z));
                if (!wasLive && owner.live)
                {
                    Host.Wake(owner);
                }
                else if (wasLive && !owner.live)
                {
                    Host.Sleep(owner);
                }
            }
        }

        internal void Attach(Transform p)
        {
            parentTransform = p;
            p.children.Add(this);
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(Host.Wrap(euler.x), Host.Wrap(euler.y), Host.Wrap(euler.z)); }
            set { euler = value; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(euler); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localRotation * Vector3.Scale(point, localScale) + localPosition;
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = (parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition;
            p = Quaternion.Inverse(localRotation) * p;
            return new Vector3(Host.Div(p.x, localScale.x), Host.Div(p.y, localScale.y), Host.Div(p.z, localScale.z));
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.owner.destroyed);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
