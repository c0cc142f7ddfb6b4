using UnityEngine;
using System.Collections.Generic;

public class BubbleMgr : MonoBehaviour
{
    public static BubbleMgr Instance;

    Bubble bulle;
    public List<Bubble> list = new List<Bubble>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// 创建泡泡
    /// </summary>
    public Bubble CreateBubble(BaseFish fish)
    {
        bulle = GamePool.SpawnBubble(this).GetComponent<Bubble>();
        bulle.SetSortingLayer(fish.sortingId);
        bulle.SetTarget(fish);
        list.Add(bulle);
        // The bubble is created hidden. The caller is expected to show it later.
        bulle.gameObject.SetActive(false);
        return bulle;
    }

    public void GoBackHome()
    {
        // The list is emptied here, so it holds only the bubbles of the current round.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].BubbleDespawn();
        }
        list.Clear();
    }
}
