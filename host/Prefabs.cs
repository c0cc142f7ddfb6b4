using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every asset the game loads, built in code from the real components and registered with the
/// stand-in: Config/ResRefMgr (panels, fish, effects, art, waves), Pool/NAME for each pooled object
/// and particle system, Sound/NAME for each clip. Art is blank.
/// </summary>
public static partial class Prefabs
{
    static readonly string[] Particles =
    {
        "GamePlayerExplosion", "FishHugeEffect", "FishSlowDownEffect", "FishAddSpeedEffect",
        "CallSupportBuffEffect", "MoreCoinsBuffEffect", "ShootSpeedBuffEffect", "FirepowerBuffEffect",
        "SpinPortalPink", "SpinPortalBlue", "SpinPortalGold", "UISpinPortalGold", "CollisionEffect",
        "RecoveryEffect", "ShootFishEffect", "SelfBoomEffect", "CureOtherEffect",
    };

    static readonly string[] Sounds =
    {
        "GetCoin", "拉下", "滚动声音效", "Playerlvlup", "吃到BadBuff", "吃到GoodBuff", "玩家爆炸音效",
        "复活倒计时3s音效", "红色警告音效", "鱼爆掉的音效", "子弹打击音效", "按钮点击音效", "点击开始游戏音效",
    };

    static readonly string[] Music = { "轻快背景音", "大量鱼的背景音", "boss鱼的背景音", "成功背景音", "失败背景音" };

    /// <summary>Pooled objects by name; each builder returns the prefab root.</summary>
    static readonly Dictionary<string, Func<GameObject>> Pool = new Dictionary<string, Func<GameObject>>
    {
        { "NormalBullet", () => Body<Bullet>("NormalBullet", 0.15f, "fishNetBullet") },
        { "LaserBullet", () => Body<LaserBullet>("LaserBullet", 0.15f, "LaserBullet") },
        { "GameBuff", () => Body<GameBuff>("GameBuff", 0.45f, "buff") },
        { "NianyuBubble", () => Body<NianyuBubble>("NianyuBubble", 0.5f, "NianyuBubble") },
        { "SelfBoomTrigger", () => Body<SelfBoomTrigger>("SelfBoomTrigger", 1.5f, "SelfBoomTrigger") },
        { "FishBone", () => Body<Fishbone>("FishBone", 0.3f, null) },
        { "Bubble", HpBubble },
        { "BeSuckText", () => Plain<BeSuckText>("BeSuckText") },
        { "GameCoin", () => Plain<GameCoin>("GameCoin", "coin") },
        { "FishNetHitEffect", () => Plain<FishNetHitEffect>("FishNetHitEffect") },
        { "HitedLaserEffect", () => Plain<HitedLaserEffect>("HitedLaserEffect") },
        { "FishDeathAnimation1", () => Plain<FishDeathAnimation>("FishDeathAnimation1", "sprite") },
        { "FishDeathAnimation2", () => Plain<FishDeathAnimation>("FishDeathAnimation2", "sprite") },
        { "FishDeathAnimation3", () => Plain<FishDeathAnimation>("FishDeathAnimation3", "sprite") },
        { "FishDeathAnimation4", () => Plain<FishDeathAnimation>("FishDeathAnimation4", "sprite") },
        { "HelpPlayer", Helper },
        { "UILvlPrefab", LevelMarker },
        { "UIBuff", () => Panel<UIBuff>("UIBuff") },
        { "UIImageCoin", () => Panel<Image>("UIImageCoin") },
    };

