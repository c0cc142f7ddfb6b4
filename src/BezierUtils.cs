using UnityEngine;

public class BezierUtils
{


    /// <summary>
    /// 二次贝塞尔曲线
    /// </summary>
    /// <param name="t">路程度，0-1.</param>
    /// <param name="p0">起始坐标</param>
    /// <param name="p1">控制点坐标</param>
    /// <param name="p2">终止坐标</param>
    /// <returns></returns>
    static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // Quadratic Bezier: (1-t)²p0 + 2(1-t)t·p1 + t²p2, e.g. t = 0.5 gives 0.25p0 + 0.5p1 +
        // 0.25p2.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;


        Vector3 p = uu * p0; //first term
        p += 2 * u * t * p1; //second term
        p += tt * p2; //third term

        return p;
    }

    public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        Vector3[] path = new Vector3[segmentNum];//实例化一个节点数量的数组  
        // i starts at 1, so startPoint is left out and the last entry is exactly endPoint; a
        // segmentNum of 0 returns an empty array, and a negative one throws.
        for (int i = 1; i <= segmentNum; i++)
        {
            float t = i / (float)segmentNum;
            Vector3 pixel = CalculateQuadraticBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i - 1] = pixel;//把取到的坐标点存到数组里面  
        }
        return path;
    }
}
