// Stand-in for the engine's object model (not the engine): objects, components, behaviours and
// the transform hierarchy, with the lifecycle the game scripts rely on. EngineHost drives it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool destroyed_;
        [NonSerialized] string name_ = string.Empty;

        public virtual string name { get { return name_; } set { name_ = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed_;
            bool bNull = b is null || b.destroyed_;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed_); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static Object Instantiate(Object original) { return EngineHost.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Instantiate(original); }
        public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            // For a child, this stub marks the root of its hierarchy as kept. Unity applies
            // DontDestroyOnLoad only to root objects and logs a warning for a child.
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            go.transform.Root.gameObject.persistent_ = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components_ = new List<Component>();
        internal bool activeSelf_ = true;
        [NonSerialized] internal bool asset_;
        [NonSerialized] internal bool persistent_;
        [NonSerialized] internal bool destroyQueued_;
        [NonSerialized] readonly Transform transform_;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        // A RectTransform in the types makes this a UI object; other types are added as components.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform_ = rect ? new RectTransform() : new Transform();
            transform_.gameObject_ = this;
            components_.Add(transform_);
            asset_ = EngineHost.CreatingAssets;
            EngineHost.AddRoot(this);
            if (components != null)
                foreach (Type t in components)
                    if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return transform_; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelf_ || destroyed_) return false;
                Transform p = transform_.parent_;
                return p == null ? !asset_ : p.gameObject_.activeInHierarchy;
            }
        }

        internal bool InScene { get { return !transform_.Root.gameObject_.asset_; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject_ = this;
            components_.Add(c);
            EngineHost.Register(c);
            if (!EngineHost.Building && activeInHierarchy) EngineHost.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components_)
                if (c is T t && !c.destroyed_) return t;
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool before = activeInHierarchy;
            activeSelf_ = value;
            if (before != activeInHierarchy) EngineHost.HierarchyChanged(this, !before);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }
        public override string name { get { return gameObject_.name; } set { gameObject_.name = value; } }
        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }

        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (gameObject_ != null && gameObject_.activeInHierarchy && !EngineHost.Building)
                    EngineHost.EnableChanged(this, value);
            }
        }

        public bool isActiveAndEnabled { get { return enabled_ && gameObject_.activeInHierarchy; } }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
        internal MonoBehaviour owner_;
        internal float resumeTime_;
        internal Coroutine waitFor_;
        internal int lastFrame_;
        internal bool done_;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds_;
        public WaitForSeconds(float seconds) { seconds_ = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken_;
        [NonSerialized] internal bool started_;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parent_;
        [NonSerialized] internal readonly List<Transform> children_ = new List<Transform>();
        internal Vector3 localPosition_;
        internal Quaternion localRotation_ = Quaternion.identity;
        internal Vector3 localScale_ = Vector3.one;

        public Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }
        public Quaternion localRotation { get { return localRotation_; } set { localRotation_ = value; } }
        public Vector3 localScale { get { return localScale_; } set { localScale_ = value; } }

        public Quaternion rotation { get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; } }
        public Vector3 lossyScale { get { return parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_); } }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_); }
            set { localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 local) { return position + rotation * Vector3.Scale(lossyScale, local); }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (world - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0f ? 0f : p.x / s.x, s.y == 0f ? 0f : p.y / s.y, s.z == 0f ? 0f : p.z / s.z);
        }

        internal Transform Root { get { Transform t = this; while (t.parent_ != null) t = t.parent_; return t; } }

        public Transform parent { get { return parent_; } set { SetParent(value); } }
        public int childCount { get { return children_.Count; } }
        public Transform GetChild(int index) { return children_[index]; }

        // The world position, rotation and scale stay as they were; the local values change.
        public void SetParent(Transform newParent)
        {
            if (newParent == parent_) return;
            bool before = gameObject_.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            EngineHost.Detach(this);
            parent_ = newParent;
            if (newParent == null) EngineHost.AddRoot(gameObject_);
            else newParent.children_.Add(this);
            localRotation_ = newParent == null ? rot : Quaternion.Inverse(newParent.rotation) * rot;
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale_ = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
            position = pos;
            if (before != gameObject_.activeInHierarchy) EngineHost.HierarchyChanged(gameObject_, !before);
        }

        List<Transform> Siblings { get { return parent_ != null ? parent_.children_ : null; } }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings;
            // A root object has no sibling list here, so the call does nothing. In Unity it
            // reorders the object among the scene's root objects.
            if (list == null) return;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
    }

    // A UI transform: anchoredPosition is the local x and y.
    public class RectTransform : Transform
    {
        internal Vector2 sizeDelta_;
        internal Vector2 offsetMin_;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition_.x, localPosition_.y); }
            set { localPosition_ = new Vector3(value.x, value.y, localPosition_.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition_; } set { localPosition_ = value; } }
        public Vector2 sizeDelta { get { return sizeDelta_; } set { sizeDelta_ = value; } }
        /// <summary>
        /// Stored on its own here, so setting it moves nothing and leaves sizeDelta unchanged. In
        /// Unity, offsetMin is derived from the anchors, pivot, size and position, and setting it
        /// changes sizeDelta and anchoredPosition.
        /// </summary>
        public Vector2 offsetMin { get { return offsetMin_; } set { offsetMin_ = value; } }
    }
}
