/*
 * Drives a fish bone that FishBoneDespawn places, then lets fall at a random speed while fading
 * out over five seconds. A suck-gun touch switches it to being pulled, spun and shrunk toward the
 * gun until close enough to go back to the pool.
 */
using UnityEngine;
using DG.Tweening;

public class Fishbone : MonoBehaviour {
    public SpriteRenderer spRender;

    float speed;
    public bool beSuck;//是否 被吸 
    float suckTimer = 0;
    bool move;
    public Transform target;
    Tweener twFade;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(beSuck) //被吸
        {
            suckTimer += Time.deltaTime;
            if(Vector3.Distance (transform.position,target.transform.position)>0.2f)
            {
                // The step grows with suckTimer, so the pull speeds up; the scale is set from one
                // toward zero by that same step and reaches zero at about 8.7 seconds, the length
                // of Vector3.one being about 1.73.
                transform.position = Vector3.MoveTowards(transform.position, target.position, suckTimer * 0.2f);
                transform.localScale = Vector3.MoveTowards(Vector3.one,Vector3.zero, suckTimer*0.2f);
                transform.Rotate(Vector3.forward,360*Time.deltaTime);
            }
            else
            {
                // Cleared so the return to the pool happens once.
                beSuck = false;
                
                // Checked because the fade's completion callback can also return the bone to the
                // pool.
                if (gameObject.activeSelf)
                {
                    GamePool.Despawn(gameObject);
                }
            }
        }
        else if(move)
        {
            transform.position += Vector3.down * Time.deltaTime * speed;
        }
	}

    public void FishBoneDespawn(Vector3 pos)
    {
        beSuck = false;
        suckTimer = 0;
        speed = UnityEngine.Random.Range(2.5f, 5f);
        move = true;
        transform.localScale = Vector3.one;
        transform.position = pos;
        spRender.color = Color.white;
        // Kills the fade of the bone's last use, so it cannot despawn this one early.
        if (twFade != null)
        {
            twFade.Kill();
        }
        // The fade keeps running while the bone is sucked, so whichever ends first returns it to
        // the pool.
        twFade = spRender.DOFade(0, 5).OnComplete(() =>
        {
            if (gameObject.activeSelf)
            {
                GamePool.Despawn(gameObject);
            }
        });
    }

    public void Besuck(Transform _target)
    {
        target = _target;
        beSuck = true;
        move = false;
    }

    void OnTriggerStay2D(Collider2D col)
    {
        //被手指枪吸住
        if (col.CompareTag("suckGun") && !beSuck)
        {
            Besuck(col.transform.parent.parent);
        }
    }
}
