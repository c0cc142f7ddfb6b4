/// <summary>
/// Fish behaviours numbered from 1, so Normal is 1, Track is 16, and default 0 names no member.
/// </summary>
public enum FishFunction
{
    Normal = 1,
    AddSpeed,
    SlowDown,
    SplitThree,
    SelfHealing,
    Shoot,
    Adsorption,
    CureOther,
    SelfDestruct,
    Collision,
    Swell,
    ProtectiveCover,
    Devouring,
    Bloodsucking,
    Split,
    Track
}
