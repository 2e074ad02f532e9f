// Stand-in for the Unity engine (UnityEngine): transforms in a parent chain with z rotation and
// scale. Every GameObject's transform is a RectTransform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Vector3 eulerAngles;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Vector3 localEulerAngles
        {
            get => eulerAngles;
            set => eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.FirstOrDefault(child => child.name == name);
        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = Turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z), eulerAngles.z) + localPosition;
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parent != null)
                point = parent.InverseTransformPoint(point);
            Vector3 local = Turn(point - localPosition, -eulerAngles.z);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        internal override Component CloneTo(GameObject owner)
        {
            var copy = (Transform)base.CloneTo(owner);
            copy.children = new List<Transform>();
            copy.parent = null;
            return copy;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double angle = degrees * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }

        static float Wrap(float degrees)
        {
            degrees %= 360f;
            if (degrees < 0) degrees += 360f;
            return degrees >= 360f ? 0 : degrees;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }
}
