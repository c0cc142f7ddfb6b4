/*
 * Moves a pooled bullet each physics step, first along its firing direction and then straight up,
 * and despawns it once it passes GameMgr's top bound. Init sets its damage, start point and
 * direction, and SetSprite picks its look from the active buffs.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Vector3 dir;
    public bool move;
    public Vector3 target;
    public Rigidbody2D rigi;
    public Vector3 startPos;
    public double damage;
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
        // The bullet keeps its angled dir until it has climbed 1.5 units above its start, then
        // switches to straight up, so angled shots straighten out.
        if (transform.position.y - startPos.y < 1.5f)
        {
            // Each step moves 10 units per second times fingerFactor.
            transform.position += dir * speed * Time.fixedDeltaTime * GameMgr.Instance.fingerFactor;
        }
        else
        {
            transform.position += Vector3.up * speed * Time.fixedDeltaTime * GameMgr.Instance.fingerFactor;
        }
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
        dir = _dir;
        move = true;
    }

    public void SetSprite()
    {
        // The combined check must come first, or either single-buff branch would return before it.
        if (BuffMgr.Instance.firePowerUp && BuffMgr.Instance.moreCoins)
        {
            spRender.sprite = ResRefMgr.Instance.normalAdd;
            return;
        }
        if (BuffMgr.Instance.firePowerUp)
        {
            spRender.sprite = ResRefMgr.Instance.normalRed;
            return;
        }
        if (BuffMgr.Instance.moreCoins)
        {
            spRender.sprite = ResRefMgr.Instance.normalYellow;
            return;
        }
        spRender.sprite = ResRefMgr.Instance.normalBlue;
    }

}
