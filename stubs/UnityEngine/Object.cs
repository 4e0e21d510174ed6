// Stand-in for the Unity engine: Object and GameObject, with the scene hierarchy that Engine runs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Copies the object, its children and its components with their field values, under
        /// parent, and wakes the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Engine.SuspendWake();
            var copy = original.Copy(parent);
            Engine.ResumeWake();
            return copy;
        }

        /// <summary>
        /// Destroy takes effect during the call in this stub, marking the object and its children
        /// destroyed and unparenting it, or removing the component, whereas Unity defers
        /// destruction to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.Remove();
            }
            else if (obj is Component component)
            {
                component.gameObject.RemoveComponent(component);
            }
        }

        /// <summary>
        /// Keeps the root object that holds obj through a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? ((Component) obj).gameObject;
            go.Persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;

        internal bool Persistent;
        internal bool Destroyed;

        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            _components.Add(transform);
            Engine.AddRoot(this);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            _activeSelf && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            if (value)
            {
                Engine.Wake();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Register(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        internal IEnumerable<Component> Components => _components;

        /// <summary>
        /// The first active object of that name, searched from the scene roots down.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots)
            {
                var found = _find(root.transform, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject _find(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            if (t.name == name)
            {
                return t.gameObject;
            }
            foreach (Transform child in t)
            {
                var found = _find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void RemoveComponent(Component component)
        {
            _components.Remove(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.Destroyed = true;
            }
        }

        internal void Remove()
        {
            _markDestroyed();
            // Unparenting takes a root out of the scene, and a destroyed object is not put back.
            transform.SetParent(null);
        }

        private void _markDestroyed()
        {
            Destroyed = true;
            foreach (var component in _components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.Destroyed = true;
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject._markDestroyed();
            }
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name + "(Clone)", transform.GetType());
            copy._activeSelf = _activeSelf;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var component in _components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var componentCopy = copy.AddComponent(component.GetType());
                for (var type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field is copied here, private and unserialized ones
                        // included, so fields that point into the original hierarchy still point
                        // at the originals; Unity's Instantiate copies only serialized fields and
                        // redirects such references to the clones.
                        field.SetValue(componentCopy, field.GetValue(component));
                    }
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform).name = child.name;
            }
            return copy;
        }
    }
}
