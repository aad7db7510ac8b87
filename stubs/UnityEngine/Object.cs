// Stand-in for Unity's Object, ScriptableObject, GameObject, Component, Behaviour and MonoBehaviour:
// object trees, component look-up, Instantiate (copying a whole tree and pointing the copy's
// references at the copy) and Destroy, which the engine loop carries out at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null and is false as a bool.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, position, rotation, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Copy(original, null, null, parent);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        static Object Copy(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            if (original is ScriptableObject)
            {
                map[original] = (Object)Activator.CreateInstance(original.GetType());
            }
            else
            {
                GameObject root = Clone(original is Component c ? c.gameObject : (GameObject)original, map);
                root.transform.SetParent(parent, false);
                root.transform.position = position ?? root.transform.position;
                root.transform.rotation = rotation ?? root.transform.rotation;
            }
            foreach (var pair in map.Where(p => !(p.Key is GameObject || p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (!(original is ScriptableObject))
            {
                Engine.Created((map[original] as GameObject) ?? ((Component)map[original]).gameObject);
            }
            return map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, whereas Unity's Instantiate adds (Clone) to the
            // name of the copied root.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                var added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Copies what Unity serializes (public and [SerializeField] fields); references into the
        // copied tree are pointed at the copy, other objects keep what their constructor made.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.Name == nameof(Component.gameObject) || !field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                        continue;
                    object value = field.GetValue(from);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                        field.SetValue(to, mapped);
                    else if (value is null || value is Object || value is string || value is ValueType)
                        field.SetValue(to, value);
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// With no name given, the object is called GameObject here; Unity's parameterless
        /// constructor names it New Game Object.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// An undefined tag just gives false here, and null in FindWithTag; Unity throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Created(this);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are included here, and so is GetComponentInChildren; Unity's overloads
        /// without includeInactive leave inactive objects out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        // This object and all below it, parents first.
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing, whereas Unity returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }
}
