using UnityEngine;

/// <summary>
/// Moves its object through the path points at speed while movingIsActive, its local up facing the
/// way it goes, slowed and sped up as the other fish are. It waits on the first point for delay
/// seconds; after the last point it starts over from the first.
/// </summary>
public class FollowThePath : MonoBehaviour
{
    public Vector3[] points;
    public float speed = 2f;
    public float delay;
    public bool movingIsActive;

    private int nextPoint;

    public void SetPath(Vector3[] _points, float _speed, float _delay)
    {
        points = _points;
        speed = _speed;
        delay = _delay;
        nextPoint = 1;
        transform.position = points[0];
        movingIsActive = true;
    }

    void Update()
    {
        if (!movingIsActive || points == null || points.Length < 2)
            return;

        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        Vector3 target = points[nextPoint];
        Vector3 dir = target - transform.position;
        if (dir != Vector3.zero)
        {
            float angle = (float)(System.Math.Atan2(dir.y, dir.x) * 180 / System.Math.PI) - 90;
            transform.rotation = Quaternion.Euler(Vector3.forward * angle);
        }
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime * BuffMgr.Instance.factorFishAddSpeed * BuffMgr.Instance.factorFishSlowDown * GameMgr.Instance.fingerFactor);

        if (transform.position == target)
        {
            nextPoint++;
            if (nextPoint >= points.Length)
            {
                nextPoint = 1;
                transform.position = points[0];
            }
        }
    }
}
