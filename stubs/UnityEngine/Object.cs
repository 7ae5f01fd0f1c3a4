// Stand-in for Unity's object model: Object (a destroyed object equals null), GameObject, Component,
// Behaviour, MonoBehaviour (coroutines and Invoke by name), Transform with parent and children,
// RectTransform, and the serialization attributes. The Engine class runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        /// <summary>
        /// Does nothing in this stub; in Unity it keeps the object alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, (Transform t) => { t.position = position; t.rotation = rotation; });
        }

        static T Instantiate<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = Engine.Copy(source, place);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool wasActive;
        internal bool isAsset;
        string tagValue = "Untagged";

        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.owner = this;
            this.components.Add(transform);
            Engine.Register(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public string tag
        {
            get { return tagValue; }
            set
            {
                if (value != "Untagged" && !TagManager.tags.Contains(value))
                    throw new UnityException("Tag: " + value + " is not defined.");
                tagValue = value;
            }
        }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string tag) { return tagValue == tag; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            Engine.Track(component);
            Engine.FillEmptyLists(component);
            if (wasActive && component is MonoBehaviour behaviour)
                Engine.Wake(behaviour);
            return component;
        }

        /// <summary>
        /// A tag that is not defined gives null here, or an empty array from
        /// FindGameObjectsWithTag, where Unity throws a UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.wasActive && g.tagValue == tag);
        }

        /// <summary>
        /// Matches the whole name only; Unity also accepts a path with slashes to find an object
        /// under a parent.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.wasActive && g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(g => !g.destroyed && g.wasActive && g.tagValue == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                if (this is MonoBehaviour behaviour && gameObject.wasActive)
                {
                    if (value) Engine.Wake(behaviour);
                    else Engine.Sleep(behaviour);
                }
            }
        }
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartRoutine(this, methodName, Engine.Send(this, methodName) as IEnumerator);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, null, routine); }
        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        internal Vector3 localPositionValue;
        internal float localAngle;
        internal Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
        public Quaternion localRotation { get { return Quaternion.Euler(0, 0, localAngle); } set { localAngle = value.eulerAngles.z; } }

        float angle { get { return (parentValue == null ? 0 : parentValue.angle) + localAngle; } }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            set { localAngle = value.eulerAngles.z - (parentValue == null ? 0 : parentValue.angle); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (parentValue == null)
                    return localScaleValue;
                Vector3 p = parentValue.lossyScale;
                return new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
            }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Turns only about z and adds local.z without scaling it, where Unity applies the full
        /// rotation and the z scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            double a = angle * Math.PI / 180;
            float x = local.x * s.x, y = local.y * s.y;
            Vector3 p = position;
            return new Vector3(p.x + (float)(x * Math.Cos(a) - y * Math.Sin(a)), p.y + (float)(x * Math.Sin(a) + y * Math.Cos(a)), p.z + local.z);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale, p = position;
            double a = -angle * Math.PI / 180;
            float x = world.x - p.x, y = world.y - p.y;
            float rx = (float)(x * Math.Cos(a) - y * Math.Sin(a)), ry = (float)(x * Math.Sin(a) + y * Math.Cos(a));
            return new Vector3(s.x == 0 ? 0 : rx / s.x, s.y == 0 ? 0 : ry / s.y, world.z - p.z);
        }

        public Transform parent { get { return parentValue; } set { SetParent(value); } }

        /// <summary>Keeps the world position, rotation and scale, as Unity's default does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            float worldAngle = angle;
            SetParentKeepingLocal(newParent);
            position = worldPosition;
            localAngle = worldAngle - (newParent == null ? 0 : newParent.angle);
            Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
            localScaleValue = new Vector3(p.x == 0 ? 0 : worldScale.x / p.x, p.y == 0 ? 0 : worldScale.y / p.y, p.z == 0 ? 0 : worldScale.z / p.z);
        }

        internal void SetParentKeepingLocal(Transform newParent)
        {
            if (parentValue != null)
                parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            Engine.Refresh(gameObject);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Equals localPosition in this stub; in Unity it is the pivot's offset from the anchors,
        /// which need not match localPosition.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
