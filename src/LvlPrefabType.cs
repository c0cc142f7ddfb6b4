/// <summary>
/// Three level prefab kinds; Boss is 0, the enum default.
/// </summary>
public enum LvlPrefabType
{
    Boss,
    Yellow,
    White
}
