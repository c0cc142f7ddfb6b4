/// <summary>
/// Weapon kinds; Normal is 0, matching GamePref's CurWeaponType default.
/// </summary>
public enum WeaponType
{
    Normal,
    Laser,
    SuckFish
}
