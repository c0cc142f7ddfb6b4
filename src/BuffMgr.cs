/*
 * Keeps the game's timed buff state as a scene-wide singleton. Each Start...Timer method switches
 * one effect on (a speed factor, a flag or a spawned helper) and replaces any pending named
 * delayed call for that effect with a fresh one of buffTime seconds. That delayed call switches
 * the effect back off and removes its on-screen icon. CreateGameBuff drops pickups whose type is
 * drawn from buffTypeList, so SetBuffListByCheckpointLevel must fill that list first, and
 * CreateUIBuff stacks one icon per active type. GoBackHome cancels every timer, resets all state
 * and despawns pickups, icons and helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using RENLAVO;

public class BuffMgr:MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last BuffMgr to awake wins; CreateGameBuff reads buffTypeList through
    /// this reference rather than through this.
    /// </summary>
    public static BuffMgr Instance;

    /// <summary>
    /// Each multiplier is 1 while its buff is off. The Start methods set it to 2 or 0.5 only when
    /// it is still 1, so picking up the same buff twice never compounds the factor.
    /// </summary>
    public  float factorFishAddSpeed  = 1;
    public  bool  isHuge;

    public  float factorLimitMove     = 1;
    public  float factorFishSlowDown     = 1;
    /// <summary>
    /// The current support helper, or null when none is out. helpPlayerList keeps every spawned
    /// helper so GoBackHome can despawn them even after this field is cleared.
    /// </summary>
    public  HelpPlayer  helpPlayer;
    public bool moreCoins;
    public bool firePowerUp;
    public bool shootSpeedUp;
    
    /// <summary>
    /// Seconds each buff lasts. Picking up the same buff again restarts the full duration rather
    /// than adding to it.
    /// </summary>
    float buffTime = 10;
    public List<HelpPlayer> helpPlayerList = new List<HelpPlayer>();
    /// <summary>
    /// Buff types that can drop on the current level. It must hold at least one type before
    /// CreateGameBuff runs, because that method indexes into it at random.
    /// </summary>
    public List<BuffType> buffTypeList=new List<BuffType>();
    
    public List<GameBuff> buffList = new List<GameBuff>();
    private BuffType dropBuffType;
   

    /// <summary>
    /// One key per buff. The Start methods and KillAllTimer must use the same string for a timer to
    /// be found and cancelled.
    /// </summary>
    string fishAddSpeedTimerName     = "fishAddSpeedTimer";
    string fishHugeTimerName         = "fishHugeTimer";
    string LimitMoveTimerName        = "LimitMoveTimer";
    string fishSlowDownTimerName     = "fishSlowDownTimer";
    string callSupportBuffTimerName = "callSupportBuffTimer";
    string MoreCoinsBuffTimerName    = "MoreCoinsBuffTimer";
    string firepowerBuffTimerName    = "firepowerBuffTimer";
    string shootSpeedBuffTimerName = "ShootSpeedBuffTimer";


    /// <summary>
    /// Scratch fields reused by the create methods and GoBackHome; they hold only the last value.
    /// </summary>
    GameBuff buff;
    GameBuff[] arr;

    public List<UIBuff> UIbuffList = new List<UIBuff>();
    public UIBuff tempUIBuff;
    /// <summary>
    /// Vertical spacing between stacked buff icons. The icon at list index i sits at y = -150 * i,
    /// so the third icon sits at -300.
    /// </summary>
    private float uiBuffDistance = 150;



    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
    /// <summary>
    /// Levels 1 to 4 each allow a single buff type and level 5 allows five. Levels 6, 7 and 8 each
    /// add one more, and any other level value, including 0, allows all eight.
    /// </summary>
    public void SetBuffListByCheckpointLevel()
    {
        // Cleared first so that repeated calls replace the list rather than appending duplicates,
        // which would skew the random draw.
        buffTypeList.Clear();
        if (GamePref.sInstance.CheckpointLevel==1)
        {

            buffTypeList.Add(BuffType.ShootSpeedBuff);
        }
        else if (GamePref.sInstance.CheckpointLevel==2)
        {
            buffTypeList.Add(BuffType.FirepowerBuff);
        }
        else if (GamePref.sInstance.CheckpointLevel==3)
        {
            buffTypeList.Add(BuffType.FishSlowDownBuff);
        }
        else if (GamePref.sInstance.CheckpointLevel==4)
        {
            buffTypeList.Add(BuffType.MoreCoinsBuff);
        }
        else if (GamePref.sInstance.CheckpointLevel==5)
        {
            buffTypeList.Add(BuffType.MoreCoinsBuff);
            buffTypeList.Add(BuffType.FishSlowDownBuff);
            buffTypeList.Add(BuffType.FirepowerBuff);
            buffTypeList.Add(BuffType.ShootSpeedBuff);
            buffTypeList.Add(BuffType.CallSupportBuff);
        }
        else if (GamePref.sInstance.CheckpointLevel==6)
        {
            buffTypeList.Add(BuffType.MoreCoinsBuff);
            buffTypeList.Add(BuffType.FishSlowDownBuff);
            buffTypeList.Add(BuffType.FirepowerBuff);
            buffTypeList.Add(BuffType.ShootSpeedBuff);
            buffTypeList.Add(BuffType.CallSupportBuff);
            buffTypeList.Add(BuffType.FishSpeedUpBuff);
        }
        else if (GamePref.sInstance.CheckpointLevel==7)
        {
            buffTypeList.Add(BuffType.MoreCoinsBuff);
            buffTypeList.Add(BuffType.FishSlowDownBuff);
            buffTypeList.Add(BuffType.FirepowerBuff);
            buffTypeList.Add(BuffType.ShootSpeedBuff);
            buffTypeList.Add(BuffType.CallSupportBuff);
            buffTypeList.Add(BuffType.FishSpeedUpBuff);
            buffTypeList.Add(BuffType.FishHugeBuff);
        }
        else if (GamePref.sInstance.CheckpointLevel==8)
        {
            buffTypeList.Add(BuffType.MoreCoinsBuff);
            buffTypeList.Add(BuffType.FishSlowDownBuff);
            buffTypeList.Add(BuffType.FirepowerBuff);
            buffTypeList.Add(BuffType.ShootSpeedBuff);
            buffTypeList.Add(BuffType.CallSupportBuff);
            buffTypeList.Add(BuffType.FishSpeedUpBuff);
            buffTypeList.Add(BuffType.FishHugeBuff);
            buffTypeList.Add(BuffType.PlayerSlowDownBuff);
        }
        else
        {
            buffTypeList.Add(BuffType.MoreCoinsBuff);
            buffTypeList.Add(BuffType.FishSlowDownBuff);
            buffTypeList.Add(BuffType.FirepowerBuff);
            buffTypeList.Add(BuffType.ShootSpeedBuff);
            buffTypeList.Add(BuffType.CallSupportBuff);
            buffTypeList.Add(BuffType.FishSpeedUpBuff);
            buffTypeList.Add(BuffType.FishHugeBuff);
            buffTypeList.Add(BuffType.PlayerSlowDownBuff);
        }
    }

    /// <summary>
    /// Doubles fish speed. On expiry the factor returns to 1, each fish's speed-up effect flag is
    /// cleared and the icon is removed.
    /// </summary>
    public void StartFishAddSpeedTimer()
    {
        if (factorFishAddSpeed==1)
        {
            factorFishAddSpeed = 2f;
        }

        // Killing the pending call before scheduling a new one leaves only one expiry per buff, so
        // an earlier pickup cannot end a later one early.
        if (this.DelayContains(fishAddSpeedTimerName))
        {
            this.DelayKill(fishAddSpeedTimerName);
        }

        this.DelayCall(fishAddSpeedTimerName, buffTime, () =>
        {
            factorFishAddSpeed = 1;
            for (int i = 0; i < FishMgr.Instance.fishList.Count; i++)
            {
                FishMgr.Instance.fishList[i].isPlayAddSpeedEffect = false;
            }
            RemoveUIBuff( BuffType.FishSpeedUpBuff);
        });
    }

    /// <summary>
    /// The isHuge guard stops fish from being enlarged twice when the buff is picked up again. Only
    /// fish in fishEnterGameList are enlarged here, while the expiry walks fishList and resets only
    /// fish whose huge flag is set.
    /// </summary>
    public void StartFishHugeTimer()
    {
        if (!isHuge)
        {
            isHuge = true;
            for (int i = 0; i < FishMgr.Instance.fishEnterGameList.Count; i++)
            {
                FishMgr.Instance.fishEnterGameList[i].Huge();
            }
        }

        if (this.DelayContains(fishHugeTimerName))
        {
            this.DelayKill(fishHugeTimerName);
        }

        this.DelayCall(fishHugeTimerName, buffTime, () =>
        {
            isHuge = false;
            for (int i = 0; i < FishMgr.Instance.fishList.Count; i++)
            {
                if (FishMgr.Instance.fishList[i].huge)
                {
                    FishMgr.Instance.fishList[i].ResetHuge();
                }
            }
            RemoveUIBuff(BuffType.FishHugeBuff);
        });
    }

    /// <summary>
    /// Halves the player's move factor. Expiry restores 1 and has the player reset its movement
    /// animation.
    /// </summary>
    public void StartLimitMoveTimer()
    {
        if (factorLimitMove==1)
        {
            factorLimitMove = 0.5f;
        }

        if (this.DelayContains(LimitMoveTimerName))
        {
            this.DelayKill(LimitMoveTimerName);
        }

        this.DelayCall(LimitMoveTimerName, buffTime, () =>
        {
            factorLimitMove = 1f;
            GameMgr.Instance.player.ResetLimitMoveAnimation();
            RemoveUIBuff( BuffType.PlayerSlowDownBuff);
        });
    }

    /// <summary>
    /// Halves fish speed. Expiry restores 1 and clears each fish's slow-down effect flag.
    /// </summary>
    public void StartFishSlowDownTimer()
    {
        if (factorFishSlowDown==1)
        {
            factorFishSlowDown = 0.5f;
        }
        if (this.DelayContains(fishSlowDownTimerName))
        {
            this.DelayKill(fishSlowDownTimerName);
        }
        this.DelayCall(fishSlowDownTimerName, buffTime, () =>
        {
            factorFishSlowDown = 1f;
            for (int i = 0; i < FishMgr.Instance.fishList.Count; i++)
            {
                FishMgr.Instance.fishList[i].isPlaySlowDownEffect = false;
            }
            RemoveUIBuff( BuffType.FishSlowDownBuff);
        });
    }

    /// <summary>
    /// A helper is spawned and attached to the player's transform only when none is out, so repeat
    /// pickups just extend its time. On expiry it is sent back and the field is nulled so the next
    /// pickup can spawn another. Its list entry stays until GoBackHome.
    /// </summary>
    public void StartCallSupportBuffTimer()
    {
        if (helpPlayer==null)
        {
            helpPlayer = GamePool.SpawnHelpPlayer(this).GetComponent<HelpPlayer>();
            helpPlayer.Init(GameMgr.Instance.player.transform);
            helpPlayerList.Add(helpPlayer);
        }
        
        if (this.DelayContains(callSupportBuffTimerName))
        {
            this.DelayKill(callSupportBuffTimerName);
        }
        this.DelayCall(callSupportBuffTimerName, buffTime, () =>
        {
            helpPlayer.GoBack();
            helpPlayer = null;
            RemoveUIBuff(BuffType.CallSupportBuff);

        });
    }

    /// <summary>
    /// This buff and the next two only set a flag. Their expiry calls StopBuffPs, which stops the
    /// player's shared particle effect.
    /// </summary>
    public void StartMoreCoinsBuffTimer()
    {
        if (!moreCoins)
        {
            moreCoins = true;
           
        }
        if (this.DelayContains(MoreCoinsBuffTimerName))
        {
            this.DelayKill(MoreCoinsBuffTimerName);
        }
        this.DelayCall(MoreCoinsBuffTimerName, buffTime, () =>
        {
            moreCoins = false;
            RemoveUIBuff(BuffType.MoreCoinsBuff);
            StopBuffPs();
        });
    }

    public void StartFirepowerBuffTimer()
    {
        if (!firePowerUp)
        {
            firePowerUp = true;
        }
        if (this.DelayContains(firepowerBuffTimerName))
        {
            this.DelayKill(firepowerBuffTimerName);
        }
        this.DelayCall(firepowerBuffTimerName, buffTime, () =>
        {
            firePowerUp = false;
            RemoveUIBuff(BuffType.FirepowerBuff);
            StopBuffPs();
        });
    }

    public void StarShootSpeedBuffTimer()
    {
        if (!shootSpeedUp)
        {
            shootSpeedUp = true;
        }
        if (this.DelayContains(shootSpeedBuffTimerName))
        {
            this.DelayKill(shootSpeedBuffTimerName);
        }
        this.DelayCall(shootSpeedBuffTimerName, buffTime, () =>
        {
            shootSpeedUp = false;
            RemoveUIBuff(BuffType.ShootSpeedBuff);
            GameMgr.Instance.player.RecoverNormalSSState();
            StopBuffPs();
        });
    }

    /// <summary>
    /// Each callback clears its own flag before calling this, so the expiring buff does not keep
    /// the effect playing. The effect stops only when all three flags are off.
    /// </summary>
    void StopBuffPs()
    {
        if (!shootSpeedUp&&!firePowerUp&&!moreCoins)
        {
            GameMgr.Instance.player.buffPs.Stop();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so with a three-type list the index is 0, 1
    /// or 2. The pickup is tracked in buffList for GoBackHome.
    /// </summary>
    public void CreateGameBuff(int sortingId, Vector3 pos)
    {
        buff = GamePool.SpawnGameBuff(this);
        dropBuffType = Instance.buffTypeList[UnityEngine.Random.Range(0, Instance.buffTypeList.Count)];
        
        buff.InitBuff(dropBuffType, sortingId, pos);
        buffList.Add(buff);
    }
    
    /// <summary>
    /// Same as CreateGameBuff but always drops a ShootSpeedBuff, regardless of the level's list.
    /// </summary>
    public void CreateSSBuff(int sortingId, Vector3 pos)
    {
        buff = GamePool.SpawnGameBuff(this);
        dropBuffType = BuffType.ShootSpeedBuff;
        
        buff.InitBuff(dropBuffType, sortingId, pos);
        buffList.Add(buff);
    }

    /// <summary>
    /// Kills every named timer and resets the flags directly rather than through the expiry
    /// callbacks. It then despawns icons, pickups and helpers and empties every list, including the
    /// level's drop types.
    /// </summary>
    public void GoBackHome()
    {
        KillAllTimer();
        SetBuffFunctionUnable();
        for (int i = 0; i < UIbuffList.Count; i++)
        {
            if (UIbuffList[i].gameObject.activeSelf)
            {
                GamePool.Despawn(UIbuffList[i]);
            }
        }
        for (int i = 0; i < buffList.Count; i++)
        {
            if (buffList[i].gameObject.activeSelf)
            {
                GamePool.Despawn(buffList[i]);
            }
            buffList.RemoveAt(i);
        }

        // Also despawns any GameBuff still parented under this object, whether or not it is listed
        // in buffList.
        arr = transform.GetComponentsInChildren<GameBuff>();
        for(int i = 0; i< arr.Length; i ++)
        {
            GamePool.Despawn(arr[i]);
        }
        UIbuffList.Clear();
        buffList.Clear();


        
        // The list is used rather than helpPlayer, because the field is already null once a
        // helper's timer has expired.
        for (int i = 0; i < helpPlayerList.Count; i++)
        {
            helpPlayerList[i].HelpPlayerDespawn();
        }
        helpPlayerList.Clear();
        
        if (helpPlayer!=null)
        {
            helpPlayer = null;
        }
        
        buffTypeList.Clear();
        tempUIBuff = null;
    }

    /// <summary>
    /// Checks each key before killing it and covers all eight timers used by the Start methods.
    /// </summary>
    void KillAllTimer()
    {
        if (this.DelayContains( fishAddSpeedTimerName))
        {
            this.DelayKill(fishAddSpeedTimerName);
        }
        if (this.DelayContains( fishHugeTimerName))
        {
            this.DelayKill(fishHugeTimerName);
        }
        if (this.DelayContains( LimitMoveTimerName))
        {
            this.DelayKill(LimitMoveTimerName);
        }
        if (this.DelayContains( fishSlowDownTimerName))
        {
            this.DelayKill(fishSlowDownTimerName);
        }
        if (this.DelayContains(callSupportBuffTimerName))
        {
            this.DelayKill(callSupportBuffTimerName);
        }
        if (this.DelayContains(MoreCoinsBuffTimerName))
        {
            this.DelayKill(MoreCoinsBuffTimerName);
        }
        
        if (this.DelayContains(firepowerBuffTimerName))
        {
            this.DelayKill(firepowerBuffTimerName);
        }
        
        if (this.DelayContains(shootSpeedBuffTimerName))
        {
            this.DelayKill(shootSpeedBuffTimerName);
        }
    }

    /// <summary>
    /// Puts every factor and flag back to its off value. It does not touch helpPlayer, the icons or
    /// the player's effects.
    /// </summary>
    void SetBuffFunctionUnable()
    {
        factorFishAddSpeed = 1;
        isHuge = false;
        factorLimitMove = 1;
        factorFishSlowDown = 1;
        moreCoins = false;
        firePowerUp = false;
        shootSpeedUp = false;

    }

    /// <summary>
    /// A type that is already shown gets its icon reset instead of a second icon, so each type has
    /// at most one icon. A new icon goes below the rest: with two icons present, the third is
    /// placed at y = -300.
    /// </summary>
    public void CreateUIBuff(BuffType type)
    {
        if (ListContainUIbuff(type)!=null)
        {
            ListContainUIbuff(type).ResetUIBuff();
        }
        else
        {
            tempUIBuff = GamePool.SpawnUIbuff(this).GetComponent<UIBuff>();
        
            tempUIBuff.InitUIbuff(type);
        
            // Passing false keeps the icon's local transform instead of its world position, so the
            // localPosition set below is relative to the anchor.
            tempUIBuff.transform.SetParent(UIMgr.Instance.GetHomePanel().uiBuffAddress,false);

            UIbuffList.Add(tempUIBuff);
        
            tempUIBuff.transform.localPosition = (Vector3.down) * uiBuffDistance *(UIbuffList.Count-1);
        }
        
    }

    /// <summary>
    /// A linear search that returns the first icon of the given type, or null. Callers rely on
    /// there being at most one.
    /// </summary>
    UIBuff ListContainUIbuff(BuffType type)
    {
        for (int i = 0; i < UIbuffList.Count; i++)
        {
            if (UIbuffList[i].type ==type)
            {
                return UIbuffList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Does nothing if the type has no icon. Otherwise the icon disappears and leaves the list, and
    /// the remaining icons tween over 0.5 seconds to close the gap. For example, removing the first
    /// of three icons moves the others from -150 and -300 to 0 and -150.
    /// </summary>
    public void RemoveUIBuff(BuffType type)
    {
        if (ListContainUIbuff(type)!=null)
        {
            ListContainUIbuff(type).Disappear();
            UIbuffList.Remove(ListContainUIbuff(type));
            for (int i = 0; i < UIbuffList.Count; i++)
            {
                UIbuffList[i].transform.DOLocalMove(( Vector3.down) * uiBuffDistance *i,0.5f);
            }
        }
    }
}
