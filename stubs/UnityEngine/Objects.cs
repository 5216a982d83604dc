// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour, with Unity's null for destroyed objects and the messages the engine sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool mDestroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.mDestroyed, bNull = b is null || b.mDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && this == null;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => EngineHost.Destroy(obj);
        /// <summary>
        /// Called on a child, this stub keeps the child's whole root hierarchy across scene loads;
        /// Unity's DontDestroyOnLoad only works on root GameObjects or components on them, and for
        /// a child it logs a warning and keeps nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            if (obj is Component c) obj = c.gameObject;
            ((GameObject)obj).transform.root.gameObject.mKeep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => EngineHost.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => EngineHost.Clone(original, null, null, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => EngineHost.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => EngineHost.Clone(original, position, rotation, parent);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mKeep, mPrefab;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddInternal(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineHost.Objects.Add(this);
            foreach (var t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public Transform transform => (Transform)mComponents[0];
        public GameObject gameObject => this;
        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InWorld => !mDestroyed && !transform.root.gameObject.mPrefab;

        internal T AddInternal<T>(T c) where T : Component { c.mGameObject = this; mComponents.Add(c); return c; }

        public Component AddComponent(Type type)
        {
            var c = AddInternal((Component)Activator.CreateInstance(type));
            EngineHost.Woken(new[] { c });
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            var before = ActiveBehaviours();
            mActive = value;
            if (!InWorld) return;
            if (value) EngineHost.Woken(ActiveBehaviours());
            else foreach (var b in before) if (b.enabled && b.mAwake) b.Disabled();
        }
        internal List<Behaviour> ActiveBehaviours() => transform.Hierarchy().Where(t => t.gameObject.activeInHierarchy)
            .SelectMany(t => t.gameObject.mComponents).OfType<Behaviour>().ToList();

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var b in mComponents.OfType<MonoBehaviour>().ToList()) received |= EngineHost.Call(b, method, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);

        /// <summary>Active objects of the world only, by name or by "root/child" path.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/', 2);
            foreach (var go in EngineHost.Objects.ToList())
            {
                if (!go.InWorld || go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null)) continue;
                var found = parts.Length > 1 ? go.transform.Find(parts[1])?.gameObject : go;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject.transform;
        public override string name { get => mGameObject.name; set => mGameObject.name = value; }
        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        /// <summary>
        /// This stub also returns components found on inactive GameObjects, where Unity's
        /// GetComponentInParent with no includeInactive argument returns only components on active
        /// ones.
        /// </summary>
        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.GetComponent<T>(); if (c != null) return c; }
            return null;
        }
        public bool CompareTag(string t) => mGameObject.CompareTag(t);
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => mGameObject.SendMessage(method, value, options);
    }

    public class Transform : Component, IEnumerable
    {
        Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => mParent; set => SetParent(value); }
        public Transform root => mParent == null ? this : mParent.root;
        public int childCount => mChildren.Count;
        public Transform GetChild(int index) => mChildren[index];
        public IEnumerator GetEnumerator() => mChildren.ToList().GetEnumerator();
        internal IEnumerable<Transform> Hierarchy() => new[] { this }.Concat(mChildren.ToList().SelectMany(c => c.Hierarchy()));

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            mParent?.mChildren.Remove(this);
            mParent = p;
            p?.mChildren.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return mParent == null ? local : mParent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(localRotation) * ((mParent == null ? p : mParent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.TransformPoint(localPosition);
            set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        /// <summary>Children by name or "a/b" path, inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.mChildren.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        [SerializeField] bool mEnabled = true;
        internal bool mAwake, mStarted;
        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (!gameObject.activeInHierarchy || !gameObject.InWorld) return;
                if (value) EngineHost.Woken(new[] { this }); else Disabled();
            }
        }
        internal void Disabled()
        {
            EngineHost.Call(this, "OnDisable");
            if (this is MonoBehaviour m) m.StopAllCoroutines();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine);
        public void StopAllCoroutines() => EngineHost.Routines.RemoveAll(r => r.Owner == this);
        public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            EngineHost.Invokes.Add(new EngineHost.Invocation { Owner = this, Method = method, At = Time.time + time, Rate = repeatRate });
        public void CancelInvoke(string method) => EngineHost.Invokes.RemoveAll(i => i.Owner == this && i.Method == method);
        public void CancelInvoke() => EngineHost.Invokes.RemoveAll(i => i.Owner == this);
    }

    public class Coroutine
    {
        internal IEnumerator mRoutine;
        internal MonoBehaviour Owner;
        internal object mWait;
        internal float mResumeAt;
        internal int mFrame;
        internal bool mDone;
    }

    public class WaitForSeconds
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// The header text passed to HeaderAttribute is dropped in this stub, where Unity's attribute
    /// keeps it in its header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
