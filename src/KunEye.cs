/*
 * Runs a second, coroutine-driven blink on a Fish_Kun's pupils, sharing its bigEye flag. Each
 * blink chains separate tweens, with no stored sequence.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KunEye : MonoBehaviour
{
    public Fish_Kun kun;
    public BaseFish self;
    float time = 0.25f;

    private IEnumerator Start()
    {
        while (true)
        {
            // The int overload of Random.Range leaves out the maximum, so the wait is 2, 3 or 4 s.
            yield return new WaitForSeconds(Random.Range(2, 5));

            if (kun.bigEye)
            {
                EyeAnimationToSmall();
            }
            else
            {
                EyeAnimationToBig();
            }
        }
    }

    void EyeAnimationToSmall()
    {
        // Only the left pupil's chain swaps the sprites and flips bigEye; the right pupil only
        // shrinks and grows back.
        kun.leftEyePoint.transform.DOScale(0, time).OnComplete(() =>
        {
            ChangeEyePoint();
            kun.leftEyePoint.transform.DOScale(1, time).OnComplete(() =>
            {
                kun.bigEye = false;
            });
        });

        kun.rightEyePoint.transform.DOScale(0, time).OnComplete(() =>
        {
            kun.rightEyePoint.transform.DOScale(1, time);
        });
    }

    void EyeAnimationToBig()
    {
        kun.leftEyePoint.transform.DOScale(0, time).OnComplete(() =>
        {
            ChangeEyePoint();
            kun.leftEyePoint.transform.DOScale(1, time).OnComplete(() =>
            {
                kun.bigEye = true;
            });
        });

        kun.rightEyePoint.transform.DOScale(0, time).OnComplete(() =>
        {
            kun.rightEyePoint.transform.DOScale(1, time);
        });
    }

    void ChangeEyePoint()
    {
        // Runs with the left pupil at zero scale, before bigEye flips, so true means the closed
        // sprites are applied.
        if (kun.bigEye)
        {
            kun.leftEyePoint.sprite = ResRefMgr.Instance.kunCloseEye[0];
            kun.rightEyePoint.sprite = ResRefMgr.Instance.kunCloseEye[1];
        }
        else
        {
            kun.leftEyePoint.sprite = ResRefMgr.Instance.kunOpenEye[0];
            kun.rightEyePoint.sprite = ResRefMgr.Instance.kunOpenEye[1];
        }
    }
}
