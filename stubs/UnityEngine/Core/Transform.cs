// Stand-in for the engine's Transform (hierarchy, local and world position/rotation/scale) and RectTransform (plain layout data).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionField;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localScaleField = Vector3.one;

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Quaternion localRotation { get => localRotationField; set => localRotationField = value; }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        /// <summary>
        /// Scale is applied as the component product of all scales, before the world rotation, so
        /// under a non-uniformly scaled parent with a rotated child this differs from the engine,
        /// which applies each parent's full matrix, skew included.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotationField *= Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        /// <summary>Points forward at the target, keeping world up as near up as it can.</summary>
        public void LookAt(Transform target)
        {
            var f = target.position - position;
            if (f.sqrMagnitude < 1e-12f) return;
            f /= f.magnitude;
            var r = Cross(Vector3.up, f);
            r = r.sqrMagnitude < 1e-12f ? new Vector3(1, 0, 0) : r / r.magnitude;
            var u = Cross(f, r);
            // Quaternion from the rotation matrix whose columns are r, u, f.
            float m00 = r.x, m11 = u.y, m22 = f.z, trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
                q = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
                q = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
                q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
            }
            rotation = q;
        }

        private static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public Transform parent { get => parentField; set => SetParent(value); }
        public Transform root => parentField == null ? this : parentField.root;

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Re-links the object; an object that becomes active or inactive through it gets the life-cycle calls.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var (p, r, s) = (position, rotation, lossyScale);
            bool wasActive = gameObject.activeInHierarchy;
            var scene = gameObject.isTemplate ? null : gameObject.sceneData ?? SceneManager.activeScene;
            Detach();
            Attach(parent, scene);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                localScaleField = new Vector3(ps.x == 0 ? 0 : s.x / ps.x, ps.y == 0 ? 0 : s.y / ps.y, ps.z == 0 ? 0 : s.z / ps.z);
            }
            if (!gameObject.isLive || wasActive == gameObject.activeInHierarchy) return;
            if (wasActive) EngineLoop.Deactivate(gameObject);
            else EngineLoop.Activate(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            var list = Siblings;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>A child by name, or a path of names ("a/b"), inactive ones included.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// This enumerates a copy of the child list, so children moved or added during the loop
        /// don't change what is visited, unlike the engine's enumerator, which reads the live
        /// children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        private List<Transform> Siblings => parentField != null ? parentField.children : gameObject.sceneField?.roots ?? new List<Transform>();

        /// <summary>Under a parent, or a root of the given scene (none for a template or a clone being built).</summary>
        internal void Attach(Transform parent, SceneData scene)
        {
            parentField = parent;
            if (parent != null) { parent.children.Add(this); gameObject.sceneField = null; }
            else { gameObject.sceneField = scene; scene?.roots.Add(this); }
        }

        internal void Detach()
        {
            Siblings.Remove(this);
            parentField = null;
        }

        /// <summary>Moves this root to another scene.</summary>
        internal void SetScene(SceneData scene)
        {
            if (parentField != null) return;
            Detach();
            Attach(null, scene);
        }

        internal virtual void CopyTo(Transform t)
        {
            t.localPositionField = localPositionField;
            t.localRotationField = localRotationField;
            t.localScaleField = localScaleField;
        }

        /// <summary>Puts another transform (a RectTransform) in this one's place: same data, parent and children.</summary>
        internal void ReplaceWith(Transform t)
        {
            CopyTo(t);
            t.go = go;
            go.components[0] = t;
            var siblings = Siblings;
            int index = siblings.IndexOf(this);
            t.parentField = parentField;
            if (index >= 0) siblings[index] = t;
            t.children.AddRange(children);
            foreach (var c in children) c.parentField = t;
            destroyed = true;
        }
    }

    /// <summary>Layout values are kept, not computed; anchoredPosition is the local position's x and y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Anchors are ignored here: the size is always sizeDelta, while in the engine, when
        /// anchorMin and anchorMax differ, the parent's rect size times that spread is added to
        /// sizeDelta.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        /// <summary>Bottom left, top left, top right, bottom right.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.x, r.y, 0);
            fourCornersArray[1] = new Vector3(r.x, r.y + r.height, 0);
            fourCornersArray[2] = new Vector3(r.x + r.width, r.y + r.height, 0);
            fourCornersArray[3] = new Vector3(r.x + r.width, r.y, 0);
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r) (r.anchorMin, r.anchorMax, r.pivot, r.sizeDelta) = (anchorMin, anchorMax, pivot, sizeDelta);
        }
    }
}
