/*
 * Keeps a bubble sprite and its text label beside a fish and returns it to GamePool when done;
 * SetTarget then Follow start the tracking, and BubbleDespawn stops it.
 */
using UnityEngine;
using TMPro;
public class Bubble : MonoBehaviour
{
    public BaseFish target;
    public SpriteRenderer sp;
    public Renderer render;
    public int index;
    public TextMeshPro text;
    private bool follow;
    private bool beDespawn;
    void Start()
    {
        
    }

    void Update()
    {
        if (follow)
        {
            // Offsets up and right by the fish radius, so a radius of 0.5 places the bubble at
            // (+0.5, +0.5) from the fish.
            transform.position = target.transform.position + new Vector3(1 * target.radius, 1 * target.radius, 0);
        }
    }
    public void SetSortingLayer(int index)
    {
        // Clearing the guard here lets a pooled bubble be despawned again after it is reused.
        beDespawn = false;
        sp.sortingOrder = index;
        render.sortingLayerID = sp.sortingLayerID;
        render.sortingOrder = sp.sortingOrder + 1;
    }
    public void SetTarget(BaseFish _target)
    {
        target = _target;
    }

    public void Follow()
    {
        if (!follow)
        {
            transform.SetParent(BubbleMgr.Instance.transform);
            transform.rotation = Quaternion.identity;
            transform.position = target.transform.position;
            follow = true;
            gameObject.SetActive(true);
        }
    }

    public void BubbleDespawn()
    {
        if (beDespawn) return;

        beDespawn = true;
        follow = false;
        target = null;
        GamePool.Despawn(this);
    }
}
