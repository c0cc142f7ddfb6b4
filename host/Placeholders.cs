/*
 * Fills serialized UnityEngine.Object fields that are still empty, on components from the game's
 * own assembly, by reflecting over the public and [SerializeField] fields of each type and its
 * bases. Fill makes repeated passes over every MonoBehaviour under a root, handling each once,
 * until a pass finds none new, because filling can add components that need filling in turn. For a
 * single field, Make tries a cached blank asset first. Failing that, it tries the node named after
 * the field under the host, then under the root; for shared types, the host's own component or one
 * that existed before filling. Otherwise it makes a new child. FillAsset covers objects without a
 * hierarchy and fills asset fields only.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Gives every serialized reference that the scene or prefab builder left empty a placeholder, as
/// the scene and prefab files would hold one: a descendant named after the field, else an
/// existing component of the field's type (the game's own types and bodies, colliders, cameras),
/// else a new child named after the field carrying the type. Art is blank.
/// </summary>
public static class Placeholders
{
    /// <summary>Fields that must stay empty: set at run time, or a set value changes behaviour.</summary>
    static readonly HashSet<string> Skip = new HashSet<string>
    {
        "BaseFish.bubble", "BaseFish.zhangyu", "BaseFish.followPoint", "BaseFish.suckFishGun",
        "BaseFish.arrSpRender", "Bubble.target", "BuffMgr.helpPlayer", "BuffMgr.tempUIBuff",
        "FishTrigger.suckFishGun", "Fish_nianyu.nianyuBubble", "Fishbone.target", "HelpPlayer.target",
        "HomePanel.preUILvlPrefab", "HomePanel.curUILvlPrefab", "HomePanel.nextUILvlPrefab",
        "EventPermeate.target", "FishMgr.fishReadyGo",
    };

    const int DefaultAssetArrayLength = 13;
    const int DefaultPartArrayLength = 4;

    /// <summary>
    /// Blank assets are cached by name, so every Sprite("coin") call returns the same sprite.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    static readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
    static readonly Assembly game = typeof(BaseFish).Assembly;

    /// <summary>A blank sprite, one per name.</summary>
    public static Sprite Sprite(string name)
    {
        Sprite sprite;
        // Unity's overloaded equality makes a destroyed cached sprite compare equal to null, so it
        // is replaced rather than returned.
        if (!sprites.TryGetValue(name, out sprite) || sprite == null)
        {
            sprite = new Sprite();
            sprite.name = name;
            sprites[name] = sprite;
        }
        return sprite;
    }

    /// <summary>A blank texture, one per name.</summary>
    public static Texture Texture(string name)
    {
        Texture texture;
        if (!textures.TryGetValue(name, out texture) || texture == null)
        {
            texture = new Texture();
            texture.name = name;
            textures[name] = texture;
        }
        return texture;
    }

    public static void Fill(GameObject root)
    {
        Fill(root, null);
    }

    /// <summary>
    /// Fills every component of the game's own types in root's hierarchy, including those the
    /// filling adds. New parts of a component on root go under partsParent when it is given.
    /// </summary>
    public static void Fill(GameObject root, Transform partsParent)
    {
        // A snapshot taken before any filling: the shared-component lookup in Make offers only
        // components that existed at this point.
        List<Component> before = new List<Component>(root.GetComponentsInChildren<Component>(true));
        HashSet<Component> done = new HashSet<Component>();
        bool more = true;
        while (more)
        {
            more = false;
            // Queried anew on each pass, inactive objects included, so components added by earlier
            // passes are picked up.
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Library components such as Image or Button are left as found; done.Add makes
                // each game component count once.
                if (behaviour.GetType().Assembly != game || !done.Add(behaviour))
                {
                    continue;
                }
                // Only components on root itself use partsParent; a FishComFunc on a fish root
                // thus gets its new children under beHit.
                Transform parent = behaviour.gameObject == root && partsParent != null ? partsParent : behaviour.transform;
                FillFields(behaviour, behaviour.gameObject, parent, root, before);
                // Filling may have added new game components, so another pass follows; the loop
                // ends on a pass that fills nothing.
                more = true;
            }
        }
    }

    /// <summary>Fills the asset fields (sprites, textures, sprite arrays) of an asset such as ResRefMgr.</summary>
    public static void FillAsset(Object asset)
    {
        FillFields(asset, null, null, null, null);
    }

    static void FillFields(Object target, GameObject host, Transform parent, GameObject root, List<Component> before)
    {
        foreach (FieldInfo field in SerializedFields(target.GetType()))
        {
            // The key uses the declaring class, so an entry such as BaseFish.bubble also skips
            // that field on every subclass of BaseFish.
            if (Skip.Contains(field.DeclaringType.Name + "." + field.Name))
            {
                continue;
            }
            Type type = field.FieldType;
            // Only arrays of UnityEngine.Object elements are handled; other arrays and plain
            // values are never touched.
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                Array old = (Array)field.GetValue(target);
                // A non-empty array is kept whole, even when some of its elements are null.
                if (old != null && old.Length > 0)
                {
                    continue;
                }
                Type element = type.GetElementType();
                int length = IsAsset(element) ? DefaultAssetArrayLength : DefaultPartArrayLength;
                if (host == null && !IsAsset(element))
                {
                    continue;
                }
                Array array = Array.CreateInstance(element, length);
                for (int i = 0; i < length; i++)
                {
                    // Elements are named after the field plus index, e.g. path0 to path3 for a
                    // field named path; before is null, so each element is a new child or a cached
                    // asset, never a reused node.
                    Object item = Make(element, field.Name + i, host, parent, root, null);
                    array.SetValue(item, i);
                    // For i = 0 a created object lands at x = 40 under a UI parent or 0.1
                    // otherwise; i = 3 lands at 160 or 0.4. Assets have no transform and are not
                    // moved.
                    Transform t = item is GameObject ? ((GameObject)item).transform : item is Component ? ((Component)item).transform : null;
                    if (t != null)
                    {
                        // Spread out, so paths and fly-in offsets are not all at one point.
                        t.localPosition = new Vector3((i + 1) * (t is RectTransform ? 40f : 0.1f), 0, 0);
                    }
                }
                field.SetValue(target, array);
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                // Unity's equality treats a destroyed object like an empty field, so it gets
                // replaced.
                Object old = field.GetValue(target) as Object;
                if (old != null)
                {
                    continue;
                }
                // Without a host, as in FillAsset, only asset types are filled.
                if (host == null && !IsAsset(type))
                {
                    continue;
                }
                Object value = Make(type, field.Name, host, parent, root, before);
                // Make returns null for types it cannot build and for a Transform field the node's
                // transform does not fit; the field then stays empty.
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>Public or [SerializeField] instance fields, base classes included.</summary>
    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // The walk stops below MonoBehaviour, ScriptableObject and Object, so Unity's own
        // base-class fields are never filled.
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly and [NonSerialized] fields are skipped; static fields never appear
                // because only instance fields are requested.
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                {
                    yield return field;
                }
            }
        }
    }

    static bool IsAsset(Type type)
    {
        return typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type)
            || typeof(Material).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type);
    }

    /// <summary>Types that one object shares with its parts rather than each part having its own.</summary>
    static bool IsShared(Type type)
    {
        // A field of one of these types takes an existing component before a new child is made, so
        // a BaseFish field on a part can resolve to the fish's own BaseFish.
        return type.Assembly == game || typeof(Rigidbody2D).IsAssignableFrom(type) || typeof(Rigidbody).IsAssignableFrom(type)
            || typeof(Collider2D).IsAssignableFrom(type) || typeof(Camera).IsAssignableFrom(type)
            || typeof(Canvas).IsAssignableFrom(type) || typeof(AudioSource).IsAssignableFrom(type);
    }

    static Object Make(Type type, string name, GameObject host, Transform parent, GameObject root, List<Component> before)
    {
        if (typeof(Sprite).IsAssignableFrom(type))
        {
            return Sprite(name);
        }
        if (typeof(Texture).IsAssignableFrom(type))
        {
            return Texture(name);
        }
        if (typeof(Material).IsAssignableFrom(type))
        {
            // Unlike sprites and textures, materials are not cached: each call makes a new one.
            Material material = new Material();
            material.name = name;
            return material;
        }
        if (typeof(AudioClip).IsAssignableFrom(type))
        {
            return HeadlessPlayer.NewClip(name, 1);
        }
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return null;
        }

        // Name and shared lookups run only for single fields reached from Fill; array elements and
        // FillAsset skip them.
        if (before != null)
        {
            // The host's subtree is searched before the whole root, so the nearest node with the
            // field's name wins.
            Transform named = FindNamed(host.transform, name);
            if (named == null)
            {
                named = FindNamed(root.transform, name);
            }
            if (named != null)
            {
                return As(named.gameObject, type, name);
            }
            if (IsShared(type))
            {
                // The host is read at call time, unlike the snapshot, so a component added there
                // during this fill is found too.
                Component own = host.GetComponent(type);
                if (own != null)
                {
                    return own;
                }
                // Otherwise the first match in the snapshot is used; the snapshot lists the root
                // first and then its descendants depth first.
                foreach (Component c in before)
                {
                    if (c != null && type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
        }

        // Under a UI parent the new child gets a RectTransform, so it stays part of the UI layout.
        bool ui = parent is RectTransform;
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        return As(go, type, name);
    }

    /// <summary>The object as the field's type, adding the component when it is missing.</summary>
    static Object As(GameObject go, Type type, string name)
    {
        if (type == typeof(GameObject))
        {
            return go;
        }
        if (typeof(Transform).IsAssignableFrom(type))
        {
            // A Transform field takes the object's own transform only if it fits the field's type;
            // a RectTransform field on a plain node gets null.
            return type.IsInstanceOfType(go.transform) ? go.transform : null;
        }
        // An existing component is reused, so a node named after the field keeps what Wire or a
        // builder put on it.
        Component existing = go.GetComponent(type);
        if (existing != null)
        {
            return existing;
        }
        Type concrete = type;
        // Base field types get a concrete component: CircleCollider2D, SpriteRenderer, Image or
        // Button.
        if (type == typeof(Collider2D))
        {
            concrete = typeof(CircleCollider2D);
        }
        else if (type == typeof(Renderer))
        {
            concrete = typeof(SpriteRenderer);
        }
        else if (type == typeof(Graphic) || type == typeof(MaskableGraphic))
        {
            concrete = typeof(Image);
        }
        else if (type == typeof(Selectable))
        {
            concrete = typeof(Button);
        }
        else if (type == typeof(FishComFunc))
        {
            return null;
        }

        // A Button needs an Image as its target graphic; an Image already on the node is reused
        // with its sprite unchanged.
        if (concrete == typeof(Button))
        {
            Image image = go.GetComponent<Image>();
            if (image == null)
            {
                image = go.AddComponent<Image>();
                image.sprite = Sprite(name);
            }
            Button button = go.AddComponent<Button>();
            button.targetGraphic = image;
            return button;
        }
        if (concrete == typeof(TextMeshPro) && go.GetComponent<MeshRenderer>() == null)
        {
            go.AddComponent<MeshRenderer>();
        }
        Component component = go.AddComponent(concrete);
        // New images and sprite renderers get a blank sprite named after the field; new 2D
        // colliders become triggers.
        if (component is Image)
        {
            ((Image)component).sprite = Sprite(name);
        }
        else if (component is SpriteRenderer)
        {
            ((SpriteRenderer)component).sprite = Sprite(name);
        }
        else if (component is Collider2D)
        {
            ((Collider2D)component).isTrigger = true;
        }
        return component;
    }

    /// <summary>The first descendant (or the object itself) with that name, inactive ones included.</summary>
    public static Transform FindNamed(Transform t, string name)
    {
        // GetComponentsInChildren lists the transform itself first and then its descendants depth
        // first, inactive ones included; the first name match in that order is returned, or null
        // when none matches.
        foreach (Transform each in t.GetComponentsInChildren<Transform>(true))
        {
            if (each.name == name)
            {
                return each;
            }
        }
        return null;
    }
}
