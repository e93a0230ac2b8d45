// Stand-in for Unity's GameObject: components, activation, tags, layers, lookups by name and tag,
// and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool activeValue = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf { get { return activeValue; } }

        public bool activeInHierarchy
        {
            get { return activeValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene { get { return Alive && !transform.root.gameObject.isPrefab; } }

        public void SetActive(bool value)
        {
            if (activeValue == value) return;
            activeValue = value;
            Host.Refresh(this);
        }

        public bool CompareTag(string other) { return tag == other; }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) found.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            if (!Host.Send(this, methodName, null) && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// This stub compares whole names only, whereas Unity also reads a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.ActiveObjects())
                if (go.name == name) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Host.ActiveObjects())
                if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }
}
