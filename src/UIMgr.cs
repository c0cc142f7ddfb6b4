/*
 * Opens and closes UI panels by PanelName through a singleton set in Awake. The first OpenPanel
 * for a name instantiates its prefab from ResRefMgr under a parent chosen per name, runs the
 * panel's init, stores it in panelDict and calls PanelEnter; later calls reuse the stored panel.
 * ClosePanel only calls PanelExit, so a closed panel stays in the dictionary and reopens without
 * being rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIMgr : MonoBehaviour
{
    public static UIMgr Instance;
    public Transform canvas;

    public Transform normal;
    public Transform pop;
    public GuideFinger finger;
    public UnityEngine.UI.Image playerImage;
    public Guide guide;
    /// <summary>
    /// This holds the panel just instantiated by OpenPanel before it is stored.
    /// </summary>
    private BasePanel panel;
    private HomePanel homePanel;
    public Dictionary<PanelName, BasePanel> panelDict = new Dictionary<PanelName, BasePanel>();

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {

    }

    public void OpenPanel(PanelName name)
    {
        if (!panelDict.ContainsKey(name))
        {
            switch (name)
            {

                case PanelName.MaskPanel:
                    // MaskPanel, WeaponPanel and UpdateCoinPanel parent to the home panel's
                    // PopNode, so HomePanel must be opened first or the lookup throws
                    // KeyNotFoundException.
                    panel = Instantiate(ResRefMgr.Instance.maskPanel, (panelDict[PanelName.HomePanel] as HomePanel).PopNode);
                    panel.PanelInit();
                    break;
                case PanelName.HomePanel:
                    panel = Instantiate(ResRefMgr.Instance.homePanel, normal);
                    panel.PanelInit();
                    break;
                case PanelName.WeaponPanel:
                    // WeaponPanel and UpdateCoinPanel use an init overload that takes a GameObject
                    // from the home panel.
                    panel = Instantiate(ResRefMgr.Instance.weaponPanel, (panelDict[PanelName.HomePanel] as HomePanel).PopNode, false);
                    (panel as WeaponPanel).PanelInit((panelDict[PanelName.HomePanel] as HomePanel).weaponGameobject);
                    break;
                case PanelName.UpdateCoinPanel:
                    panel = Instantiate(ResRefMgr.Instance.updateCoinPanel, (panelDict[PanelName.HomePanel] as HomePanel).PopNode, false);
                    (panel as UpdateCoinPanel).PanelInit((panelDict[PanelName.HomePanel] as HomePanel).coinGameobject);
                    break;
                case PanelName.Get4HourPanel:
                    panel = Instantiate(ResRefMgr.Instance.get4HourPanel, pop, false);
                    panel.PanelInit();
                    break;
                case PanelName.SettingPanel:
                    panel = Instantiate(ResRefMgr.Instance.settingPanel, pop, false);
                    panel.PanelInit();
                    break;
                case PanelName.EnergyPanel:
                    panel = Instantiate(ResRefMgr.Instance.energyPanel, normal, false);
                    panel.PanelInit();
                    break;
                case PanelName.RelivePanel:
                    panel = Instantiate(ResRefMgr.Instance.relivePanel, normal, false);
                    panel.PanelInit();
                    break;
                case PanelName.LuckyPanel:
                    panel = Instantiate(ResRefMgr.Instance.luckyPanel, normal, false);
                    panel.PanelInit();
                    break;
            }
            // Add throws on a duplicate key, and the ContainsKey check above rules that case out.
            panelDict.Add(name, panel);
            panelDict[name].PanelEnter();

        }
        else
        {
            panelDict[name].PanelEnter();
        }
    }
    public void ClosePanel(PanelName name)
    {
        if (panelDict.ContainsKey(name))
        {
            panelDict[name].PanelExit();
        }

    }

    public bool HavePanel(PanelName name)
    {
        if (panelDict.ContainsKey(name))
        {
            return true;
        }
        return false;
    }
    public PanelState GetPanelState(PanelName name)
    {
        // The direct index throws for a panel that was never opened; call HavePanel first.
        return panelDict[name].state;
    }
    public HomePanel GetHomePanel()
    {
        if (homePanel == null)
        {
            // The cast result is cached after the first lookup; like GetPanelState, it throws if
            // HomePanel was never opened.
            homePanel = panelDict[PanelName.HomePanel] as HomePanel;
        }
        return homePanel;
    }
}
