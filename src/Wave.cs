using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path prefab. Init releases the hidden path fish along the path waypoints, one every spacing
/// seconds, each driven by a FollowThePath. The path is copied at Init, so the fish keep moving
/// after this wave is destroyed.
/// </summary>
public class Wave : MonoBehaviour
{
    public Transform[] path;
    public float speed = 2f;
    public float spacing = 1f;

    public void Init(List<BaseFish> fishes)
    {
        Vector3[] points = new Vector3[path.Length];
        for (int i = 0; i < path.Length; i++)
        {
            points[i] = path[i].position;
        }

        // A copy, because FishMgr removes dead fish from its live list.
        List<BaseFish> list = new List<BaseFish>(fishes);
        int order = 0;
        for (int i = 0; i < list.Count; i++)
        {
            BaseFish fish = list[i];
            if (fish == null || fish.death || !fish.pathFish)
                continue;

            FollowThePath follow = fish.GetComponent<FollowThePath>();
            if (follow == null)
            {
                follow = fish.gameObject.AddComponent<FollowThePath>();
            }
            follow.SetPath(points, speed, order * spacing);
            order++;

            fish.gameObject.SetActive(true);
            if (!fish.enterGame)
            {
                fish.enterGame = true;
                fish.bubble.Follow();
                fish.CommonEnterGame();
            }
        }
    }
}
