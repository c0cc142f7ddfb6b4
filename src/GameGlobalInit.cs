/*
 * Sets up the game's global settings once: the language, the publisher channel, in-app purchase
 * registration and the per-platform ad keys kept in DDGlobalData. A static flag makes any later
 * call to Init return at once.
 */
using RENLAVO;
using UnityEngine;

/// <summary>
/// 项目的全局数据会在这里初始化一次
/// </summary>
public class GameGlobalInit
{
    private static bool sIsInited = false;
    public static void Init()
    {
        if (sIsInited)
            return;

        DDLang.SetLangType(DDLang.LangType.cn);//语言设置为中文
        sIsInited = true;
        DDGlobalData.PUBLISHER_TYPE = DDGlobalData.enumPUBLISHER_TYPE.GT7;//编译时的广告渠道设置
        //初始化IAP，包括内购、广告信息的初始化
        DDIap.sInstance.RegComsumable可消耗("item01");
        DDIap.sInstance.pGlobalAppNum = 9999;
        DDIap.sInstance.Init();

        DDGlobalData.APPSTORE_URL = "xxxxxxxxxx";
        DDGlobalData.ANDROID_ADMOB_APPID = "xxxxxxxxxx";
        DDGlobalData.ANDROID_ADMOB_BANNER = "xxxxxxxxxx";
        DDGlobalData.ANDROID_ADMOB_PAGE = "xxxxxxxxxx";
        DDGlobalData.ANDROID_ADMOB_REWARD_VIDEO = "xxxxxxxxxx";

        DDGlobalData.IOS_ADMOB_APPID = "xxxxxxxxxx";
        DDGlobalData.IOS_ADMOB_BANNER = "xxxxxxxxxx";
        DDGlobalData.IOS_ADMOB_PAGE = "xxxxxxxxxx";
        DDGlobalData.IOS_ADMOB_REWARD_VIDEO = "xxxxxxxxxx";


        DDGlobalData.ANDROID_FACEBOOK_BANNER_KEY = "xxxxxxxxxx";//安装好脸书广告插件之后才可以编译
        DDGlobalData.ANDROID_FACEBOOK_PAGE_KEY = "xxxxxxxxxx";//安装好脸书广告插件之后才可以编译
        DDGlobalData.IOS_FACEBOOK_BANNER_KEY = "xxxxxxxxxx";//安装好脸书广告插件之后才可以编译
        DDGlobalData.IOS_FACEBOOK_PAGE_KEY = "xxxxxxxxxx";//安装好脸书广告插件之后才可以编译


        // Reads DDAd.sInstance only after every ad key above is assigned, so anything that access
        // triggers sees the keys; the local value is discarded.
        DDAd ignore = DDAd.sInstance;
    }
}
