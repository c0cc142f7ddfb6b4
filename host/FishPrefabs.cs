/*
 * Builds one fish prefab per row of the Fishes table and stores it in the ResRefMgr field named
 * after the row's FishName, which is found by reflection. BuildFish creates the root with
 * BaseFish, the row's FishComFunc and a kinematic body, then the huge → SizeAngleTrigger → beHit
 * chain. It then runs the row's optional extra builder, and only after that calls
 * Placeholders.Fill with beHit as the parts parent. Because of that order, Fill finds the nodes
 * the extra made by name, and it skips fields the extra already set. Two parts that exist only
 * after Fill are switched off last, so they start hidden.
 */
using System;
using UnityEngine;

/// <summary>
/// The fish prefabs of ResRefMgr: root (BaseFish, the fish's own FishComFunc, kinematic body) →
/// huge → SizeAngleTrigger (trigger collider tagged "fish", FishTrigger) → beHit → the parts.
/// The trigger sits exactly two levels under the root, as the crab and the suck gun expect.
/// </summary>
public static partial class Prefabs
{
    struct FishKind
    {
        /// <summary>
        /// Used both as the root's GameObject name and as the name of the ResRefMgr field the
        /// prefab is written to, so it must match a public field there.
        /// </summary>
        public FishName name;
        public FishFunction function;
        /// <summary>
        /// Added to the root with AddComponent(Type) and then cast to FishComFunc, so it must
        /// derive from FishComFunc or the cast throws.
        /// </summary>
        public Type comFunc;
        public float radius;
        /// <summary>
        /// Optional builder for kind-specific parts, called with the fish and its beHit node.
        /// </summary>
        public Action<BaseFish, Transform> extra;

        public FishKind(FishName name, FishFunction function, Type comFunc, float radius, Action<BaseFish, Transform> extra = null)
        {
            this.name = name;
            this.function = function;
            this.comFunc = comFunc;
            this.radius = radius;
            this.extra = extra;
        }
    }

    /// <summary>
    /// Rows are written in order, so a FishName repeated in this table leaves only the last row's
    /// prefab in its field.
    /// </summary>
    static readonly FishKind[] Fishes =
    {
        new FishKind(FishName.ciqiu, FishFunction.Normal, typeof(Fish_ciqiu), 0.9f),
        new FishKind(FishName.dayan, FishFunction.Normal, typeof(Fish_dayan), 0.9f),
        new FishKind(FishName.haiyu, FishFunction.Normal, typeof(Fish_haiyu), 0.75f),
        new FishKind(FishName.numuyu, FishFunction.AddSpeed, typeof(Fish_numuyu), 0.8f, NumuyuOutline),
        new FishKind(FishName.nianyu, FishFunction.SlowDown, typeof(Fish_nianyu), 1f),
        new FishKind(FishName.haixing, FishFunction.SplitThree, typeof(Fish_haixing), 0.8f),
        new FishKind(FishName.bianyu, FishFunction.SplitThree, typeof(Fish_bianyu), 0.5f),
        new FishKind(FishName.kun, FishFunction.SelfHealing, typeof(Fish_Kun), 1.25f),
        new FishKind(FishName.haima, FishFunction.Shoot, typeof(Fish_haima), 0.9f),
        new FishKind(FishName.sanjiao, FishFunction.Shoot, typeof(Fish_sanjiao), 1f),
        new FishKind(FishName.zhangyu, FishFunction.Adsorption, typeof(Fish_zhangyu), 1f, ZhangyuGrab),
        new FishKind(FishName.datou, FishFunction.CureOther, typeof(Fish_datou), 0.75f),
        new FishKind(FishName.pangyu, FishFunction.SelfDestruct, typeof(Fish_pangyu), 0.8f),
        new FishKind(FishName.citun, FishFunction.SelfDestruct, typeof(Fish_citun), 0.8f),
        new FishKind(FishName.pangxie, FishFunction.Collision, typeof(Fish_pangxie), 0.75f, PangxiePush),
        new FishKind(FishName.jianci, FishFunction.Swell, typeof(Fish_jianci), 0.8f),
        new FishKind(FishName.taiyang, FishFunction.Swell, typeof(Fish_taiyang), 0.8f),
        new FishKind(FishName.tiaowenyu, FishFunction.ProtectiveCover, typeof(Fish_tiaowenyu), 1f, TiaowenyuCover),
        new FishKind(FishName.dengyu, FishFunction.Track, typeof(Fish_dengyu), 1f),
    };

    static void BuildFishes(ResRefMgr res)
    {
        foreach (FishKind kind in Fishes)
        {
            // GetField without binding flags finds only public fields; for a name with no such
            // field it returns null and SetValue throws.
            typeof(ResRefMgr).GetField(kind.name.ToString()).SetValue(res, BuildFish(kind));
        }
    }

