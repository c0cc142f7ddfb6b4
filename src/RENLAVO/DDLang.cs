namespace RENLAVO
{
    /// <summary>
    /// 框架语言. The game's own language switch is GamePref.CN; this one is only set.
    /// </summary>
    public static class DDLang
    {
        public enum LangType
        {
            cn,
        }

        static LangType sLangType = LangType.cn;

        public static void SetLangType(LangType type)
        {
            sLangType = type;
        }
    }
}
