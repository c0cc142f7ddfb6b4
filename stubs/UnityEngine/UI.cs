// Stand-in for Unity (UnityEngine.UI): plain headless implementation, not the engine.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] internal Color m_Color = Color.white;
        [SerializeField] internal bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        // Blank placeholder art has no native size, so the size stays as it is.
        public void SetNativeSize()
        {
        }

        // Whether a world point lies in this graphic's rect: its RectTransform's sizeDelta scaled by the scales
        // up the parent chain, placed around the pivot at the world position. Rotation is ignored. Without a
        // RectTransform (which every Unity Graphic has) nothing is hit.
        internal bool ContainsWorldPoint(Vector3 point)
        {
            RectTransform rectTransform = transform as RectTransform;
            if (rectTransform == null)
            {
                return false;
            }
            Vector2 size = rectTransform.sizeDelta;
            Vector2 pivot = rectTransform.pivot;
            float scaleX = 1;
            float scaleY = 1;
            for (Transform t = transform; t != null; t = t.parent)
            {
                scaleX *= t.localScale.x;
                scaleY *= t.localScale.y;
            }
            Vector3 origin = transform.position;
            float x0 = origin.x - pivot.x * size.x * scaleX;
            float x1 = x0 + size.x * scaleX;
            float y0 = origin.y - pivot.y * size.y * scaleY;
            float y1 = y0 + size.y * scaleY;
            return point.x >= System.Math.Min(x0, x1) && point.x <= System.Math.Max(x0, x1)
                && point.y >= System.Math.Min(y0, y1) && point.y <= System.Math.Max(y0, y1);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] internal Sprite m_Sprite;
        [SerializeField] internal float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] internal string m_Text = "";
        [SerializeField] internal int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] internal bool m_Interactable = true;
        [SerializeField] internal Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
        }

        // When none was set, the Graphic on the same object, which is what the Unity editor assigns when a
        // Selectable is added.
        public Graphic targetGraphic
        {
            get { return m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>(); }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Not serialized: a copied button starts without the listeners added at run time, as in Unity.
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get
            {
                if (m_OnClick == null)
                {
                    m_OnClick = new ButtonClickedEvent();
                }
                return m_OnClick;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }

        // Runs onClick if the button is active in the hierarchy, enabled and interactable.
        internal bool Press()
        {
            if (!enabled || !gameObject.activeInHierarchy || !interactable)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }
}
