/*
 * Base class of empty virtual hooks that BaseFish calls: SettingSortLayer in SetData, ChangeColor
 * on a colour change, EnterGameInit on entry, and Death and ExitGame on removal. Fish-specific
 * subclasses override what they need.
 */
using UnityEngine;
using DG.Tweening;
//每条鱼共有的功能  
public class FishComFunc : MonoBehaviour {
    
    public FishComFunc()
    {

    }

    //设置图层
    public virtual void SettingSortLayer()
    {

    }
    //改变颜色
    public virtual void ChangeColor()
    {

    }
    //进入游戏时初始化参数
    public virtual void EnterGameInit()
    {

    }

    public virtual void RunOnce()
    {

    }

    public virtual void Death()
    {

    }

    public virtual void ExitGame()
    {

    }
}
