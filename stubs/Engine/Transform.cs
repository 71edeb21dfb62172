// Stand-in for Unity's Transform and RectTransform: a parent/children tree with plain vector
// positions (world = parent's world + local; no rotation or scale in the position maths).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        [SerializeField] internal Vector3 m_LocalEuler;

        public Transform parent { get { return parentRef; } set { SetParent(value); } }
        public Transform root { get { Transform t = this; while (t.parentRef != null) t = t.parentRef; return t; } }
        public int childCount { get { return children.Count; } }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 position
        {
            get { return parentRef == null ? m_LocalPosition : parentRef.position + m_LocalPosition; }
            set { m_LocalPosition = parentRef == null ? value : value - parentRef.position; }
        }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 eulerAngles
        {
            get { return parentRef == null ? m_LocalEuler : parentRef.eulerAngles + m_LocalEuler; }
            set { m_LocalEuler = parentRef == null ? value : value - parentRef.eulerAngles; }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRef) return;
            Vector3 world = position;
            if (parentRef != null) parentRef.children.Remove(this);
            else Engine.Unregister(gameObject);
            parentRef = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Engine.Register(gameObject);
            if (p != null && p.gameObject.isAsset != gameObject.isAsset) Engine.SetAsset(gameObject, p.gameObject.isAsset);
            if (worldPositionStays) position = world;
            Engine.ActivationChanged(gameObject);
        }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// A root object always reports index 0 here, and SetSiblingIndex leaves it where it is,
        /// unlike Unity, which orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return parentRef == null ? 0 : parentRef.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentRef == null) return;
            List<Transform> list = parentRef.children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        public new T GetComponentInChildren<T>()
        {
            foreach (Transform t in SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_OffsetMin, m_OffsetMax;

        /// <summary>
        /// This is read and written as the local x and y whatever the anchors are, unlike Unity,
        /// where it is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        /// <summary>
        /// These fields are independent here, unlike Unity, where setting an offset also moves
        /// anchoredPosition and sizeDelta.
        /// </summary>
        public Vector2 offsetMin { get { return m_OffsetMin; } set { m_OffsetMin = value; } }
        public Vector2 offsetMax { get { return m_OffsetMax; } set { m_OffsetMax = value; } }

        /// <summary>Corners of the rect in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            // The rect's size is sizeDelta times its own scale, with no anchor stretch, parent
            // scale or rotation, unlike Unity, which uses the full world transform.
            Vector3 p = position;
            float w = m_SizeDelta.x * localScale.x, h = m_SizeDelta.y * localScale.y;
            float left = p.x - w * m_Pivot.x, bottom = p.y - h * m_Pivot.y;
            corners[0] = new Vector3(left, bottom, p.z);
            corners[1] = new Vector3(left, bottom + h, p.z);
            corners[2] = new Vector3(left + w, bottom + h, p.z);
            corners[3] = new Vector3(left + w, bottom, p.z);
        }
    }
}
