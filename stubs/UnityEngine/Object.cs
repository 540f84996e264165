// Stand-in for Unity's core objects (UnityEngine.Object, GameObject, Component, MonoBehaviour, Transform,
// RectTransform): only the members that the game's scripts and the host call. Unity itself can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal virtual bool destroyed => false;

        // Unity's null: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject is destroyed here; a component passed in is left alone, unlike
            // Unity, which removes that component from its object.
            if (obj is GameObject gameObject && gameObject != null)
            {
                Engine.Destroy(gameObject, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // A component passed as original gives no GameObject here and the copy throws, unlike
            // Unity, which copies the component's whole object and returns the copy's component.
            return Engine.Instantiate(original as GameObject, position, rotation) as T;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool kept, gone;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        internal override bool destroyed => gone;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.go = this;
            components.Add(component);
            Engine.components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles passes silently here, unlike Unity, whose
            // default logs an error.
            foreach (var component in components.ToArray())
            {
                Engine.Call(component, methodName, value == null ? Array.Empty<object>() : new[] { value });
            }
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches; Unity also reads a name with slashes as a path through
            // the hierarchy.
            return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started;

        internal override bool destroyed => go.gone;
        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Engine.After(this, () => Engine.Call(this, methodName), time);
        }

        public void CancelInvoke()
        {
            Engine.Cancel(this);
        }
    }

    // A child turns and moves with its parent; scales stay each object's own.
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : _parent.rotation.inverse * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : Quaternion.Combine(_parent.rotation, _localRotation);
            set => _localRotation = _parent == null ? value : Quaternion.Combine(_parent.rotation.inverse, value);
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                // The local position and rotation are kept, so the world ones move with the new
                // parent, unlike Unity, whose parent setter keeps the world ones.
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                Engine.Refresh(gameObject);
            }
        }

        public int childCount => children.Count;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(target.position - position, worldUp);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
