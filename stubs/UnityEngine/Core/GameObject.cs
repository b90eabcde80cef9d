// Stand-in for Unity's GameObject: components, activation, hierarchy search, cloning and tags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;
        internal int SceneHandle = SceneManagement.Scene.ActiveHandle;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            SceneHandle = SceneManagement.SceneManager.GetActiveScene().handle;
            var transformType = components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.AttachTo(this);
            Components.Add(t);
            All.Add(this);
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted here; in Unity, assigning a tag that is not defined in the Tag
        /// Manager throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool isStatic { get; set; }

        public SceneManagement.Scene scene
        {
            get { return SceneManagement.Scene.FromHandle(transform.root.gameObject.SceneHandle); }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || !_activeSelf)
                    return false;
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        [Obsolete]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || IsDestroyed)
                return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
                PlayerLoop.OnHierarchyActivation(this, !was);
        }

        public bool CompareTag(string tag)
        {
            // A plain string comparison here; Unity also logs an error when the tag is not defined
            // in the Tag Manager.
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
                return transform;
            if (componentType == typeof(RectTransform))
                return ReplaceTransformWithRect();
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            var component = (Component)Activator.CreateInstance(componentType, true);
            SerializedFields.InitFields(component);
            component.AttachTo(this);
            Components.Add(component);
            if (activeInHierarchy)
                PlayerLoop.OnComponentAdded(component);
            return component;
        }

        private RectTransform ReplaceTransformWithRect()
        {
            if (transform is RectTransform rect)
                return rect;
            var old = transform;
            rect = new RectTransform();
            rect.AttachTo(this);
            rect.CopyFrom(old);
            rect.TakeOverLinks(old);
            Components[0] = rect;
            old.IsDestroyed = true;
            return rect;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in Components)
                if (type.IsInstanceOfType(c) && !c.IsDestroyed)
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            return Components.FirstOrDefault(c => c.GetType().Name == type && !c.IsDestroyed);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return Components.Where(c => c is T && !c.IsDestroyed).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return Components.Where(c => type.IsInstanceOfType(c) && !c.IsDestroyed).ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentsInChildren(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            result.AddRange(GetComponents(type));
            foreach (var child in transform.Children.ToArray())
                child.gameObject.CollectInChildren(type, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>().FirstOrDefault();
        }

        public Component GetComponentInParent(Type type)
        {
            return GetComponentsInParent(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    result.AddRange(t.gameObject.GetComponents(type));
            return result.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in Components.OfType<MonoBehaviour>().ToArray())
                received |= PlayerLoop.SendMessage(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so no error is logged when nothing receives the
            // message, unlike Unity with RequireReceiver.
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>())
                PlayerLoop.SendMessage(mb, methodName, parameter);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in All.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go.name == name)
                    return go;
                if (name.Contains("/") && go.transform.parent == null)
                {
                    var parts = name.TrimStart('/');
                    int slash = parts.IndexOf('/');
                    if (slash > 0 && go.name == parts.Substring(0, slash))
                    {
                        var found = go.transform.Find(parts.Substring(slash + 1));
                        if (found != null)
                            return found.gameObject;
                    }
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, and null from FindWithTag,
            // whereas Unity throws a UnityException.
            return All.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        /// <summary>
        /// As Unity does: every script of the object and its children gets OnDisable/OnDestroy while
        /// the whole hierarchy still stands; then all of it is marked destroyed.
        /// </summary>
        internal override void DestroyNow()
        {
            if (IsDestroyed || _destroying)
                return;
            SendDestroy();
            MarkDestroyed();
            var parent = transform.parent;
            if (parent != null)
                parent.Children.Remove(transform);
        }

        private bool _destroying;

        private void SendDestroy()
        {
            _destroying = true;
            foreach (var child in transform.Children.ToArray())
                child.gameObject.SendDestroy();
            foreach (var c in Components.ToArray())
                PlayerLoop.SendDestroy(c);
        }

        private void MarkDestroyed()
        {
            foreach (var child in transform.Children.ToArray())
                child.gameObject.MarkDestroyed();
            foreach (var c in Components)
                c.IsDestroyed = true;
            IsDestroyed = true;
            All.Remove(this);
        }

        internal GameObject CloneHierarchy()
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneNode(map, null);
            clone.name = name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component comp && !(comp is Transform))
                    RemapReferences(comp, map);
            clone.SceneHandle = SceneManagement.SceneManager.GetActiveScene().handle;
            if (clone.activeInHierarchy)
                PlayerLoop.OnHierarchyActivation(clone, true);
            return clone;
        }

        private GameObject CloneNode(Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go._activeSelf = false;
            go.layer = layer;
            go.tag = tag;
            go.transform.CopyFrom(transform);
            map[this] = go;
            map[transform] = go.transform;
            foreach (var c in Components.Skip(1))
            {
                var copy = (Component)c.ShallowCopy();
                copy.AttachTo(go);
                go.Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in transform.Children.ToArray())
            {
                var childClone = child.gameObject.CloneNode(map, go.transform);
                childClone.transform.AttachParent(go.transform);
            }
            go._activeSelf = _activeSelf;
            return go;
        }

        private static void RemapReferences(Component comp, Dictionary<Object, Object> map)
        {
            for (var type = comp.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                // Every instance field that holds an Object or an array of them is remapped,
                // serialized or not, while references inside lists or nested serializable classes
                // keep pointing at the source; Unity remaps only serialized data, lists and nested
                // classes included.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        var value = field.GetValue(comp) as Object;
                        if (!ReferenceEquals(value, null) && map.TryGetValue(value, out var mapped))
                            field.SetValue(comp, mapped);
                    }
                    else if (field.FieldType.IsArray && typeof(Object).IsAssignableFrom(field.FieldType.GetElementType()))
                    {
                        var array = field.GetValue(comp) as Array;
                        if (array == null)
                            continue;
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object o && map.TryGetValue(o, out var m))
                                copy.SetValue(m, i);
                        field.SetValue(comp, copy);
                    }
                }
            }
        }
    }
}
