/*
 * Builds the two scenes in code when HeadlessPlayer asks for them by name, after Register has
 * mapped "loading" to BuildLoading and "main" to BuildMain. Each builder makes an orthographic
 * camera and a world-space canvas sized so that UI pixels and world units line up. It then creates
 * the objects, sets component references directly, and calls Placeholders.Fill on the canvas,
 * player and manager objects. BuildMain gets the player from BuildPlayer, which links GamePlayer
 * and its helper components to each other, and then hands that player, the camera and the canvas
 * parts made earlier in the same call to the managers.
 */
using RENLAVO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code, as the scene files would hold them: "loading" (progress bar and
/// GameStoveAI) and "main" (camera, background, canvas, managers, player, JMR).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// At 720x1280 pixels and a canvas scale of 0.01, the screen covers 7.2 by 12.8 world units,
    /// which is what the camera's orthographicSize of 6.4 shows vertically.
    /// </summary>
    public const int ScreenWidth = 720;
    public const int ScreenHeight = 1280;

    public static void Register()
    {
        HeadlessPlayer.RegisterScene("loading", BuildLoading);
        HeadlessPlayer.RegisterScene("main", BuildMain);
    }

    static void BuildLoading()
    {
        NewCamera();
        Transform canvas = NewCanvas();

        GameObject stove = NewUI("GameStove", canvas);
        GameObject bar = NewUI("ProgressBar", stove.transform);
        Image image = bar.AddComponent<Image>();
        // The bar starts empty, so show reports 0% until fillAmount changes.
        image.fillAmount = 0;

        // GameStoveAI sits on the canvas itself, not on the stove node, and is given the stove and
        // bar transforms directly.
        GameStoveAI ai = canvas.gameObject.AddComponent<GameStoveAI>();
        ai.mGameStove = stove.transform;
        ai.mProgressBar = bar.transform;
        Placeholders.Fill(canvas.gameObject);
    }

    static void BuildMain()
    {
        Camera camera = NewCamera();

        // Background, drawn behind everything; its sprite must be one of ResRefMgr.bg.
        GameObject background = new GameObject("Background");
        SpriteRenderer bgRenderer = background.AddComponent<SpriteRenderer>();
        bgRenderer.sprite = Resources.Load<ResRefMgr>("Config/ResRefMgr").bg[0];
        // The sprites made in this file use sorting orders 8 to 13, so -1000 stays below all of
        // them.
        bgRenderer.sortingOrder = -1000;

        // Canvas: the full-screen finger mask under the panels, then normal and pop layers, then the
        // tutorial objects on top.
        Transform canvas = NewCanvas();
        GameObject maskObject = NewUI("fingerMask", canvas);
        Image fingerMask = maskObject.AddComponent<Image>();
        // Fully transparent and not a raycast target, so the mask is invisible at the start and
        // doesn't block clicks on the panels.
        fingerMask.color = new Color(0, 0, 0, 0);
        fingerMask.raycastTarget = false;
        // Sibling order sets the canvas's drawing order: mask, normal, pop, playerImage, guide,
        // and finger last, on top.
        Transform normal = NewUI("normal", canvas).transform;
        Transform pop = NewUI("pop", canvas).transform;

        GameObject playerImageObject = NewUI("playerImage", canvas);
        Image playerImage = playerImageObject.AddComponent<Image>();
        // The Button makes playerImage a target for the click command. Since the object starts
        // inactive, click reports it as not visible until something activates it.
        playerImageObject.AddComponent<Button>();
        ((RectTransform)playerImageObject.transform).sizeDelta = new Vector2(120, 120);
        playerImageObject.SetActive(false);

        // Guide: a dark full-screen mask carrying the EventPermeate that passes input to the
        // target only, with a highlight child placed over the target.
        GameObject guideObject = NewUI("guide", canvas);
        // 60% black dims the screen. The highlight child below is not a raycast target, so input
        // over it still reaches the mask's EventPermeate.
        guideObject.AddComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        Guide guide = guideObject.AddComponent<Guide>();
        guide.eventPermeate = guideObject.AddComponent<EventPermeate>();
        GameObject highlight = NewUI("highlight", guideObject.transform);
        highlight.AddComponent<Image>().raycastTarget = false;
        guide.highlight = (RectTransform)highlight.transform;
        guideObject.SetActive(false);

        GameObject fingerObject = NewUI("finger", canvas);
        // Not a raycast target, so the finger never blocks the click it points at.
        fingerObject.AddComponent<Image>().raycastTarget = false;
        ((RectTransform)fingerObject.transform).sizeDelta = new Vector2(100, 100);
        GuideFinger finger = fingerObject.AddComponent<GuideFinger>();
        fingerObject.SetActive(false);
        Placeholders.Fill(canvas.gameObject);

        GameObject eventSystem = new GameObject("EventSystem");
        // Unity UI dispatches pointer events to buttons only when the scene holds an EventSystem.
        eventSystem.AddComponent<EventSystem>();

        // The player is built before GameMgr so that its reference can be assigned to GameMgr just
        // below.
        GamePlayer player = BuildPlayer();

        GameObject gameMgrObject = new GameObject("GameMgr");
        GameMgr gameMgr = gameMgrObject.AddComponent<GameMgr>();
        gameMgr.gameCamera = camera;
        gameMgr.player = player;
        gameMgr.fingerMask = fingerMask;
        gameMgr.bgSprender = bgRenderer;
        GameObject seed = new GameObject("pathMoveRandomSeed");
        seed.transform.SetParent(gameMgrObject.transform, false);
        // A child of GameMgr at local (3, 5, 0); GameMgr's object keeps its default position at
        // the origin, so the world position is the same.
        seed.transform.localPosition = new Vector3(3, 5, 0);
        gameMgr.pathMoveRandomSeed = seed.transform;
        Placeholders.Fill(gameMgrObject);

        GameObject uiMgrObject = new GameObject("UIMgr");
        UIMgr uiMgr = uiMgrObject.AddComponent<UIMgr>();
        uiMgr.canvas = canvas;
        uiMgr.normal = normal;
        uiMgr.pop = pop;
        uiMgr.finger = finger;
        uiMgr.playerImage = playerImage;
        uiMgr.guide = guide;
        Placeholders.Fill(uiMgrObject);

        GameObject fishMgrObject = new GameObject("FishMgr");
        FishMgr fishMgr = fishMgrObject.AddComponent<FishMgr>();
        fishMgr.firstAncestor = Prefabs.Node("firstAncestor", fishMgrObject.transform).transform;
        fishMgr.fishChild = Prefabs.Node("fishChild", fishMgrObject.transform).transform;
        fishMgr.recycling = Prefabs.Node("recycling", fishMgrObject.transform).transform;
        fishMgr.pathNode = Prefabs.Node("pathNode", fishMgrObject.transform).transform;
        Placeholders.Fill(fishMgrObject);

        GameObject bubbleMgrObject = new GameObject("BubbleMgr");
        bubbleMgrObject.AddComponent<BubbleMgr>();
        Placeholders.Fill(bubbleMgrObject);

        // BuffMgr.helpPlayer stays empty (Placeholders skips it): a set value stops the helper from
        // ever spawning.
        GameObject buffMgrObject = new GameObject("BuffMgr");
        buffMgrObject.AddComponent<BuffMgr>();
        Placeholders.Fill(buffMgrObject);

        GameObject jmr = new GameObject("JMR");
        // JMR is created last and gets no references and no Fill call.
        jmr.AddComponent<JMR>();
    }

    /// <summary>
    /// The player: root with GamePlayer, GamePlayerControl, GamePlayerShootBullet and a kinematic
    /// body; children for body, weapons, muzzle, cover, slow-down bubble, suck gun and triggers.
    /// </summary>
    static GamePlayer BuildPlayer()
    {
        GameObject root = new GameObject("Player");
        // One world unit below the centre of the 12.8-unit-tall view.
        root.transform.position = new Vector3(0, -1, 0);
        GamePlayer player = root.AddComponent<GamePlayer>();
        GamePlayerControl control = root.AddComponent<GamePlayerControl>();
        GamePlayerShootBullet shoot = root.AddComponent<GamePlayerShootBullet>();
        Prefabs.Kinematic(root);

        player.gamePlayerControl = control;
        player.gamePlayerShootBullet = shoot;
        // The references run both ways: GamePlayer holds the control and shoot components, and
        // each of them holds the player.
        control.player = player;
        shoot.player = player;

        // Sorting orders stack the player's parts: beams 8 and 9 behind the body at 10, weapons at
        // 11, cover at 12 and the slow-down bubble at 13.
        player.bodySprender = NewSprite("body", root.transform, 10);
        player.normalWeapon = NewSprite("normalWeapon", root.transform, 11).gameObject;
        player.laserWeapon = NewSprite("laserWeapon", root.transform, 11).gameObject;
        player.suckWeapon = NewSprite("suckWeapon", root.transform, 11).gameObject;
        player.weaponSp = player.normalWeapon.GetComponent<SpriteRenderer>();

        GameObject shootPoint = Prefabs.Node("shootPoint", root.transform);
        // The muzzle sits 0.6 units above the player's origin, just beyond the suck gun at 0.5.
        shootPoint.transform.localPosition = new Vector3(0, 0.6f, 0);
        shoot.shootPoint = shootPoint.transform;

        // Cover: each of the four sprites sits inside its own parent, which the cover moves.
        GameObject cover = Prefabs.Node("protectiveCoverRoot", root.transform);
        ProtectiveCoverRoot coverRoot = cover.AddComponent<ProtectiveCoverRoot>();
        coverRoot.sprenderUp = NewSprite("sprite", Prefabs.Node("up", cover.transform).transform, 12);
        coverRoot.sprenderDown = NewSprite("sprite", Prefabs.Node("down", cover.transform).transform, 12);
        coverRoot.sprenderLeft = NewSprite("sprite", Prefabs.Node("left", cover.transform).transform, 12);
        coverRoot.sprenderRight = NewSprite("sprite", Prefabs.Node("right", cover.transform).transform, 12);
        // The cover, slow-down bubble, suck gun and buff trigger all start inactive; the weapons
        // and the hitbox stay active.
        cover.SetActive(false);
        player.protectiveCoverRoot = coverRoot;

        GameObject slowdownBubble = NewSprite("slowdownBubble", root.transform, 13).gameObject;
        slowdownBubble.SetActive(false);
        player.slowdownBubble = slowdownBubble;

        // Suck gun: sucked fish fly to the gun's transform, which is the collider's parent's parent.
        GameObject gun = Prefabs.Node("suckFishGun", root.transform);
        gun.transform.localPosition = new Vector3(0, 0.5f, 0);
        GameObject rotateRoot = Prefabs.Node("suckRotateRoot", gun.transform);
        player.suckRotateRoot = rotateRoot.transform;
        player.suckSpRenderArr = new SpriteRenderer[]
        {
            NewSprite("beam0", rotateRoot.transform, 9),
            NewSprite("beam1", rotateRoot.transform, 8),
        };
        Prefabs.SuckTrigger(gun.transform);
        gun.SetActive(false);
        player.suckFishGun = gun;

        GameObject buffTrigger = Prefabs.Node("buffTrigger", root.transform);
        // The buff trigger's radius of 0.6 is larger than the hitbox's 0.35.
        Prefabs.Circle(buffTrigger, 0.6f);
        buffTrigger.AddComponent<GamePlayerBuffTrigger>().player = player;
        buffTrigger.SetActive(false);
        player.buffTrigger = buffTrigger;

        GameObject hitbox = Prefabs.Node("hitbox", root.transform);
        Prefabs.Circle(hitbox, 0.35f);
        hitbox.AddComponent<GamePlayerDeathTrigger>().player = player;

        player.buffPs = Prefabs.Node("buffPs", root.transform).AddComponent<ParticleSystem>();

        Placeholders.Fill(root);
        return player;
    }

    static Camera NewCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        // At z = -10 the camera sits in front of the sprites and canvas, which are at z = 0.
        go.transform.position = new Vector3(0, 0, -10);
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        // Half the visible height: 12.8 world units, which is 1280 UI pixels at the canvas's 0.01
        // scale.
        camera.orthographicSize = 6.4f;
        return camera;
    }

    /// <summary>
    /// A world-space canvas at the origin, 720x1280 UI pixels scaled 0.01, so one UI pixel is one
    /// hundredth of a world unit and UI and world positions agree.
    /// </summary>
    static Transform NewCanvas()
    {
        // Created with a RectTransform so the cast below succeeds and sizeDelta can be set.
        GameObject go = new GameObject("Canvas", typeof(RectTransform));
        go.AddComponent<Canvas>();
        RectTransform rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2(ScreenWidth, ScreenHeight);
        rect.position = Vector3.zero;
        rect.localScale = Vector3.one * 0.01f;
        return rect;
    }

    /// <summary>A full-screen UI node centred in its parent.</summary>
    static GameObject NewUI(string name, Transform parent)
    {
        return Prefabs.UI(name, parent, ScreenWidth, ScreenHeight);
    }

    static SpriteRenderer NewSprite(string name, Transform parent, int order)
    {
        SpriteRenderer renderer = Prefabs.Node(name, parent).AddComponent<SpriteRenderer>();
        // The sprite is looked up by the node's name, so the four cover sprites, all named
        // "sprite", use the same key.
        renderer.sprite = Placeholders.Sprite(name);
        renderer.sortingOrder = order;
        return renderer;
    }
}
