/*
 * Holds the tag name strings as constants so each is spelled in only one place. The values match
 * case by case and mix styles, such as "fish" beside "NianyuBubble".
 */
using UnityEngine;

/// <summary>
/// Main   Tag
/// </summary>
public class GameTag
{
    public const string fishNetBullet = "fishNetBullet";

    public const string fish = "fish";

    public const string buff = "buff";

    public const string nianyuBubble = "NianyuBubble";

    public const string selfBoomTrigger = "SelfBoomTrigger";

    public const string protectedCover = "ProtectedCover";

    public const string laserBullet = "LaserBullet";

    public const string suckGun = "suckGun";

    public const string fishBone = "fishBone";


}