    public static void Register()
    {
        bool building = HeadlessPlayer.BuildingAssets;
        HeadlessPlayer.BuildingAssets = true;
        try
        {
            foreach (KeyValuePair<string, Func<GameObject>> entry in Pool)
            {
                HeadlessPlayer.RegisterResource("Pool/" + entry.Key, entry.Value());
            }
            foreach (string name in Particles)
            {
                GameObject go = new GameObject(name);
                ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
                main.duration = 1;
                main.loop = false;
                HeadlessPlayer.RegisterResource("Pool/" + name, go);
            }
            foreach (string name in Sounds)
            {
                HeadlessPlayer.RegisterResource("Sound/" + name, HeadlessPlayer.NewClip(name, 1));
            }
            foreach (string name in Music)
            {
                HeadlessPlayer.RegisterResource("Sound/" + name, HeadlessPlayer.NewClip(name, 60));
            }
            HeadlessPlayer.RegisterResource("Config/ResRefMgr", BuildResRefMgr());
        }
        finally
        {
            HeadlessPlayer.BuildingAssets = building;
        }
    }

    static ResRefMgr BuildResRefMgr()
    {
        ResRefMgr res = new ResRefMgr();
        res.name = "ResRefMgr";
        BuildPanels(res);
        BuildFishes(res);
        res.energyAnimPrefab = EnergyBurst();
        res.coinAddForce = CoinBurst();
        res.waveList = new List<Wave> { PathWave() };
        // Distinct backgrounds: ChangeBg draws until it finds one other than the current.
        res.bg = new[] { Placeholders.Sprite("bg0"), Placeholders.Sprite("bg1"), Placeholders.Sprite("bg2") };
        Placeholders.FillAsset(res);
        return res;
    }

    /// <summary>The "-5 energy" burst: UI images placed off centre that fly in and fade.</summary>
    static EnergyAnim EnergyBurst()
    {
        GameObject root = UI("EnergyAnim", null, 100, 100);
        EnergyAnim anim = root.AddComponent<EnergyAnim>();
        anim.arr = new Transform[5];
        for (int i = 0; i < anim.arr.Length; i++)
        {
            GameObject item = UI("energy" + i, root.transform, 40, 40);
            item.AddComponent<Image>().sprite = Placeholders.Sprite("energy");
            item.transform.localPosition = new Vector3((i - 2) * 60, 80 + 20 * i, 0);
            anim.arr[i] = item.transform;
        }
        return anim;
    }

