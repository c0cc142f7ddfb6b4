/*
 * Receives pointer down, up and click on its own object and forwards each one to the target object
 * when a raycast through the same pointer hits it, so the target reacts as if touched directly. A
 * click is forwarded as a submit event, not as a click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using RENLAVO;

//透传事件
public class EventPermeate : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 响应指引范围的目标对象
    /// </summary>
    [HideInInspector] public GameObject target;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent<IPointerDownHandler>(eventData, ExecuteEvents.pointerDownHandler);
        DDLog.Log("aaaaaaaaaaaaaaaaaaaaaaaaa");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent<IPointerUpHandler>(eventData, ExecuteEvents.pointerUpHandler);
        DDLog.Log("bbbbbbbbbbbbbbbbbbbbbb");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent<ISubmitHandler>(eventData, ExecuteEvents.submitHandler);
        DDLog.Log("cccccccccccccccccccccccccccc");
    }

    /// <summary>
    /// 透传点击事件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <param name="function"></param>
    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        // RaycastAll gathers every object under the pointer, including ones under this overlay, so
        // a covered target can still be found.
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            // Only the target gets the event; if it is not under the pointer, nothing is
            // forwarded.
            if (target == results[i].gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject, data, function);
                // 只执行最上层的点击事件
                break;
            }
        }
    }
}
