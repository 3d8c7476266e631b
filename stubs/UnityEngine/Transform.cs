// Stand-in for the Unity engine: Transform and RectTransform, a translation-only hierarchy
// (world position = parent's world position + local position); scale and rotation are kept
// per object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 localPositionValue;
        [NonSerialized] internal Vector3 localScaleValue = Vector3.one;
        [NonSerialized] internal Vector3 localEulerValue;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root => parentTransform is null ? this : parentTransform.root;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform)) return;
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (newParent is object && newParent.gameObject.isAsset) gameObject.isAsset = true;
            if (worldPositionStays) position = world;
            if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        public Vector3 position
        {
            // Ignores the parent's rotation and scale, unlike Unity, which applies both to the
            // local position.
            get => parentTransform is null ? localPositionValue : parentTransform.position + localPositionValue;
            set => localPositionValue = parentTransform is null ? value : value - parentTransform.position;
        }

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
        public Vector3 localEulerAngles { get => localEulerValue; set => localEulerValue = value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Quaternion rotation
        {
            // Adds the parent's and the local Euler angles, unlike Unity, which multiplies the
            // rotations as quaternions.
            get => Quaternion.Euler(parentTransform is null ? localEulerValue : parentTransform.rotation.eulerAngles + localEulerValue);
            set => localEulerValue = parentTransform is null ? value.eulerAngles : value.eulerAngles - parentTransform.rotation.eulerAngles;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current is null) return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPositionValue.x, localPositionValue.y);
            set => localPositionValue = new Vector3(value.x, value.y, localPositionValue.z);
        }
    }
}
