// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform: the hierarchy, local and world
// position and scale (rotations are not modelled: every rotation is the identity), UI rectangles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Position, scale and parent of a GameObject; enumerating it walks the direct children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform parentTransform;

        internal GameObject ParentObject => parentTransform?.Owner;

        #region Position and scale

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 lossyScale =>
            parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point) => Divide(point - position, lossyScale);

        private static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        #endregion

        #region Hierarchy

        /// <summary>Parent; setting it keeps the world position (SetParent(p, true)).</summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount => Children.Count;

        public Transform GetChild(int index) => Children[index];

        /// <summary>Re-parents; with worldPositionStays the world position and scale are kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == (object)parentTransform) return;
            for (Transform t = p; t != null; t = t.parentTransform)
                if (t == (object)this) throw new InvalidOperationException("Cannot parent a transform under itself");
            bool wasActive = Owner.activeInHierarchy;
            Vector3 worldPos = position, worldScale = lossyScale;
            parentTransform?.Children.Remove(this);
            parentTransform = p;
            p?.Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                localScale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            StandInLifecycle.HierarchyChanged(Owner, wasActive);
        }

        /// <summary>Descendant by a "/"-separated path of names, inactive ones included; null if none.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => !c.IsDestroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        /// <summary>Called when a RectTransform replaces this Transform on its GameObject.</summary>
        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localScale = old.localScale;
            parentTransform = old.parentTransform;
            if (parentTransform != null) parentTransform.Children[parentTransform.Children.IndexOf(old)] = this;
            Children.AddRange(old.Children);
            foreach (Transform child in Children) child.parentTransform = this;
            old.Children.Clear();
            old.IsDestroyed = true;
            StandInLoop.Components.Add(this);
        }

        internal void DetachFromParent()
        {
            parentTransform?.Children.Remove(this);
            parentTransform = null;
        }

        #endregion
    }

    /// <summary>
    /// A UI rectangle: size and pivot around the transform's position.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>Fills bottom-left, top-left, top-right, bottom-right in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 scale = lossyScale, pos = position;
            float w = sizeDelta.x * scale.x, h = sizeDelta.y * scale.y;
            float left = pos.x - pivot.x * w, bottom = pos.y - pivot.y * h;
            fourCornersArray[0] = new Vector3(left, bottom, pos.z);
            fourCornersArray[1] = new Vector3(left, bottom + h, pos.z);
            fourCornersArray[2] = new Vector3(left + w, bottom + h, pos.z);
            fourCornersArray[3] = new Vector3(left + w, bottom, pos.z);
        }
    }
}
