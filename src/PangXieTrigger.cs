/*
 * Resolves what happens when this crab's trigger touches another fish's collider, calling that
 * fish's FishBeCollsion with the crab as the source.
 */
using RENLAVO;
using UnityEngine;

public class PangXieTrigger : MonoBehaviour
{

    public BaseFish self;
    public Fish_pangxie pangxie;
    private BaseFish fish;
    private bool flag;

    private void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Fish that follow a path never trigger collisions.
        if (self.pathFish) return;
        if (col.CompareTag("fish"))
        {
            // The BaseFish is expected two levels above the tagged collider.
            fish = col.transform.parent.parent.GetComponent<BaseFish>();
            if (fish == self)
            {
                DDLog.Log(fish.name);
                return;
            }

            // Another collision-type fish is only hit when it is bigger, or the same size with
            // more HP. Any other fish is always hit.
            if (fish.function == FishFunction.Collision)
            {
                if (fish.size > self.size)
                {
                    fish.FishBeCollsion(pangxie);
                }
                else if (fish.size == self.size && fish.HP > self.HP)
                {
                    fish.FishBeCollsion(pangxie);
                }
            }
            else
            {
                fish.FishBeCollsion(pangxie);
            }

        }
    }


}
