/*
 * Bubble that copies its root's position and rotation every frame while following. Once Init is
 * called, it grows from zero to full size over half a second with its collider on.
 */
using DG.Tweening;
using UnityEngine;

public class NianyuBubble : MonoBehaviour {

    public CircleCollider2D cirCol;

    Fish_nianyu nianyu;
    Transform root;
    bool follow;

    Tweener twScale;

    void Start() {

    }

    private void Update() {

        if(follow && root) {

            transform.position = root.position;
            transform.rotation = root.rotation;

        }
    }
    public void Init(Transform _root, Fish_nianyu _nianyu) {
        nianyu = _nianyu;
        root = _root;
        follow = true;
        transform.localScale = Vector3.zero;
        cirCol.enabled = true;
        twScale = transform.DOScale(1, 0.5f);
    }
    /// <summary>
    /// Hides the bubble and turns off its collider without despawning it.
    /// </summary>
    public void CloseBubble() {
        cirCol.enabled = false;
        twScale.Kill();
        transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// After this the bubble stays where the mouth last was, since Update no longer copies the
    /// root.
    /// </summary>
    public void FishDeath() {
        follow = false;
    }

    //泡泡自然破掉..還是會刪除自己
    public void BubbleDisapper() {
        if(gameObject.activeSelf) {
            GamePool.Despawn(this);
        }
        if(nianyu != null) {
            nianyu.nianyuBubble = null;
        }
    }
}
