/// <summary>
/// Buff kinds, whose implicit values run from 0 to 7 in declaration order.
/// </summary>
public enum BuffType
{
    FishSpeedUpBuff,
    FishHugeBuff,
    PlayerSlowDownBuff,
    FishSlowDownBuff,
    CallSupportBuff,
    MoreCoinsBuff,
    FirepowerBuff,
    ShootSpeedBuff
}
