// Stand-in for Unity's UnityEngine.Object: identity, Unity's null check for destroyed objects,
// Destroy/Instantiate and the object lookups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public partial class Object
    {
        private static int _nextId;
        private readonly int _instanceId = ++_nextId;
        private string _name;

        internal bool IsDestroyed;

        public virtual string name
        {
            // The name of a destroyed object is still returned here, whereas Unity throws a
            // MissingReferenceException when a destroyed object's name is read.
            get { return _name; }
            set { _name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDestroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here, so any object is marked destroyed. Unity logs
            // an error and refuses to destroy an asset unless that argument is true.
            if (!IsNull(obj))
                obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            IsDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.SceneHandle = SceneManagement.Scene.DontDestroyOnLoadHandle;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var clone = Instantiate(original);
            CloneTransform(clone).SetParent(parent, worldPositionStays);
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = Instantiate(original);
            var t = CloneTransform(clone);
            t.SetParent(parent, false);
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
                return go.CloneHierarchy();
            if (original is Component c)
            {
                var goClone = c.gameObject.CloneHierarchy();
                int index = c.gameObject.Components.IndexOf(c);
                return goClone.Components[index];
            }
            // MemberwiseClone shares every reference-type field between the copy and the original.
            // Unity's copy of such an object gets its own duplicates of serialized fields such as
            // lists and arrays.
            var copy = (Object)original.MemberwiseClone();
            copy.ResetIdentity();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        internal void ResetIdentity()
        {
            typeof(Object).GetField("_instanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, ++_nextId);
        }

        private static Transform CloneTransform(Object clone)
        {
            return clone is GameObject g ? g.transform : ((Component)clone).transform;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in GameObject.All.ToArray())
            {
                if (!go || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (var c in go.Components)
                    if (type.IsInstanceOfType(c) && c)
                        result.Add(c);
            }
            return result.ToArray();
        }
    }
}
