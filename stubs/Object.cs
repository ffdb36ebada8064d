// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members the game's scripts call. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // Equals stays by reference, so collections keep working after Destroy.
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        /// <summary>
        /// Only a GameObject can be passed here, since any other original fails the cast. Unity
        /// also accepts a component, cloning its whole object and returning the copy's component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)Engine.Clone((GameObject)(Object)original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Only components are searched, so asking for GameObject yields an empty array, though
        /// Unity returns the live game objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(Engine.Live).SelectMany(o => o.components).OfType<T>().ToArray();

        /// <summary>
        /// Only a GameObject is accepted here; Unity also takes a component and keeps its root
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }
#pragma warning restore CS0660, CS0661

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab, kept;

        // Only RectTransform is taken from the list: it stands in place of the Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            return own != null ? own : transform.children.Where(c => c.gameObject.activeInHierarchy)
                .Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        // The copy Instantiate makes; components with inner state of their own copy it here.
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, null, routine);

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    // Positions are kept relative to the parent; rotation and scale do not pass to children.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        // The world position stays when the parent changes.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The rotation is ignored here, while Unity's Translate moves along the object's own axes
        /// by default.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
