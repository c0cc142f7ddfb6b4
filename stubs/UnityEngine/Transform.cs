// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Transform (position,
// rotation and scale relative to the parent; world = parent TRS * local) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        // Setting it is SetParent(value, true).
        public Transform parent
        {
            get { return m_Parent; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        // Degrees, read back in 0..360.
        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        // The scales multiplied up the parent chain (rotation between them is not taken into account).
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        // A point in this transform's local space to world space.
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        // A world point to this transform's local space; an axis scaled to zero maps to 0.
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(SafeDivide(p.x, m_LocalScale.x), SafeDivide(p.y, m_LocalScale.y), SafeDivide(p.z, m_LocalScale.z));
        }

        // A direction to world space (rotation only).
        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        private static float SafeDivide(float value, float scale)
        {
            return scale == 0f ? 0f : value / scale;
        }

        // Space.Self (the default) moves along this transform's own axes.
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        // worldPositionStays keeps the world pose (scale as far as lossyScale allows), else the local pose
        // is kept. The transform becomes the last child of its new parent (a new root goes last among the
        // roots and stays in the scene it was in). Crossing into or out of an inactive parent acts as
        // SetActive would.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.m_Destroyed)
            {
                p = null;
            }
            if (ReferenceEquals(p, m_Parent) || m_Destroyed)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform can't become a child of itself or of its own child.");
                    return;
                }
            }
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            SetParentCore(p, worldPositionStays);
            bool now = go.activeInHierarchy;
            if (was != now && !go.m_IsAsset)
            {
                if (now)
                {
                    Engine.Activate(go);
                }
                else
                {
                    Engine.Deactivate(go);
                }
            }
        }

        internal void SetParentCore(Transform p, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            GameObject go = m_GameObject;
            SceneData scene = go.RootScene;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else if (go.m_InRoots)
            {
                Engine.RemoveRoot(go);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            else if (!go.m_IsAsset)
            {
                Engine.AddRoot(go, scene ?? Engine.ActiveSceneData);
            }
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y),
                    SafeDivide(worldScale.z, parentScale.z));
            }
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
            else if (m_GameObject.m_InRoots)
            {
                SceneData scene = m_GameObject.m_Scene;
                Engine.RemoveRoot(m_GameObject);
                Engine.AddRoot(m_GameObject, scene);
            }
        }

        // Hands this transform's place (parent, children, sibling index, pose) to a new one, for
        // AddComponent<RectTransform>().
        internal void ReplaceWith(Transform replacement)
        {
            GameObject go = m_GameObject;
            replacement.m_GameObject = go;
            replacement.m_Parent = m_Parent;
            replacement.m_Children = m_Children;
            replacement.m_LocalPosition = m_LocalPosition;
            replacement.m_LocalRotation = m_LocalRotation;
            replacement.m_LocalScale = m_LocalScale;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = replacement;
            }
            foreach (Transform child in m_Children)
            {
                child.m_Parent = replacement;
            }
            go.m_Components[0] = replacement;
            go.m_Transform = replacement;
            m_Children = new List<Transform>();
            m_Parent = null;
            m_Destroyed = true;
        }
    }

    // A Transform for UI: anchoredPosition is the local position's x and y; the rect is sizeDelta around the pivot.
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
        }
    }
}
