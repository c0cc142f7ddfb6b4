// Stand-in for Unity (UnityEngine.EventSystems): plain headless implementation, not the engine.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        // Screen pixels, origin bottom-left.
        public Vector2 position { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    // Also plays the input module's part for the one touch: pointer down on the top UI object under it that
    // takes it, pointer up there when it ends and, over the same object, a click.
    public class EventSystem : UIBehaviour
    {
        private GameObject m_Pressed;

        private void Update()
        {
            if (Input.touchCount == 0 || (Input.touches[0].phase != TouchPhase.Began && Input.touches[0].phase != TouchPhase.Ended))
            {
                return;
            }
            PointerEventData data = new PointerEventData { position = Input.mousePosition };
            List<RaycastResult> hits = new List<RaycastResult>();
            RaycastAll(data, hits);
            GameObject over = hits.Count > 0 ? hits[0].gameObject : null;
            data.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default(RaycastResult);
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                m_Pressed = Handler<IPointerDownHandler>(over) ?? Handler<IPointerClickHandler>(over);
                ExecuteEvents.Execute(m_Pressed, data, ExecuteEvents.pointerDownHandler);
                return;
            }
            GameObject pressed = m_Pressed;
            m_Pressed = null;
            ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
            if (pressed != null && Handler<IPointerClickHandler>(over) == pressed)
            {
                ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerClickHandler);
            }
        }

        // The object itself or its nearest ancestor with an active, enabled component implementing T.
        private static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                foreach (Component component in t.gameObject.GetComponents<Component>())
                {
                    if (component is T && (!(component is Behaviour behaviour) || (behaviour.enabled && behaviour.gameObject.activeInHierarchy)))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        // The one in the loaded scene.
        public static EventSystem current { get; private set; }

        private void Awake()
        {
            current = this;
        }

        // Every active, enabled Graphic with raycastTarget whose RectTransform rect holds the pointer position (converted to
        // world space through the first enabled camera), front to back: later in hierarchy order first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector3 point = ScreenToWorld(eventData.position);
            foreach (GameObject go in HeadlessPlayer.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Graphic graphic = go.GetComponent<Graphic>();
                if (graphic != null && graphic.enabled && graphic.raycastTarget && graphic.ContainsWorldPoint(point))
                {
                    raycastResults.Add(new RaycastResult { gameObject = go });
                }
            }
            raycastResults.Reverse();
        }

        // Without an enabled camera the screen point is taken as the world point.
        private static Vector3 ScreenToWorld(Vector2 screen)
        {
            Vector3 point = new Vector3(screen.x, screen.y, 0);
            foreach (GameObject go in HeadlessPlayer.AllGameObjects())
            {
                Camera camera = go.GetComponent<Camera>();
                if (camera != null && camera.enabled && go.activeInHierarchy)
                {
                    return camera.ScreenToWorldPoint(point);
                }
            }
            return point;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler =
            (handler, eventData) => handler.OnPointerDown((PointerEventData)eventData);
        private static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler =
            (handler, eventData) => handler.OnPointerUp((PointerEventData)eventData);
        private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler =
            (handler, eventData) => handler.OnPointerClick((PointerEventData)eventData);
        private static readonly EventFunction<ISubmitHandler> s_SubmitHandler =
            (handler, eventData) => handler.OnSubmit(eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler
        {
            get { return s_PointerDownHandler; }
        }

        public static EventFunction<IPointerUpHandler> pointerUpHandler
        {
            get { return s_PointerUpHandler; }
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return s_PointerClickHandler; }
        }

        public static EventFunction<ISubmitHandler> submitHandler
        {
            get { return s_SubmitHandler; }
        }

        // Calls functor on each component of target that implements T (a Behaviour only while it is active
        // and enabled); true if there was at least one. Exceptions from handlers propagate.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }
            List<T> handlers = new List<T>();
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is T))
                {
                    continue;
                }
                if (component is Behaviour behaviour && !(behaviour.enabled && target.activeInHierarchy))
                {
                    continue;
                }
                handlers.Add((T)(object)component);
            }
            foreach (T handler in handlers)
            {
                functor(handler, eventData);
            }
            return handlers.Count > 0;
        }
    }
}
