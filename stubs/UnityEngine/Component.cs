// Stand-in for the Unity engine: components, MonoBehaviour and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool Awoken;
        internal bool Started;
        internal bool Destroyed;

        /// <summary>
        /// Runs the routine up to its first yield now, then one step a frame after the Updates.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
            return new Coroutine();
        }
    }

    public sealed class Coroutine
    {
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => _parent;

        public Vector3 position => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;

        public Quaternion rotation => _parent == null ? localRotation : _parent.rotation * localRotation;

        public void SetParent(Transform newParent)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
            }
            else if (!gameObject.Destroyed)
            {
                Engine.AddRoot(gameObject);
            }
        }

        /// <summary>
        /// Walks a copy of the children, inactive ones too, so that the loop may change them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(_children).GetEnumerator();
        }
    }

    /// <summary>
    /// Anchored at its parent's centre: anchoredPosition is the local x and y. Rects have no size
    /// here, so every corner stands at the position.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            for (var i = 0; i < 4; i++)
            {
                fourCornersArray[i] = position;
            }
        }
    }
}
