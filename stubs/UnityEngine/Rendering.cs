// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Renderers and render assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] internal int m_SortingOrder;
        [SerializeField] internal int m_SortingLayerID;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        // Nothing is drawn, so the block is not kept.
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] internal Sprite m_Sprite;
        [SerializeField] internal Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        // A new LineRenderer has two points, as in Unity.
        private Vector3[] m_Positions = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, System.Math.Max(0, value)); }
        }

        // An index out of range is ignored (Unity only logs an error).
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length)
            {
                m_Positions[index] = position;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Nothing is drawn, so the values are not kept.
    public sealed class MaterialPropertyBlock
    {
        public void SetTexture(string name, Texture value)
        {
        }
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public struct SortingLayer
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "HitEffectLayer", 1 },
        };

        // Unknown names answer 0, the Default layer.
        public static int NameToID(string name)
        {
            int id;
            return name != null && s_Ids.TryGetValue(name, out id) ? id : 0;
        }
    }
}
