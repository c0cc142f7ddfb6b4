/*
 * Catches fish that touch this trigger and attaches them to the owning octopus. An accepted fish
 * is added to beSuckList, the nearest free attach point is chosen and flagged, and BeSuckFollow
 * tells the fish to follow that point. Nothing happens while the octopus is a path fish or is
 * itself being sucked.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZhangyuTrigger : MonoBehaviour
{
    public Fish_zhangyu zhangyu;

    private BaseFish fish;
    public List<Transform> pointList = new List<Transform>();

    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (zhangyu.self.pathFish) return;
        if (zhangyu.self.beSuck) return;
        // Only colliders tagged fish are taken, and only while fewer than five fish are held, one
        // per attach point.
        if (col.CompareTag("fish") && zhangyu.beSuckList.Count < 5)
        {
            fish = col.GetComponent<FishTrigger>().self;
            // An adsorption fish that already holds fish of its own is not caught.
            if (fish.function == FishFunction.Adsorption && fish.GetComponent<Fish_zhangyu>().beSuckList.Count > 0) return;
            if (!fish.beSuck)
            {
                zhangyu.beSuckList.Add(fish);
                // Rebuilds the list of free points on each catch, in order point1 to point5.
                pointList.Clear();
                if (!zhangyu.usePoint1)
                {
                    pointList.Add(zhangyu.point1);
                }
                if (!zhangyu.usePoint2)
                {
                    pointList.Add(zhangyu.point2);
                }
                if (!zhangyu.usePoint3)
                {
                    pointList.Add(zhangyu.point3);
                }
                if (!zhangyu.usePoint4)
                {
                    pointList.Add(zhangyu.point4);
                }
                if (!zhangyu.usePoint5)
                {
                    pointList.Add(zhangyu.point5);
                }
                // Picks the closest free point that is under 10 units away. If none is that close,
                // index stays 0, the first free point. For example, free points 2 and 4 at 12 and
                // 15 units give point2.
                int index = 0;
                float distance = 10;
                for (int i = 0; i < pointList.Count; i++)
                {
                    float dis = Vector3.Distance(pointList[i].position, fish.transform.position);
                    if (dis < distance)
                    {
                        distance = dis;
                        index = i;
                    }
                }
                if (pointList[index] == zhangyu.point1)
                {
                    zhangyu.usePoint1 = true;
                }
                else if (pointList[index] == zhangyu.point2)
                {
                    zhangyu.usePoint2 = true;
                }
                else if (pointList[index] == zhangyu.point3)
                {
                    zhangyu.usePoint3 = true;
                }
                else if (pointList[index] == zhangyu.point4)
                {
                    zhangyu.usePoint4 = true;
                }
                else if (pointList[index] == zhangyu.point5)
                {
                    zhangyu.usePoint5 = true;
                }
                fish.BeSuckFollow(zhangyu, pointList[index]);
            }
        }
    }
}
