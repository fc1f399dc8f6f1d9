// Stand-in for the engine's objects, components and transforms (UnityEngine), which cannot run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;

        public string name;

        // A destroyed object tests false and equal to null.
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject clone = Engine.CloneTree(original, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            f.SetValue(pair.Value, Engine.CloneValue(f.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Refresh(clone);
            return clone;
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj) { Engine.pendingDestroy.Add((GameObject)obj); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow((GameObject)obj); }

        /// <summary>
        /// A component passed here throws InvalidCastException, while Unity accepts one and keeps
        /// its object; a child marks its whole root as kept.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).transform.root.gameObject.kept = true; }

        public static T FindObjectOfType<T>() where T : Component { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";
        public bool activeSelf = true;
        // Prefabs are kept out of the scene until Instantiate puts a clone in.
        public bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Engine.Refresh(this);
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name)
        {
            // Only the name is compared; Unity also treats a name containing / as a path through
            // the hierarchy.
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag no object has gives an empty array here; Unity throws for a tag that is not
            // defined.
            return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // The options are ignored, so no error is logged when nothing receives the message,
            // which Unity does under RequireReceiver.
            foreach (Component c in Engine.Tree(gameObject).SelectMany(g => g.components).ToList())
            {
                Engine.Call(c, methodName, parameter);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // The world pose is kept.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root { get { return parent == null ? this : parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set
            {
                localPosition = parent == null ? value
                    : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), Inverse(parent.lossyScale));
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position);
        }

        /// <summary>
        /// worldUp is ignored and the world's up used; Unity turns the transform's up toward
        /// worldUp.
        /// </summary>
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        static Vector3 Inverse(Vector3 s) { return new Vector3(1 / s.x, 1 / s.y, 1 / s.z); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal int frame;
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        // Private methods are found by name.
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((System.Collections.IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(System.Collections.IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.routine == routine); }

        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

        public void Invoke(string methodName, float time) { StartCoroutine(Invoked(methodName, time)); }

        System.Collections.IEnumerator Invoked(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }
    }
}