    static BaseFish BuildFish(FishKind kind)
    {
        GameObject root = new GameObject(kind.name.ToString());
        BaseFish fish = root.AddComponent<BaseFish>();
        fish.comFunc = (FishComFunc)root.AddComponent(kind.comFunc);
        fish.name = kind.name;
        fish.function = kind.function;
        Kinematic(root);

        // The trigger is a child of huge, which is a child of root, giving the two-level depth the
        // summary describes.
        fish.huge = Node("huge", root.transform).transform;
        GameObject trigger = Node("SizeAngleTrigger", fish.huge);
        trigger.tag = "fish";
        Circle(trigger, kind.radius);
        trigger.AddComponent<FishTrigger>().self = fish;
        fish.SizeAngleTrigger = trigger.transform;
        fish.beHit = Node("beHit", trigger.transform).transform;

        if (kind.extra != null)
        {
            // Running before Fill means the fields set here are already non-null and Fill leaves
            // them, and the nodes made here are found by name instead of duplicated.
            kind.extra(fish, fish.beHit);
        }
        // Only parts for components on the root itself, such as BaseFish and the FishComFunc, go
        // under beHit; components deeper down keep their parts under their own objects.
        Placeholders.Fill(root, fish.beHit);

        // By now Fill has given Fish_datou.line a value, and has found protectedCoverNode by the
        // name TiaowenyuCover gave it; both are switched off so the prefab starts without them.
        Fish_datou datou = root.GetComponent<Fish_datou>();
        if (datou != null)
        {
            datou.line.gameObject.SetActive(false);
        }
        Fish_tiaowenyu tiaowenyu = root.GetComponent<Fish_tiaowenyu>();
        if (tiaowenyu != null)
        {
            tiaowenyu.protectedCoverNode.gameObject.SetActive(false);
        }
        return fish;
    }

    /// <summary>The speed-up outline: named "outline" so the hit flash leaves it alone; starts clear.</summary>
    static void NumuyuOutline(BaseFish fish, Transform parts)
    {
        SpriteRenderer outline = Node("outline", parts).AddComponent<SpriteRenderer>();
        outline.sprite = Placeholders.Sprite("outline");
        outline.color = new Color(1, 1, 1, 0);
        // Set directly, so Fill skips this field rather than making a second outline child.
        fish.GetComponent<Fish_numuyu>().outLineSp = outline;
    }

    /// <summary>A wider trigger that grabs other fish, and five grab points around the body.</summary>
    static void ZhangyuGrab(BaseFish fish, Transform parts)
    {
        Fish_zhangyu zhangyu = fish.GetComponent<Fish_zhangyu>();
        // Hangs under SizeAngleTrigger, beside beHit, with radius 1.6 against the body's 1, so
        // other fish meet it before the body.
        GameObject grab = Node("ZhangyuTrigger", fish.SizeAngleTrigger);
        Circle(grab, 1.6f);
        grab.AddComponent<ZhangyuTrigger>().zhangyu = zhangyu;
        Transform[] points = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            points[i] = Node("point" + (i + 1), parts).transform;
            // Five points evenly spaced on a circle of radius 1.2: i = 0 gives (1.2, 0); i = 1
            // gives 72° and about (0.37, 1.14).
            float angle = (float)(Math.PI * 2 * i / 5);
            points[i].localPosition = new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0) * 1.2f;
        }
        zhangyu.point1 = points[0];
        zhangyu.point2 = points[1];
        zhangyu.point3 = points[2];
        zhangyu.point4 = points[3];
        zhangyu.point5 = points[4];
    }

    /// <summary>A trigger a little wider than the body that pushes other fish away.</summary>
    static void PangxiePush(BaseFish fish, Transform parts)
    {
        GameObject push = Node("PangXieTrigger", fish.SizeAngleTrigger);
        // Radius 1 against the 0.75 of this fish's own body trigger from its table row.
        Circle(push, 1f);
        PangXieTrigger trigger = push.AddComponent<PangXieTrigger>();
        trigger.self = fish;
        trigger.pangxie = fish.GetComponent<Fish_pangxie>();
    }

    /// <summary>The shield: a node (hidden) holding the cover sprite with its trigger that eats net bullets.</summary>
    static void TiaowenyuCover(BaseFish fish, Transform parts)
    {
        // No field is set here; Fill assigns protectedCoverNode by finding this node under its
        // name.
        GameObject node = Node("protectedCoverNode", parts);
        GameObject cover = Node("protectedCover", node.transform);
        cover.AddComponent<SpriteRenderer>().sprite = Placeholders.Sprite("protectedCover");
        Circle(cover, 1.3f);
        cover.AddComponent<ProtectCoverTrigger>();
    }
}
