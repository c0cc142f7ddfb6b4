/*
 * Moves the player by drag input. While control is open and the player alive, mouse or
 * single-touch input marks a drag as down or up, and MouseOrFingerDown shifts the player by how
 * far the pointer moved in world space since the last frame. That shift is scaled by speed and two
 * slow-down factors, then clamped to GameMgr's bounds. Init always picks finger mode, so the
 * DDTouchSingle callback path is not set up by it. On level 1 the first touch also dismisses the
 * guide overlays, once.
 */
using UnityEngine;
using DG.Tweening;
using RENLAVO;

public class GamePlayerControl : MonoBehaviour
{
    public GamePlayer player;
    [Header("地球每秒移动的速度")]
    private float Speed = 1.2f;
    private bool isMouseDown;
    public bool m_Finger;
    public bool m_Mouse;
    public bool m_DDtouch;
    /// <summary>
    /// Vector3.zero means no earlier sample: the next drag frame only records the position and does
    /// not move.
    /// </summary>
    private Vector3 lastMousePosition;
    private DDTouchSingle ddts;
    private bool up;
    private bool isMouseUp;


    /// <summary>
    /// 当前控制开关
    /// </summary>
    [SerializeField]
    private bool openControl;

    /// <summary>
    /// 因为受小尼鱼影响而导致移动速度带来的变化因子
    /// </summary>
    public float factorFishLimitMove = 1;

    private void Awake()
    {

    }

    private void Start()
    {


    }

    private void CallBack(object obj)
    {
        lastMousePosition = Vector3.zero;//置位初始值
    }

    public void LimitMove()
    {

        // Two hits give 0.5625; InverseLimitMove divides out one hit at a time.
        factorFishLimitMove *= 0.75f;
    }

    public void InverseLimitMove()
    {
        factorFishLimitMove /= 0.75f;
    }

    private Vector3 tempOffset;

    private float offsetFactor = 1.15f;

    private void Update()
    {
        if (player.death)
        {
            return;
        }

        if (!openControl)
        {
            return;
        }

        // In DDTouch mode movement comes from TouchCallback instead of polling here.
        if (m_DDtouch)
        {
            return;
        }

        if (m_Mouse)
        {
            UpdateMouseMove();
        }
        else if (m_Finger)
        {
            UpdateFingerMove();
        }
    }

    public void ResetLastMousePosition()
    {
        lastMousePosition = Vector3.zero;//置位初始值
    }

    private void GuideFingerMove()
    {
        // Runs only until FingerStartGame is saved as true; it also turns off GamePref.Invincible,
        // which GamePlayerDeathTrigger checks.
        if (GamePref.sInstance.CheckpointLevel == 1 && GamePref.sInstance.FingerStartGame == false)
        {
            GamePref.Invincible = false;
            UIMgr.Instance.guide.gameObject.SetActive(false);
            UIMgr.Instance.finger.gameObject.SetActive(false);
            UIMgr.Instance.playerImage.gameObject.SetActive(false);
            GamePref.sInstance.FingerStartGame = true;
        }
    }

    private void UpdateMouseMove()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GuideFingerMove();
            isMouseUp = false;
            isMouseDown = true;
            lastMousePosition = Vector3.zero;//置位初始值

            DDEvent.SendEvent(GameEventType.FingerDown, null);
        }

        // Release counts only after a matching press, so FingerUp is not sent without an earlier
        // FingerDown.
        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseUp = true;
            isMouseDown = false;
            lastMousePosition = Vector3.zero;//置位初始值
            DDEvent.SendEvent(GameEventType.FingerUp, null);
        }

        MouseOrFingerDown();
    }

    private void UpdateFingerMove()
    {
        // With no touch, or with two or more, nothing moves that frame.
        if (Input.touchCount <= 0)
        {
            return;
        }

        if (Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {

                GuideFingerMove();
                isMouseUp = false;
                isMouseDown = true;
                // A new touch starts a new drag even when the last one never ended here (cancelled,
                // lifted with another finger or while control was off).
                lastMousePosition = Vector3.zero;//置位初始值
                DDEvent.SendEvent(GameEventType.FingerDown, null);
            }

            if (Input.touches[0].phase == TouchPhase.Ended && isMouseDown)
            {

                isMouseUp = true;
                isMouseDown = false;
                lastMousePosition = Vector3.zero;//置位初始值
                DDEvent.SendEvent(GameEventType.FingerUp, null);
            }

            // Reads Input.mousePosition, which Unity by default updates from the first touch.
            MouseOrFingerDown();
        }

    }

    private void MouseOrFingerDown()
    {
        if (isMouseDown)
        {
            // Example: the pointer moves 0.1 world units right with no slow-downs, so the player
            // moves 0.1 × 1.2 × 1.15 = 0.138.
            if (lastMousePosition != Vector3.zero)
            {
                //根据 当前的鼠标（手指）位置 - 上一次的鼠标（手指）位置   得到鼠标（手指）的偏移值
                Vector3 offset = GameMgr.Instance.gameCamera.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;

                tempOffset = offset * Speed * factorFishLimitMove * BuffMgr.Instance.factorLimitMove;
                //让物体的位置 在 原来的位置的基础上 进行一个偏移
                transform.position += tempOffset * offsetFactor;
                //这还没完 可能会将物体 移动到屏幕之外 所以 还要根据屏幕范围和物体的边界 进行一个范围限制
                CheckPosition();
            }

            //跟新最新的手指位置
            lastMousePosition = GameMgr.Instance.gameCamera.ScreenToWorldPoint(Input.mousePosition);
        }
    }



    /// <summary>
    /// 触摸控制统一接口
    /// </summary>
    /// <param name="finger"></param>
    /// <returns></returns>
    private bool TouchCallback(DDTouch finger)
    {
        // Moves by the finger delta times speed times frame time; returns false while control is
        // off.
        if (!openControl)
        {
            return false;
        }
        // 沿世界坐标方向直接偏移 (手指相对上次位置的偏移量乘以速度值)
        transform.Translate(finger.DeltaPosition * Speed * Time.deltaTime, Space.World);
        CheckPosition();
        return true;
    }

    /// <summary>
    /// 检查边界
    /// </summary>
    private void CheckPosition()
    {
        // Clamps x to GameMgr's left and right and y to its down and up, and forces z to 0.
        Vector3 position = this.transform.position;//获得当前位置
        float x = position.x;
        float y = position.y;
        if (x < GameMgr.Instance.left)
        {
            x = GameMgr.Instance.left;
        }
        if (x > GameMgr.Instance.right)
        {
            x = GameMgr.Instance.right;
        }
        if (y > GameMgr.Instance.up)
        {
            y = GameMgr.Instance.up;
        }
        if (y < GameMgr.Instance.down)
        {
            y = GameMgr.Instance.down;
        }
        this.transform.position = new UnityEngine.Vector3(x, y, 0);//将位置设置为限制过后的位置

    }
    #region UIMgr
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // All modes are cleared and finger is chosen, so the DDTouchSingle branch below does not
        // run after this.
        m_Finger = false;
        m_Mouse = false;
        m_DDtouch = false;

        m_Finger = true;

        if (m_DDtouch)
        {
            m_Finger = false;
            m_Mouse = false;
            ddts = gameObject.AddComponent<DDTouchSingle>();
            ddts.enabled = true;
            ddts.AddCallback(TouchCallback);
        }
    }

    /// <summary>
    /// 开关
    /// </summary>
    /// <param name="flag"></param>
    public void Switch(bool flag)
    {
        openControl = flag;
    }
    #endregion
}
