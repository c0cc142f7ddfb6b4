/// <summary>
/// Values follow declaration order: Empty is 0 and kun is 20. Inserting a member earlier shifts
/// every value after it.
/// </summary>
public enum FishName
{
                          Empty,
                          ciqiu,
                          dayan,
                          jianci,
                          haixing,
                          jianya,
                          citun, // 刺豚
             dengyu, // 灯鱼
             sanjiao, // 三角形
             taiyang, // 太阳鱼
             bianyu, // 扁鱼
             pangyu, // 胖鱼
             xiaociyu, //小刺鱼
           datou, // 大头鱼
           tiaowenyu, // 条纹鱼

             haima, // 海马
             numuyu, // 母鱼
             zhangyu, // 章鱼
             pangxie, // 螃蟹
             haiyu, //海鱼
             kun, //鲲。 //20
             shayu, // 所有的秀鱼合在一起 沙鱼
             nianyu, // 年年有余

             sanyu, // 伞鱼
}
