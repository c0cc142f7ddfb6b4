//和tag相同
public enum GameLayerMaskType
{
    /// <summary>
    /// Numbering starts at 1, so main is 2 and SELFAD is 12.
    /// </summary>
    loading = 1,
    main,
    POPUP1,
    POPUP2,
    POPUP3,
    POPUP4,
    POPUP5,
    POPUP6,
    POPUP7,
    POPUP8,
    POPUP9,
    SELFAD
}
