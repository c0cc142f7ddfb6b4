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
        public Vector2 position { get; }

        public RaycastResult pointerCurrentRaycast { get; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    // There is no input module: the host raises pointer events itself (ExecuteEvents, HeadlessPlayer.Click).
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        // The set one if it is still alive, else the first active and enabled one in the hierarchy, else a new
        // one made on demand on a new GameObject "EventSystem" in the loaded scene.
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    foreach (GameObject go in HeadlessPlayer.AllGameObjects())
                    {
                        EventSystem found = go.GetComponent<EventSystem>();
                        if (found != null && found.enabled && go.activeInHierarchy)
                        {
                            s_Current = found;
                            break;
                        }
                    }
                }
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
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
