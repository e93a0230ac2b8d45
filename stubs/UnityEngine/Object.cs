// Stand-in for Unity's UnityEngine.Object and ScriptableObject: names, Instantiate (a copy of a
// whole hierarchy), Destroy at the end of the frame, and destroyed objects comparing equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal bool destroyed;

        internal virtual bool Alive { get { return !destroyed; } }

        public static bool operator ==(Object x, Object y)
        {
            if (x is null && y is null) return true;
            if (y is null) return !x.Alive;
            if (x is null) return !y.Alive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Host.QueueDestroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Host.QueueDestroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.ActiveObjects())
                foreach (Component c in go.components)
                    if (c is T found) return found;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, position, rotation);
        }

        // Copies the hierarchy of a GameObject or of a component's GameObject, with every component
        // and its fields; references into the copied hierarchy point at the copies.
        static T Copy<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObject(source, map);
            copy.name = source.name + "(Clone)";
            var fields = new List<(Component from, Component to)>();
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) fields.Add((from, (Component)pair.Value));
            // This stub copies every instance field, private and unserialized ones included,
            // whereas Unity's Instantiate copies serialized fields only, so the others keep their
            // initial values in the copy.
            foreach (var (from, to) in fields)
                for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            foreach (var (from, to) in fields)
                if (from is Behaviour b) ((Behaviour)to).enabledSelf = b.enabledSelf;
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (Object made in map.Values)
                if (made is GameObject go) go.isPrefab = false;
            Host.Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { isPrefab = true, tag = source.tag, layer = source.layer };
            copy.activeValue = source.activeValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var added = (Component)Activator.CreateInstance(c.GetType(), true);
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObject(child.gameObject, map);
                childCopy.transform.SetParentLocal(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o is object && map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = entry.Value;
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T { name = typeof(T).Name };
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// This stub ignores the type, so AddComponent adds no required component, whereas Unity
        /// adds it along with the script.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
