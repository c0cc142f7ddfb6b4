/*
 * Flies a pooled coin sprite from a world point to a UI transform along a curved path in one
 * second, then returns it to GamePool. The overload that takes coin also calls
 * GamePool.DaltelioSpawnGetCoin on arrival and adds coin to GameMgr.GamingCoin.
 */
using UnityEngine;
using DG.Tweening;

public class GameCoin : MonoBehaviour
{
    Tweener tw;

    Vector3 end;

    Vector3 temp;

    Vector3[] arr;

    float time = 1;

    void Start()
    {
        
    }

    /// <param name="start"> 起点</param>
    /// <param name="ui"> 终点 </param>
    public void GameCoinMoveToUI(Vector3 start, Transform ui, double coin)
    {
        // Setting z to 0 keeps the whole path in the 2D plane.
        start = new Vector3(start.x, start.y, 0);
        if (tw != null)
        {
            // Killing a flight that is still running when the coin is reused stops its OnComplete
            // from firing for the new trip.
            tw.Kill();
        }
        transform.position = start;
        end = ui.position;
        temp = end - start;
        // end - start is passed as the middle point and 10 points are sampled; DOPath then smooths
        // them with CatmullRom at resolution 10.
        arr = BezierUtils.GetBeizerList(start, temp, end, 10);
        tw = transform.DOPath(arr, time, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(()=> {
            if (gameObject.activeSelf)
            {
                GamePool.DaltelioSpawnGetCoin(this);
                GamePool.Despawn(this);
            }
            // This line is outside the activeSelf check, so the amount is added even if the coin
            // was already inactive.
            GameMgr.Instance.GamingCoin += coin;
        });
    }

    public void GameCoinMoveToUI(Vector3 start, Transform ui)
    {
        start = new Vector3(start.x, start.y, 0);
        if (tw != null)
        {
            tw.Kill();
        }
        transform.position = start;
        end = ui.position;
        temp = end - start;
        arr = BezierUtils.GetBeizerList(start, temp, end, 10);
        tw = transform.DOPath(arr, time, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() => {
            if (gameObject.activeSelf)
            { GamePool.Despawn(this); }
            
        });
    }
}
