// Stand-in for TextMeshPro (TMPro): plain headless implementation, not the plug-in.
// Labels keep their text; colour comes from Graphic; world-space labels keep their sorting.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [SerializeField] internal string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    public class TextMeshPro : TMP_Text
    {
        [SerializeField] internal int m_sortingOrder;
        [SerializeField] internal int m_sortingLayerID;

        public int sortingOrder
        {
            get { return m_sortingOrder; }
            set { m_sortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_sortingLayerID; }
            set { m_sortingLayerID = value; }
        }
    }
}
