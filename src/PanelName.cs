//和tag相同
public enum PanelName
{
    /// <summary>
    /// Implicit values run from zero, so MaskPanel is 0 and LuckyPanel is 8.
    /// </summary>
    MaskPanel,
    HomePanel,
    WeaponPanel,
    UpdateCoinPanel,
    Get4HourPanel,
    SettingPanel,
    EnergyPanel,
    RelivePanel,
    LuckyPanel
}
