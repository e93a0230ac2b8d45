// Stand-in for Unity's Transform: a hierarchy of local positions, rotations and scales; world
// positions follow the parent's position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                // Only world position and rotation are restored here. Unity's parent setter also
                // changes localScale so that the world scale stays.
                SetParentLocal(value);
                position = worldPosition;
                rotation = worldRotation;
                Host.Refresh(gameObject);
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentValue is object) parentValue.children.Remove(this);
            parentValue = value;
            if (value is object) value.children.Add(this);
        }

        internal Transform root { get { return parentValue is null ? this : parentValue.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parentValue is null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue is null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue is null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue is null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                // Negative scale loses its sign here; Unity's lossyScale keeps it.
                Vector3 own = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return parentValue is null ? own : Vector3.Scale(own, parentValue.lossyScale);
            }
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentValue is null ? p : parentValue.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentValue is null ? point : parentValue.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            Vector3 s = localScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }
    }
}
