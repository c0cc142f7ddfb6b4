// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Canvas and CanvasGroup.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] internal bool m_OverrideSorting;
        [SerializeField] internal int m_SortingOrder;

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        /// <summary>
        /// In this stub the value is only stored and orders no drawing, unlike Unity, where it sets
        /// when the canvas draws.
        /// </summary>
        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] internal float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value; }
        }
    }
}
