/*
 * Runs one pooled buff pickup. InitBuff sets the sprite by BuffType, the sort order, the position
 * and a random unit direction, then sets enterGame; from then on Update moves the buff, bounces it
 * off the GameMgr bounds and counts down its life. After rate seconds the buff flashes for 5 s,
 * fades out in 0.2 s and despawns to GamePool. The shake and spin added in Start run whether or
 * not enterGame is set.
 */
using UnityEngine;
using DG.Tweening;

public class GameBuff : MonoBehaviour
{
    public SpriteRenderer spRender;

    public BuffType type;

    public Vector3 curDir;

    public bool enterGame;

    Tweener twFlash1;

    Tweener twFlash2;

    float timer;

    bool flash;

    /// <summary>
    /// Distance inside each GameMgr bound at which a bounce starts.
    /// </summary>
    float radius = 0.45f;

    float speed = 1f;

    /// <summary>
    /// Seconds of normal life before the flashing starts.
    /// </summary>
    float rate = 5;

    void Start()
    {
        transform.DOShakeScale(1, Vector3.one * UnityEngine.Random.Range(0.05f, 0.1f)).SetLoops(-1);

        transform.DORotate(Vector3.forward * 360, UnityEngine.Random.Range(4f, 6f), RotateMode.FastBeyond360).SetLoops(-1);
    }

    void Update()
    {
        if (!enterGame)
        {
            return;
        }
        UpdateFlashTimer();
        UpdateMove();
        UpdateBaseReflectCurDir();
    }

    void UpdateMove()
    {
        // The step is scaled by GameMgr.fingerFactor as well as by frame time.
        transform.position += curDir * speed * Time.deltaTime * GameMgr.Instance.fingerFactor;
    }

    void UpdateBaseReflectCurDir()
    {
        //拦截左右面  
        if (transform.position.x < GameMgr.Instance.left + radius && curDir.x < 0)
        {
            //通过法线 求碰撞后反射方向     
            curDir = curDir + new Vector3(-2 * curDir.x, 0);
        }
        else if (transform.position.x > GameMgr.Instance.right - radius && curDir.x > 0)
        {
            // Adding -2x to the x part negates it, giving (-x, y): (0.6, 0.8) becomes (-0.6, 0.8).
            curDir = curDir + new Vector3(-2 * curDir.x, 0);
        }
        else if (transform.position.y > GameMgr.Instance.up - radius && curDir.y > 0)
        {
            // (2x, 0) minus the direction gives (x, -y), a mirror off the top or bottom: (0.6,
            // 0.8) becomes (0.6, -0.8). The direction test in each condition stops a second flip
            // on the next frame while the buff is still inside the margin. The else-if chain
            // handles one wall per frame, so a corner takes two frames.
            curDir = new Vector3(2 * curDir.x, 0) - curDir;
        }
        else if (transform.position.y < GameMgr.Instance.down + radius && curDir.y < 0)
        {
            curDir = new Vector3(2 * curDir.x, 0) - curDir;
        }
    }

    public void InitBuff(BuffType _type, int fishId, Vector3 pos)
    {
        type = _type;
        switch (type)
        {
            case BuffType.FishSpeedUpBuff:
                spRender.sprite = ResRefMgr.Instance.FishSpeedUpBuff;
                break;
            case BuffType.FishHugeBuff:
                spRender.sprite = ResRefMgr.Instance.FishHugeBuff;
                break;
            case BuffType.PlayerSlowDownBuff:
                spRender.sprite = ResRefMgr.Instance.PlayerSlowDownBuff;
                break;
            case BuffType.FishSlowDownBuff:
                spRender.sprite = ResRefMgr.Instance.FishSlowDownBuff;
                break;
            case BuffType.CallSupportBuff:
                spRender.sprite = ResRefMgr.Instance.CallSupportBuff;
                break;
            case BuffType.MoreCoinsBuff:
                spRender.sprite = ResRefMgr.Instance.MoreCoinsBuff;
                break;
            case BuffType.FirepowerBuff:
                spRender.sprite = ResRefMgr.Instance.FirepowerBuff;
                break;
            case BuffType.ShootSpeedBuff:
                spRender.sprite = ResRefMgr.Instance.ShootSpeedBuff;
                break;
            default:
                break;
        }
        // The sort order comes straight from fishId.
        spRender.sortingOrder = fishId;
        transform.SetParent(BuffMgr.Instance.transform);
        transform.position = pos;
        curDir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0).normalized;
        enterGame = true;
        // A reused buff may still carry tweens from its earlier life. Killing them and restoring
        // full white keeps an old fade from hiding or despawning the new buff.
        if (twFlash1 != null)
        {
            twFlash1.Kill();
        }
        if (twFlash2 != null)
        {
            twFlash2.Kill();
        }
        spRender.color = Color.white;
        flash = false;
    }

    public void UpdateFlashTimer()
    {
        if (flash)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= rate)
        {
            flash = true;
            timer = 0;
            // Both tweens start at once. The first flickers alpha toward 0.25 with 30 flashes over
            // 5 s and, since 30 is even, ends at its start value. The second waits 5 s, fades to 0
            // in 0.2 s and then despawns, so a buff lasts about 10.2 s after InitBuff.
            twFlash1 = spRender.DOFade(0.25f, 5). SetEase(Ease.Flash, 30);
            twFlash2 = spRender.DOFade(0, 0.2f)
                .OnComplete(()=> {
                    // Skips the despawn when the object is already inactive.
                    if (gameObject.activeSelf)
                    {
                        GamePool.Despawn(this);
                    }
                }).SetDelay(5);
        }
    }
}
