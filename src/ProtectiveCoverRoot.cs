/*
 * Animates a four-sided cover whose pieces slide and fade. Init makes all four sprites
 * transparent, sets each piece's parent 1.6 units out from the centre and activates the object.
 * Display then fades the sprites in over 0.5 seconds while moving each parent one unit inward, and
 * Disappear reverses both over the given time before deactivating the object. Display needs Init
 * first, because its moves are relative to the current positions.
 */
using UnityEngine;
using DG.Tweening;
using RENLAVO;

public class ProtectiveCoverRoot : MonoBehaviour
{
    public SpriteRenderer sprenderUp;
    public SpriteRenderer sprenderDown;
    public SpriteRenderer sprenderLeft;
    public SpriteRenderer sprenderRight;

    public Color fadeColor = new Color(1, 1, 1, 0);

    /// <summary>
    /// Used only by Display; Disappear takes its own duration.
    /// </summary>
    float time = 0.5f;

    private void Start()
    {
    }

    public void Init()
    {
        sprenderUp.color = fadeColor;
        sprenderDown.color = fadeColor;
        sprenderLeft.color = fadeColor;
        sprenderRight.color = fadeColor;

        // Setting absolute positions here undoes the outward moves of an earlier Disappear, so
        // after Display completes each piece sits 0.6 units from the centre.
        sprenderUp.transform.parent.localPosition = (Vector3.up * 1.6f);
        sprenderDown.transform.parent.localPosition = (Vector3.down * 1.6f);
        sprenderLeft.transform.parent.localPosition = (Vector3.left * 1.6f);
        sprenderRight.transform.parent.localPosition = (Vector3.right * 1.6f);

        gameObject.SetActive(true);
    }

    public void Display()
    {
        sprenderUp.DOFade(1, time);
        sprenderDown.DOFade(1, time);
        sprenderLeft.DOFade(1, time);
        sprenderRight.DOFade(1, time);

        // DOBlendableLocalMoveBy adds its offset and blends with other blendable moves on the same
        // transform rather than overriding them.
        sprenderUp.transform.parent.DOBlendableLocalMoveBy(Vector3.down, time);
        sprenderDown.transform.parent.DOBlendableLocalMoveBy(Vector3.up, time);
        sprenderLeft.transform.parent.DOBlendableLocalMoveBy(Vector3.right, time);
        sprenderRight.transform.parent.DOBlendableLocalMoveBy(Vector3.left, time);
    }

    public void Disappear(float _time)
    {
        sprenderUp.DOFade(0, _time);
        sprenderDown.DOFade(0, _time);
        sprenderLeft.DOFade(0, _time);
        sprenderRight.DOFade(0, _time);

        sprenderUp.transform.parent.DOBlendableLocalMoveBy(Vector3.up, _time);
        sprenderDown.transform.parent.DOBlendableLocalMoveBy(Vector3.down, _time);
        sprenderLeft.transform.parent.DOBlendableLocalMoveBy(Vector3.left, _time);
        sprenderRight.transform.parent.DOBlendableLocalMoveBy(Vector3.right, _time);

        // Deactivation waits for the same _time, so the fade and the move finish first.
        this.DelayCall(_time, () =>
        {
            gameObject.SetActive(false);
        });    
    }
}
