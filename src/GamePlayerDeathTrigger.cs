/*
 * Kills the player on touching a fish or a self-destruct trigger, unless GamePref invincibility,
 * an earlier death or revival protection is active.
 */
using RENLAVO;
using UnityEngine;

/// <summary>
/// 玩家死亡触发器
/// </summary>
public class GamePlayerDeathTrigger : MonoBehaviour
{
    public GamePlayer player;
    private void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D col)
    {

        // Each guard returns before the tag checks, so a hit while guarded is simply dropped.
        if (GamePref.Invincible)
        {
            return;
        }
        //玩家死亡了
        if (player.death)
        {
            return;
        }
        //玩家处于保护状态
        if (player.beProtect)
        {
            return;
        }

        //碰到了鱼
        if (col.CompareTag("fish"))
        {
            DDLog.Log("碰到鱼");
            player.Death();
        }

        //碰到了小鱼炸弹
        if (col.CompareTag("SelfBoomTrigger"))
        {
            DDLog.Log("自爆的触发器");
            player.Death();
        }
    }
}
