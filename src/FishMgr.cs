/*
 * Builds and releases the fish for one level. Init reads the checkpoint level to choose the pool
 * of fish functions and a boss function, and sizes HP from GameDataMgr.GetCurLvlMaxHp. It then
 * creates inactive fish in batches, plus a group of path fish on even non-boss levels. Once
 * gameStart is set, Update releases one fish per batch each second, holding later batches back
 * until allDamage passes 80% of the previous batch's HP, and sends path fish out in waves.
 * RemoveFishInList drops a fish from every list and reports success when fishList is empty;
 * GoBackHome destroys all fish and resets the state so Init can run again.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishMgr : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; a later instance replaces it.
    /// </summary>
    public static FishMgr Instance;

    /// <summary>
    /// Every fish this class creates is added here; when RemoveFishInList empties it, the level is
    /// won.
    /// </summary>
    public List<BaseFish> fishList = new List<BaseFish>();
    /// <summary>
    /// Filled by Assort: fishList entries whose firstAncestor flag is set go here, the rest go to
    /// fishChildList, each without duplicates.
    /// </summary>
    public List<BaseFish> firstAncestorList = new List<BaseFish>();
    public List<BaseFish> fishChildList = new List<BaseFish>();
    /// <summary>
    /// Fish queued to re-enter; ShowRecycling handles and empties it each frame while the game
    /// runs.
    /// </summary>
    public List<BaseFish> recyclingList = new List<BaseFish>();
    public List<BaseFish> fishEnterGameList = new List<BaseFish>();

    public Transform fishReadyGo;
    /// <summary>
    /// Parent for the batch and boss fish made by CreateAFish and CreateABossFish.
    /// </summary>
    public Transform firstAncestor;
    public Transform fishChild;
    public Transform recycling;
    /// <summary>
    /// Parent for the hidden path fish.
    /// </summary>
    public Transform pathNode;

    /// <summary>
    /// Sum of constHp over fishList, taken after CreateFishs.
    /// </summary>
    public double endFishHp;
    /// <summary>
    /// Damage dealt so far this level; this class only reads it to gate the second and third
    /// batches and zeroes it in GoBackHome.
    /// </summary>
    public double allDamage;
    public double firstBatchHp;
    public double secondBatchHp;
    public double yellowLine;
    public double redLine;
    /// <summary>
    /// Level HP cap from SetCurLvlFishData; minDouble is 10% of it, redLine 80% and bossDouble 90%.
    /// </summary>
    public double maxDouble;
    public double minDouble;
    public double bossDouble;

    /// <summary>
    /// Increments for every fish created; gives ids of count * 10 and seeds System.Random for HP,
    /// so the n-th fish of a level always gets the same random fraction.
    /// </summary>
    public int count;

    /// <summary>
    /// Set by GetPathFishCheckPoint; enables path fish creation and the path wave timer.
    /// </summary>
    bool isPathCheckPoint;

    /// <summary>
    /// Order matters: SetFuncListAndBossFunc indexes this list by m_SeqIndex to pick the boss
    /// function and walks back from that index, then in from the end, to fill funcList.
    /// </summary>
    List<FishFunction> allFuncList = new List<FishFunction>()
    {
        FishFunction.AddSpeed,
        FishFunction.CureOther,
        FishFunction.Collision,
        FishFunction.SlowDown,
        FishFunction.SelfHealing,
        FishFunction.SelfDestruct,
        FishFunction.Adsorption,
        FishFunction.Track,
        FishFunction.Swell,
        FishFunction.Shoot,
        FishFunction.ProtectiveCover,
        FishFunction.SplitThree
    };
    /// <summary>
    /// Functions that random fish may get; it always starts with Normal.
    /// </summary>
    public List<FishFunction> funcList = new List<FishFunction>();
    //如果关卡等级小于运气型总数，就从前往后取，反之从后往前取, 保证每个都有，顺序无关

    int unluckTypeCount;
    /// <summary>
    /// Index into allFuncList derived from the checkpoint level, e.g. level 12 gives 12 / 5 = 2.
    /// </summary>
    public int m_SeqIndex = -1;
    public FishFunction bossFunc; //取到boss功能类型

    public List<BaseFish> pathFishList = new List<BaseFish>();

    public List<BaseFish> firstBatch = new List<BaseFish>();
    public List<BaseFish> secondBatch = new List<BaseFish>();
    public List<BaseFish> thirdBatch = new List<BaseFish>();

    /// <summary>
    /// Scratch values shared by the creation methods; each create call overwrites them.
    /// </summary>
    BaseFish tempFish;
    int tempId;
    FishSize tempSize;
    double tempHP;
    FishFunction randFishFunction;
    public FishName fishName;
    public List<FishName> fishNameList = new List<FishName>();



    float timer;
    /// <summary>
    /// Seconds between batch release ticks.
    /// </summary>
    float rate = 1;

    bool gameStart;
    float pathTimer;
    /// <summary>
    /// The first path wave comes after 3 s; after each wave this is reset to a random 10 to 15 s.
    /// </summary>
    float pathRate = 3;

    /// <summary>
    /// Current path wave effect; only one exists at a time.
    /// </summary>
    Wave tempWave;

    /// <summary>
    /// Let the big-wave and big-fish tips show once per level; GoBackHome clears them.
    /// </summary>
    bool showAlotOfFish;
    bool showBigFish;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start ()
    {

    }

    void Update()
    {
        // Batch release runs on every level; path waves run only on path levels.
        UpdateFishEnterGame();
        if (isPathCheckPoint)
        {
            UpdatePathFishEnterGame();
        }
    }

    //拿到关卡智障类型列表，boss类型
    void SetFuncListAndBossFunc()
    {
        // Builds funcList as Normal plus up to unluckTypeCount - 1 functions, and sets bossFunc on
        // level 2 and on levels divisible by 5. unluckTypeCount grows with the level, from 1 at
        // level 1 to 6 above 110.
        funcList.Clear();
        funcList.Add(FishFunction.Normal);
        if (GamePref.sInstance.CheckpointLevel <= 1)
        {
            unluckTypeCount = 1;
        }
        else if (GamePref.sInstance.CheckpointLevel <= 5)
        {
            unluckTypeCount = 2;
        }
        else if (GamePref.sInstance.CheckpointLevel <= 10)
        {
            unluckTypeCount = 3;
        }
        else if (GamePref.sInstance.CheckpointLevel <= 55)
        {
            unluckTypeCount = 4;
        }
        else if (GamePref.sInstance.CheckpointLevel <= 110)
        {
            unluckTypeCount = 5;
        }
        else
        {
            unluckTypeCount = 6;
        }
        //算一下进入的是几

        if (GamePref.sInstance.CheckpointLevel <= 55)
        {
            if (GamePref.sInstance.CheckpointLevel == 2)
            {
                m_SeqIndex = 0;
            }
            else
            {
                // Levels 1, 3 and 4 give 0; levels 5 to 9 give 1; level 55 gives 11, the last
                // index of allFuncList.
                m_SeqIndex = GamePref.sInstance.CheckpointLevel / 5;
            }
        }
        //超过55
        else
        {
            // Beyond 55 the index cycles: level 60 gives (60 % 55) / 5 = 1, and the largest value,
            // 10, comes from levels such as 109, keeping it within allFuncList.
            m_SeqIndex = GamePref.sInstance.CheckpointLevel % 55;
            m_SeqIndex = m_SeqIndex / 5;
        }

        //选出boss
        if (GamePref.sInstance.CheckpointLevel > 1)
        {
            // Levels that match neither case leave bossFunc as it was.
            if (GamePref.sInstance.CheckpointLevel == 2)
            {
                bossFunc = allFuncList[m_SeqIndex];
            }
            else if (GamePref.sInstance.CheckpointLevel % 5 == 0)
            {
                bossFunc = allFuncList[m_SeqIndex];
            }
        }


        //从funlist选出前n个交给funclist
        if(m_SeqIndex != -1)
        {
            // Walks back from m_SeqIndex, so the function at m_SeqIndex lands at index 1. Level 10
            // has unluckTypeCount 3 and m_SeqIndex 2, so it adds Collision, then CureOther.
            for(int i= m_SeqIndex; i >=0; i--)
            {
                if(funcList.Count < unluckTypeCount)
                {
                    funcList.Add(allFuncList[i]);
                }
            }
            // If the walk back ran out, the rest comes from the end of allFuncList. At level 60,
            // after CureOther and AddSpeed it adds SplitThree, then ProtectiveCover, to reach 5.
            if(funcList.Count < unluckTypeCount)
            {
                int count = unluckTypeCount - funcList.Count;
                for(int j = 0; j < count; j++)
                {
                    if (funcList.Count < unluckTypeCount)
                    {
                        funcList.Add(allFuncList[allFuncList.Count-1-j]);
                    }
                }
            }
           
        }

        // On boss-choosing levels the boss function is dropped from the common pool; it sits at
        // index 1, which on level 2 is also the last entry. Level 10 ends with Normal and
        // CureOther.
        if (GamePref.sInstance.CheckpointLevel == 2)
        {
            if(funcList.Count >= 2)
            {
                funcList.RemoveAt(funcList.Count - 1);
            }
        }
        else if(GamePref.sInstance.CheckpointLevel % 5 == 0)
        {
            if (funcList.Count >= 2)
            {
                funcList.RemoveAt(1);
            }
        }

        



    }

    //如果是两次关，关底是路径鱼关
    bool GetPathFishCheckPoint()
    {
        // Even levels that GamePref.IsBossCheckPoint does not mark as boss levels get path fish;
        // the result is also stored in isPathCheckPoint.
        if (GamePref.sInstance.CheckpointLevel % 2 == 0 && !GamePref.IsBossCheckPoint())
        {
            return isPathCheckPoint = true;
        }
        else
        {
            return isPathCheckPoint = false;
        }
    }

    /// <summary>
    /// Creates one small, inactive path fish under pathNode. Unlike CreateAFish it adds no
    /// minDouble and calls no SplitFish: with maxDouble 1000 and a random fraction of 0.5, HP is
    /// ceil(0.5 * 900) = 450.
    /// </summary>
    BaseFish CreateAPathFish()
    {
        //随机创建鱼算法
        count++;
        randFishFunction = RandomFishFunction();
        tempFish = CreateFishByFunction(randFishFunction);
        tempId = count * 10;
        tempSize = FishSize.Small;
        //传递随机种子
        System.Random d = new System.Random(count);
        tempHP = d.NextDouble() * (maxDouble - minDouble);
        tempHP = System.Math.Ceiling(tempHP);
        tempFish.SetData(tempId, tempSize, tempHP, true);

        fishList.Add(tempFish);
        tempFish.transform.SetParent(pathNode);
        tempFish.gameObject.SetActive(false);
        tempFish.pathFish = true;


        return tempFish;
    }
    public void CreatPathFish()
    {
        // Integer Random.Range excludes the upper bound, so this makes 8 or 9 path fish.
        int rnd = Random.Range(8, 10);

        for(int i = 0; i < rnd; i++)
        {
            tempFish = CreateAPathFish();
            pathFishList.Add(tempFish);
        }
    }

    void FirstBatch()
    {
        // Makes 2 to 4 fish. firstBatchHp adds each root's constHp and its direct children's
        // constHp on top of any earlier value, so it depends on GoBackHome zeroing it.
        int rnd = Random.Range(2, 5);
        for (int i = 0; i < rnd; i++)
        {
            firstBatch.Add(CreateAFish());
        }
        for (int i = 0; i < firstBatch.Count; i++)
        {
            firstBatchHp += firstBatch[i].constHp;
            for (int j = 0; j < firstBatch[i].childList.Count; j++)
            {
                firstBatchHp += firstBatch[i].childList[j].constHp;
            }
        }
    }
    void SecondBatch()
    {
        // Makes 6 to 9 fish; their HP total, built the same way, gates the third batch.
        int rnd = Random.Range(6, 10);
        for (int i = 0; i < rnd; i++)
        {
            secondBatch.Add(CreateAFish());
        }
        for (int i = 0; i < secondBatch.Count; i++)
        {
            secondBatchHp += secondBatch[i].constHp;
            for (int j = 0; j < secondBatch[i].childList.Count; j++)
            {
                secondBatchHp += secondBatch[i].childList[j].constHp;
            }
        }
    }
    void ThirdBatch()
    {
        // Only boss levels get a third batch: the boss first, then 4 to 7 ordinary fish, so the
        // boss enters before them. No HP total is kept for this batch.
        if (GamePref.IsBossCheckPoint())
        {
            thirdBatch.Add(CreateABossFish());
            int rnd = Random.Range(4, 8);
            for (int i = 0; i < rnd; i++)
            {
                thirdBatch.Add(CreateAFish());
            }
        }

    }

    //生产所有兵行
    void CreateFishs()
    {
        // This order fixes the order of fish in fishList. endFishHp is then summed over fishList,
        // which on path levels already holds the path fish.
        FirstBatch();
        SecondBatch();
        ThirdBatch();
        for (int i = 0; i < fishList.Count; i++)
        {
            endFishHp += fishList[i].constHp;
        }
    }

    //计算最大关卡血量
    void SetCurLvlFishData()
    {
        // With maxDouble 1000, this gives minDouble 100, redLine 800 and bossDouble 900.
        maxDouble = GameDataMgr.GetCurLvlMaxHp();
        minDouble = maxDouble * 0.1f;
        redLine = maxDouble * 0.8f;
        bossDouble = maxDouble * 0.9f;
    }

    FishFunction RandomFishFunction()
    {
        // Uniform pick; funcList always holds Normal here, so the range is never empty.
        randFishFunction = funcList[Random.Range(0, funcList.Count)];
        return randFishFunction;
    }

    //随机创建鱼算法
    BaseFish CreateAFish()
    {
        // Creates one random inactive fish under firstAncestor. HP is the ceiling of a seeded
        // fraction scaled into [minDouble, maxDouble]: with 1000 and 100 and a fraction of 0.5,
        // 0.5 * 900 + 100 = 550. Size is an enum value from 1 to 3.
        count++;
        randFishFunction = RandomFishFunction();
        tempFish = CreateFishByFunction(randFishFunction);
        tempId = count * 10;
        tempSize = (FishSize)Random.Range(1, 4);
        //传递随机种子
        System.Random d = new System.Random(count);
        tempHP = d.NextDouble() * (maxDouble - minDouble) + minDouble;
        tempHP = System.Math.Ceiling(tempHP);
        tempFish.SetData(tempId, tempSize, tempHP, true);
        // Splits after SetData so the children can use the parent's size.
        tempFish.SplitFish();

        fishList.Add(tempFish);
        tempFish.transform.SetParent(firstAncestor);
        tempFish.gameObject.SetActive(false);
        return tempFish;
    }

    /// <summary>
    /// The boss gets bossFunc, FishSize.Boss and a fixed HP of ceil(bossDouble), 90% of maxDouble.
    /// </summary>
    BaseFish CreateABossFish()
    {
        count++;
        tempFish = CreateFishByFunction(bossFunc);
        tempId = count * 10;
        tempSize = FishSize.Boss;
        tempHP = bossDouble;
        tempHP = System.Math.Ceiling(tempHP);
        tempFish.SetData(tempId, tempSize, tempHP, true);
        tempFish.SplitFish();

        fishList.Add(tempFish);
        tempFish.transform.SetParent(firstAncestor);
        tempFish.gameObject.SetActive(false);
        return tempFish;
    }

    /// <summary>
    /// Unlike the other creators, this fish is active at once, parented to this object, does not
    /// move and passes false to SetData. It is still added to fishList, so the level cannot end
    /// while it lives.
    /// </summary>
    public BaseFish CreateDesignatedFish(FishName _name, FishSize _size, double _hp)
    {
        count++;
        tempFish = CreateFishByName(_name);
        tempId = count * 10;
        tempSize = _size;
        tempFish.SetData(tempId, tempSize, _hp, false);
        tempFish.transform.SetParent(this.transform);
        tempFish.gameObject.SetActive(true);
        tempFish.move = false;

        fishList.Add(tempFish);

        return tempFish;
    }

    public BaseFish CreateFishByFunction(FishFunction func)
    {
        // fishNameList is shared, so it is cleared before each pick. Each listed name has equal
        // odds: SelfDestruct gives each of its two names 50%.
        fishNameList.Clear();
        switch (func)
        {
            case FishFunction.Normal:
                fishNameList.Add(FishName.ciqiu);
                fishNameList.Add(FishName.dayan);
                fishNameList.Add(FishName.haiyu);
                break;
            case FishFunction.AddSpeed:
                fishNameList.Add(FishName.numuyu);
                break;
            case FishFunction.SlowDown:
                fishNameList.Add(FishName.nianyu);
                break;
            case FishFunction.SplitThree:
                fishNameList.Add(FishName.haixing);
                fishNameList.Add(FishName.bianyu);
                break;
            case FishFunction.SelfHealing:
                fishNameList.Add(FishName.kun);
                break;
            case FishFunction.Shoot:
                fishNameList.Add(FishName.haima);
                fishNameList.Add(FishName.sanjiao);
                break;
            case FishFunction.Adsorption:
                fishNameList.Add(FishName.zhangyu);
                break;
            case FishFunction.CureOther:
                fishNameList.Add(FishName.datou);
                break;
            case FishFunction.SelfDestruct:
                fishNameList.Add(FishName.pangyu);
                fishNameList.Add(FishName.citun);
                break;
            case FishFunction.Collision:
                fishNameList.Add(FishName.pangxie);
                break;
            case FishFunction.Swell:
                fishNameList.Add(FishName.jianci);
                fishNameList.Add(FishName.taiyang);
                break;
            case FishFunction.ProtectiveCover:
                fishNameList.Add(FishName.tiaowenyu);
                break;
            case FishFunction.Devouring:
                break;
            case FishFunction.Bloodsucking:
                break;
            case FishFunction.Split:
                break;
            case FishFunction.Track:
                fishNameList.Add(FishName.dengyu);
                break;
            default:
                break;
        }
        fishName = fishNameList[Random.Range(0, fishNameList.Count)];
        return CreateFishByName(fishName);
    }

    /// <summary>
    /// Returns a fresh copy of the prefab held by ResRefMgr; names not listed here give null.
    /// </summary>
    public BaseFish CreateFishByName(FishName name)
    {
        switch (name)
        {
            case FishName.ciqiu:
                return Instantiate(ResRefMgr.Instance.ciqiu);
            case FishName.dayan:
                return Instantiate(ResRefMgr.Instance.dayan);
            case FishName.haiyu:
                return Instantiate(ResRefMgr.Instance.haiyu);
            case FishName.numuyu:
                return Instantiate(ResRefMgr.Instance.numuyu);
            case FishName.nianyu:
                return Instantiate(ResRefMgr.Instance.nianyu);
            case FishName.haixing:
                return Instantiate(ResRefMgr.Instance.haixing);
            case FishName.bianyu:
                return Instantiate(ResRefMgr.Instance.bianyu);
            case FishName.pangxie:
                return Instantiate(ResRefMgr.Instance.pangxie);
            case FishName.kun:
                return Instantiate(ResRefMgr.Instance.kun);
            case FishName.haima:
                return Instantiate(ResRefMgr.Instance.haima);
            case FishName.sanjiao:
                return Instantiate(ResRefMgr.Instance.sanjiao);
            case FishName.dengyu:
                return Instantiate(ResRefMgr.Instance.dengyu);
            case FishName.pangyu:
                return Instantiate(ResRefMgr.Instance.pangyu);
            case FishName.citun:
                return Instantiate(ResRefMgr.Instance.citun);
            case FishName.jianci:
                return Instantiate(ResRefMgr.Instance.jianci);
            case FishName.taiyang:
                return Instantiate(ResRefMgr.Instance.taiyang);
            case FishName.tiaowenyu:
                return Instantiate(ResRefMgr.Instance.tiaowenyu);
            case FishName.datou:
                return Instantiate(ResRefMgr.Instance.datou);
            case FishName.zhangyu:
                return Instantiate(ResRefMgr.Instance.zhangyu);
            default:
                return null;
        }
    }



    //分类
    void Assort()
    {
        //先把初代分出来
        for (int i = 0; i < fishList.Count; i++)
        {
            // The Contains checks stop duplicates if Assort runs more than once.
            if (fishList[i].firstAncestor && !firstAncestorList.Contains(fishList[i]))
            {
                firstAncestorList.Add(fishList[i]);
            }
        }
        //再把非初代分出来
        for (int i = 0; i < fishList.Count; i++)
        {
            if (!fishList[i].firstAncestor && !fishChildList.Contains(fishList[i]))
            {
                fishChildList.Add(fishList[i]);
            }
        }
    }

    void UpdateFishEnterGame()
    {
        // Nothing is released before Init sets gameStart or after GoBackHome clears it.
        if (!gameStart)
            return;

        timer += Time.deltaTime;
        // Every rate seconds (1 s), each batch may release one fish.
        if (timer >= rate)
        {
            timer = 0;
            ShowFirstAncestor();
        }

        ShowRecycling();
    }

    void UpdatePathFishEnterGame()
    {
        if (!gameStart)
            return;

        pathTimer += Time.deltaTime;
        if(pathTimer >= pathRate)
        {
            pathTimer = 0;
            pathRate = Random.Range(10f, 15f);
            PathFishEnterGame();
        }
    }

    void ShowFirstAncestor()
    {
        //进场顺序
        FirstBatchEnterGame();
        // Each call releases at most one fish per batch, so batches can overlap once their gates
        // open.
        SecondBatchEnterGame();
        ThirdBatchEnterGame();
    }

    void PathFishEnterGame()
    {
        // No more waves once every path fish is gone. The previous wave's object is destroyed
        // before a random prefab from waveList is created and given pathFishList.
        if (pathFishList.Count == 0)
            return;
        if (tempWave != null)
            Destroy(tempWave.gameObject);
        //添加路径特效
        int _rnd = Random.Range(0, ResRefMgr.Instance.waveList.Count);
        tempWave = Instantiate(ResRefMgr.Instance.waveList[_rnd]);
        tempWave.Init(pathFishList);
    }
    void FirstBatchEnterGame()
    {
        if (firstBatch.Count > 0)
        {
            firstBatch[0].FirstAncestorEnterGame();
            firstBatch.RemoveAt(0);
        }
    }
    void SecondBatchEnterGame()
    {
        // Opens once damage exceeds 80% of the first batch's HP: with firstBatchHp 2000, after
        // more than 1600 damage.
        if (allDamage > firstBatchHp * 0.8f)
        {
            if (secondBatch.Count > 0)
            {
                secondBatch[0].FirstAncestorEnterGame();
                secondBatch.RemoveAt(0);
                if (!showAlotOfFish)
                {
                    showAlotOfFish = true;
                    UIMgr.Instance.GetHomePanel().DisplayAlotOfFishTip();
                }
            }
        }
        
    }
    void ThirdBatchEnterGame()
    {
        // Compares against secondBatchHp alone: with 5000, the third batch starts after more than
        // 4000 damage.
        if (allDamage > secondBatchHp * 0.8f)
        {
            if (thirdBatch.Count > 0)
            {
                thirdBatch[0].FirstAncestorEnterGame();
                thirdBatch.RemoveAt(0);
                if (!showBigFish)
                {
                    showBigFish = true;
                    UIMgr.Instance.GetHomePanel().DisplayBigFishTip();
                }
            }
        }
      
    }
 

    //逐个显示
    void ShowRecycling()
    {
        // Each frame, every queued fish not already in the game is sent back in; the list is then
        // cleared, so each entry is handled once.
        if (recyclingList.Count == 0)
            return;

        //逐个显示
        for (int i = 0; i < recyclingList.Count; i++)
        {
            if (recyclingList[i] != null && !recyclingList[i].enterGame)
            {
                recyclingList[i].RecyclingEnterGame();
            }
        }
        recyclingList.Clear();
    }

    public void RemoveFishInList(BaseFish fish)
    {
        // Removes the fish from every tracking list but leaves the batch lists alone, then checks
        // for a win on each call.
        if (fishList.Contains(fish))
        {
            fishList.Remove(fish);
        }
        if (firstAncestorList.Contains(fish))
        {
            firstAncestorList.Remove(fish);
        }
        if (fishChildList.Contains(fish))
        {
            fishChildList.Remove(fish);
        }
        if (recyclingList.Contains(fish))
        {
            recyclingList.Remove(fish);
        }
        if (fishEnterGameList.Contains(fish))
        {
            fishEnterGameList.Remove(fish);
        }
        if (pathFishList.Contains(fish))
        {
            pathFishList.Remove(fish);
        }
        FinishGame();
    }

    void FinishGame()
    {
        // Success depends on fishList alone.
        if (fishList.Count == 0)
        {
            GameMgr.Instance.GameSuceess();
        }
    }

    public void Init()
    {
        // Order matters: isPathCheckPoint and funcList must be set and maxDouble computed before
        // any fish is created, Assort needs the full fishList, and gameStart comes last so Update
        // releases nothing half-built.
        GetPathFishCheckPoint();
        SetFuncListAndBossFunc();
        SetCurLvlFishData();
        if (isPathCheckPoint)
        {
            CreatPathFish();
        }
        CreateFishs();
        Assort();
        gameStart = true;
    }

    public void GoBackHome()
    {
        // Destroys the tracked fish, then clears every list and total so a later Init starts from
        // zero.
        for (int i = 0; i < recyclingList.Count; i++)
        {
            Destroy(recyclingList[i].gameObject);
        }
        for (int i = 0; i < fishList.Count; i++)
        {
            Destroy(fishList[i].gameObject);
        }
        fishList.Clear();
        firstAncestorList.Clear();
        fishChildList.Clear();
        recyclingList.Clear();
        fishEnterGameList.Clear();
        //所有兵行数据
        firstBatch.Clear();
        secondBatch.Clear();
        thirdBatch.Clear();

        funcList.Clear();
        pathFishList.Clear();
        fishName = FishName.Empty;
        fishNameList.Clear();

        endFishHp = 0;
        allDamage = 0;
        firstBatchHp = 0;
        secondBatchHp = 0;
        yellowLine = 0;
        redLine = 0;
        maxDouble = 0;
        minDouble = 0;
        bossDouble = 0;
        count = 0;

        // The next path level again sends its first wave after 3 s, and this level's wave goes.
        pathTimer = 0;
        pathRate = 3;
        if (tempWave != null)
            Destroy(tempWave.gameObject);

        isPathCheckPoint = false;
        gameStart = false;
        showBigFish = false;
        showAlotOfFish = false;

        // Also destroys any object tagged fish, including ones held in no list.
        GameObject[] ff = GameObject.FindGameObjectsWithTag("fish");
        for (int i = 0; i < ff.Length; i++)
        {
            Destroy(ff[i]);
        }
    }
}