    /// <summary>The coin burst: coins with 3D bodies, gravity off until the controller turns it on.</summary>
    static GameObject CoinBurst()
    {
        GameObject root = new GameObject("CoinAddForce");
        CoinParentController controller = root.AddComponent<CoinParentController>();
        GameObject[] coins = new GameObject[6];
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i] = Node("coin" + i, root.transform);
            coins[i].AddComponent<SpriteRenderer>().sprite = Placeholders.Sprite("coin");
            coins[i].AddComponent<Rigidbody>().useGravity = false;
        }
        typeof(CoinParentController).GetField("mCoin", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(controller, coins);
        return root;
    }

    /// <summary>A path across the top of the screen, entering at the left and leaving at the right.</summary>
    static Wave PathWave()
    {
        GameObject root = new GameObject("Wave0");
        Wave wave = root.AddComponent<Wave>();
        Vector3[] points =
        {
            new Vector3(-5f, 3f, 0), new Vector3(-2f, 4.5f, 0), new Vector3(0f, 3.5f, 0),
            new Vector3(2f, 4.5f, 0), new Vector3(5f, 3f, 0),
        };
        wave.path = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            wave.path[i] = Node("point" + i, root.transform).transform;
            wave.path[i].position = points[i];
        }
        return wave;
    }

    /// <summary>A level marker; its number is named levelText so that `show` tells it apart.</summary>
    static GameObject LevelMarker()
    {
        GameObject root = UI("UILvlPrefab", null, 100, 100);
        root.AddComponent<UILvlPrefab>().text = UI("levelText", root.transform, 100, 100).AddComponent<Text>();
        Placeholders.Fill(root);
        return root;
    }

    /// <summary>The HP bubble: sprite, and a world text (hpText) whose mesh renderer is `render`.</summary>
    static GameObject HpBubble()
    {
        GameObject root = new GameObject("Bubble");
        Bubble bubble = root.AddComponent<Bubble>();
        GameObject text = Node("hpText", root.transform);
        bubble.render = text.AddComponent<MeshRenderer>();
        bubble.text = text.AddComponent<TextMeshPro>();
        Placeholders.Fill(root);
        return root;
    }

    /// <summary>
    /// The support fighter, laid out like the player: weapons, muzzle, and a suck gun whose trigger
    /// (tag "suckGun") sits two levels under the gun, where sucked fish fly to.
    /// </summary>
    static GameObject Helper()
    {
        GameObject root = new GameObject("HelpPlayer");
        HelpPlayer helper = root.AddComponent<HelpPlayer>();
        Kinematic(root);
        GameObject gun = Node("suckFishGun", root.transform);
        gun.transform.localPosition = new Vector3(0, 0.5f, 0);
        helper.suckFishGun = gun;
        helper.suckRotateRoot = Node("suckRotateRoot", gun.transform).transform;
        helper.suckSpRenderArr = new SpriteRenderer[2];
        for (int i = 0; i < helper.suckSpRenderArr.Length; i++)
        {
            helper.suckSpRenderArr[i] = Node("beam" + i, helper.suckRotateRoot).AddComponent<SpriteRenderer>();
            helper.suckSpRenderArr[i].sprite = Placeholders.Sprite("beam");
        }
        SuckTrigger(gun.transform);
        gun.SetActive(false);
        GameObject shootPoint = Node("shootPoint", root.transform);
        shootPoint.transform.localPosition = new Vector3(0, 0.6f, 0);
        helper.shootPoint = shootPoint.transform;
        Placeholders.Fill(root);
        return root;
    }

    /// <summary>A moving trigger object: component, kinematic body and trigger circle on the root.</summary>
    static GameObject Body<T>(string name, float radius, string tag) where T : Component
    {
        GameObject root = new GameObject(name);
        root.AddComponent<T>();
        if (tag != null)
        {
            root.tag = tag;
        }
        Kinematic(root);
        Circle(root, radius);
        Placeholders.Fill(root);
        return root;
    }

    /// <summary>A world object: component on the root, an optional sprite child, the rest filled.</summary>
    static GameObject Plain<T>(string name, string sprite = null) where T : Component
    {
        GameObject root = new GameObject(name);
        root.AddComponent<T>();
        if (sprite != null)
        {
            Node(sprite, root.transform).AddComponent<SpriteRenderer>().sprite = Placeholders.Sprite(name);
        }
        Placeholders.Fill(root);
        return root;
    }

    /// <summary>A UI object: component on a RectTransform root, the rest filled.</summary>
    static GameObject Panel<T>(string name) where T : Component
    {
        GameObject root = UI(name, null, 100, 100);
        T component = root.AddComponent<T>();
        if (component is Image)
        {
            (component as Image).sprite = Placeholders.Sprite(name);
        }
        Placeholders.Fill(root);
        return root;
    }

    internal static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    internal static GameObject UI(string name, Transform parent, float width, float height)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        if (parent != null)
        {
            rect.SetParent(parent, false);
        }
        rect.sizeDelta = new Vector2(width, height);
        return go;
    }

    internal static CircleCollider2D Circle(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        return circle;
    }

    /// <summary>
    /// The suck gun's beam trigger, two levels under the gun (beam, suckTrigger), as the code that
    /// meets it expects.
    /// </summary>
    internal static void SuckTrigger(Transform gun)
    {
        GameObject trigger = Node("suckTrigger", Node("beam", gun).transform);
        trigger.tag = "suckGun";
        BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1.5f, 4);
        box.offset = new Vector2(0, 2);
    }

    /// <summary>Kinematic body, so the object's trigger colliders take part in contacts.</summary>
    internal static void Kinematic(GameObject go)
    {
        go.AddComponent<Rigidbody2D>().isKinematic = true;
    }
}
