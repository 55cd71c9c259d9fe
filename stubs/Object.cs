// Stand-in for the Unity engine, not the engine: objects, components and the transform hierarchy.
// Instantiate clones a hierarchy with its components, copying the serialized fields and pointing
// references inside the clone at the clones; a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class Object
    {
        static int _lastId;
        internal readonly int id = ++_lastId;
        internal bool destroyed;
        string _name;

        public virtual string name { get => _name; set => _name = value; }

        internal virtual bool Dead => destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.Dead;

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (Transform)null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, null, position, rotation);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, null, null);

        static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            Clone(GameObjectOf(original), parent, map);
            var root = ((GameObject)map[GameObjectOf(original)]).transform;
            root.name += "(Clone)";
            if (position != null)
            {
                root.position = position.Value;
                root.rotation = rotation.Value;
            }
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            Engine.Flush();
            return (T)map[original];
        }

        static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static void Clone(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name, from.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            to.tag = from.tag;
            to.layer = from.layer;
            to.activeSelf = from.activeSelf;
            to.transform.SetParent(parent, false);
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            if (from.transform is RectTransform rect) ((RectTransform)to.transform).anchoredPosition = rect.anchoredPosition;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (var component in from.components.Where(c => !(c is Transform)))
            {
                map[component] = to.AddComponent(component.GetType());
            }
            foreach (var child in from.transform.children) Clone(child.gameObject, to.transform, map);
        }

        /// <summary>Copies what Unity serializes: public fields and [SerializeField] ones.</summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var clone): return clone;
                case UnityEventBase e: return e.Clone(target => (Object)Remap(target, map));
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                default: return value;
            }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var transform = GameObjectOf(target).transform;
            while (transform.parent != null) transform = transform.parent;
            transform.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, keep, live;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
            Engine.pending.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InPrefab => prefab || (transform.parent != null && transform.parent.gameObject.InPrefab);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.version++;
            if (value) Engine.WakeTree(this);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.version++;
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Depth first, this object first, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            foreach (var component in components.OfType<T>()) return component;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal override bool Dead => destroyed || gameObject.Dead;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                Engine.version++;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the named method after the delay, in game time.</summary>
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition, _localScale = Vector3.one, _position, _lossyScale;
        Quaternion _localRotation = Quaternion.identity, _rotation;
        bool _dirty = true;

        public Vector3 localPosition { get => _localPosition; set { _localPosition = value; Dirty(); } }
        public Quaternion localRotation { get => _localRotation; set { _localRotation = value; Dirty(); } }
        public Vector3 localScale { get => _localScale; set { _localScale = value; Dirty(); } }

        /// <summary>A dirty transform's children are dirty too, so the world values are worked out again only after a change.</summary>
        void Dirty()
        {
            if (_dirty) return;
            _dirty = true;
            foreach (var child in children) child.Dirty();
        }

        void Clean()
        {
            if (!_dirty) return;
            _position = parent == null ? _localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, _localPosition);
            _rotation = parent == null ? _localRotation : parent.rotation * _localRotation;
            _lossyScale = parent == null ? _localScale : Vector3.Scale(parent.lossyScale, _localScale);
            _dirty = false;
        }

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            Dirty();
            if (!worldPositionStays) return;
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 lossyScale { get { Clean(); return _lossyScale; } }

        public Vector3 position
        {
            get { Clean(); return _position; }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position), scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get { Clean(); return _rotation; }
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
