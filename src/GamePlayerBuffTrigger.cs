/*
 * Routes the player's 2D trigger contacts during a round. Objects tagged buff are dispatched by
 * their BuffType to the matching GamePlayer Eat method, then shown in the UI, taken out of
 * BuffMgr's list and returned to the pool. Objects tagged NianyuBubble are popped, show the
 * slow-down bubble on the player, cut movement by a quarter and schedule the undo.
 */
using System.Collections.Generic;
using RENLAVO;
using UnityEngine;

/// <summary>
/// 玩家Buff触发器
/// </summary>
public class GamePlayerBuffTrigger : MonoBehaviour
{
    /// <summary>
    /// 玩家脚本
    /// </summary>
    public GamePlayer player;

    /// <summary>
    /// 吃到的Buff 临时缓存器
    /// </summary>
    private GameBuff buff;
    
    private void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // enterGame is true only between InitEnterGame and the next InitStart or GoBackHome, so
        // contacts outside a round are ignored.
        if (player.enterGame == false)
        {
            return;
        }

        if (col.CompareTag("buff"))
        {
            buff = col.GetComponent<GameBuff>();
            switch (buff.type)
            {
                case BuffType.FishSpeedUpBuff:
                    player.EatFishSpeedUpBuff();
                    break;
                case BuffType.FishHugeBuff:
                    player.EatFishHugeBuff();
                    break;
                case BuffType.PlayerSlowDownBuff:
                    player.EatPlayerSlowDownBuff();
                    break;
                case BuffType.FishSlowDownBuff:
                    player.EatFishSlowDownBuff();
                    break;
                case BuffType.CallSupportBuff:
                    player.EatCallSupportBuff();
                    break;
                case BuffType.MoreCoinsBuff:
                    player.EatMoreCoinsBuff();
                    break;
                case BuffType.FirepowerBuff:
                    player.EatFirepowerBuff();
                    break;
                case BuffType.ShootSpeedBuff:
                    player.EatShootSpeedBuff();
                    break;
            }

            // Runs for every buff, including a type no case matches.
            BuffMgr.Instance.CreateUIBuff(buff.type);
            BuffMgr.Instance.buffList.Remove(buff);
            GamePool.Despawn(buff.gameObject);
        }

        if (col.CompareTag("NianyuBubble"))
        {
            DDLog.Log("碰到了泡泡");
            col.GetComponent<NianyuBubble>().BubbleDisapper();
            player.slowdownBubble.gameObject.SetActive(true);
            player.gamePlayerControl.LimitMove();
            // Each contact stacks another 0.75 factor, which ResloveNianyuBubble divides out 5 s
            // later.
            player.ResloveNianyuBubble();
            
        }
    }
}
