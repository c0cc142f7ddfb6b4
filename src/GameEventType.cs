/// <summary>
/// Event keys for DDEvent broadcasts; GamePref setters send five of them.
/// </summary>
public enum GameEventType
{
    NL_能量值变更消息,
    JK_金块值变更消息,
    YB_银币值变更消息,

    UpdateCoins,
    UpdateGamingCoin,
    UpdateFourHourCoin,
    UpdateEnergy,
    PlayerDeath,
    FingerUp,
    FingerDown,

    HelpPlayerSuckSpeedUp,
    HelpPlayerSuckRecover
}
