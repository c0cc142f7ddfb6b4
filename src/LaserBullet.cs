/*
 * Moves a pooled laser shot in a straight line along its firing direction each physics step,
 * rotated to match it, and despawns it above GameMgr's top bound. Init sets damage, position,
 * rotation and direction; SetSprite picks the sprite from the active buffs.
 */
using UnityEngine;

public class LaserBullet : MonoBehaviour
{
    public Vector3 dir;
    public bool move;
    public Vector3 target;
    public Rigidbody2D rigi;
    public Vector3 startPos;
    public double damage;
    private float angle;
    public SpriteRenderer spRender;

    private float speed = 10f;

    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        FixedMove();
    }
    private void FixedMove()
    {
        if (!move) return;
        HandleBullet();
        // The laser never turns upward and keeps its direction until it leaves the top.
        transform.position += dir * speed * Time.fixedDeltaTime * GameMgr.Instance.fingerFactor;
    }

    private void HandleBullet()
    {
        if (transform.position.y > GameMgr.Instance.up)
        {
            move = false;
            dir = Vector3.zero;
            GamePool.Despawn(this);
        }
    }

    public void Init(Vector3 _startPos, Vector3 _dir)
    {
        damage = GameDataMgr.GetFireValue();
        startPos = _startPos;
        transform.position = startPos;

        // Vector3.Angle is unsigned (0 to 180), so the sign of x picks the reference that puts the
        // sprite's vertical axis along dir after a counterclockwise z rotation. For example, dir
        // (-1,1) gives 45° from up, and dir (1,1) gives 135° from down.
        if (_dir.x < 0)
        {
            angle = Vector3.Angle(Vector3.up, _dir);
        }
        else
        {
            angle = Vector3.Angle(Vector3.down, _dir);
        }
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        dir = _dir;
        move = true;
    }

    public void SetSprite()
    {
        if (BuffMgr.Instance.firePowerUp && BuffMgr.Instance.moreCoins)
        {
            spRender.sprite = ResRefMgr.Instance.laserAdd;
            return;
        }
        if (BuffMgr.Instance.firePowerUp)
        {
            spRender.sprite = ResRefMgr.Instance.laserRed;
            return;
        }
        if (BuffMgr.Instance.moreCoins)
        {
            spRender.sprite = ResRefMgr.Instance.laserYellow;
            return;
        }
        spRender.sprite = ResRefMgr.Instance.laserBlue;
    }
}
