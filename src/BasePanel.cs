/*
 * Base for UI panels: PanelEnter shows the GameObject, PanelExit hides it, and PanelInit is an
 * empty hook.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    public PanelState state = PanelState.Close;

    public virtual void PanelInit()
    {

    }
    public virtual void PanelEnter()
    {
        gameObject.SetActive(true);
    }
    public virtual void PanelExit()
    {
        gameObject.SetActive(false);
    }
}
