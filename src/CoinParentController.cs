using System;
using RENLAVO;
using UnityEngine;

/// <summary>
/// Burst of coin objects that fly out with random spin and force, and spawn ten pooled get-coin
/// effects, then destroys itself after three seconds.
/// </summary>
public class CoinParentController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] mCoin;

    // Use this for initialization
    void Start()
    {
        SetCoin();
        Destroy(gameObject, 3);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SetCoin()
    {

        for (int i = 0; i < mCoin.Length; i++)
        {
            mCoin[i].transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f));

            // Force is a random vector scaled by 5, so x spans -150..145, y 250..495 and z
            // -125..-5; coins always go up and never forward on z.
            mCoin[i].GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(50, 100), UnityEngine.Random.Range(-25, 0)) * 5);

        }
        // Gravity is turned on only after half a second, so the coins rise freely before falling.
        this.DelayCall(0.5f, () =>
        {
            for (int i = 0; i < mCoin.Length; i++)
            {
                mCoin[i].GetComponent<Rigidbody>().useGravity = true;
            }
        });
        // Ten get-coin spawns spaced 0.1 s apart, the last at 0.9 s, all well inside the 3 s
        // lifetime.
        for (int i = 0; i < 10; i++)
        {
            this.DelayCall(i * 0.1f, () =>
            {
                GamePool.DaltelioSpawnGetCoin(this);
            });
        }



    }
}
