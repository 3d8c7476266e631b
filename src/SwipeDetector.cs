/*
 * Turns touch, mouse and arrow-key input into press, swipe and release callbacks. Each frame,
 * Update reads touches if any finger is down and otherwise reads the mouse and keys. Pointer input
 * goes through OnGesture, which records a start point and checks the drag against swipeThreshold
 * each frame. One drag can fire several swipes because the start point moves after each swipe.
 * lastDirection holds the latest swipe and is passed to OnActionRelease as an int, and NONE means
 * a press with no swipe.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    /// <summary>
    /// The minimum magnitude for the swipe to be registered
    /// </summary>
    [SerializeField] public float swipeThreshold = 100f;

    // Start position of the finger's movement
    private Vector2 fingerDown;
    // End position of the finger's movement
    private Vector2 fingerUp;

    /// <summary>
    /// 上一次触发的方向
    /// </summary>
    public Direction lastDirection;

    /// <summary>
    /// Each On* method checks its delegate for null before invoking it, so a callback nobody set is
    /// skipped.
    /// </summary>
    public System.Action OnActionDown;

    public System.Action OnActionSwipeUp;
    public System.Action OnActionSwipeDown;
    public System.Action OnActionSwipeLeft;
    public System.Action OnActionSwipeRight;

    public System.Action<int> OnActionRelease;

    void Update()
    {
        // Touch wins; without a touch the mouse and the arrow keys are read.
        if (Input.touchCount > 0)
        {
            HandleTouch();
        }
        else
        {
            HandleMouse();
            HandleKeys();
        }
    }

    /// <summary>
    /// 处理触屏事件
    /// </summary>
    private void HandleTouch()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        // Every touch feeds the same fingerDown and fingerUp fields, so two fingers at once mix
        // their positions.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // 按下
                OnGesture(GestureEnum.DOWN, touch.position);
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // 移动
                OnGesture(GestureEnum.MOVING, touch.position);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // 离开
                OnGesture(GestureEnum.RELEASE, touch.position);
            }
        }
    }

    /// <summary>
    /// 处理鼠标事件
    /// </summary>
    private void HandleMouse()
    {
        // GetMouseButton is also true in the frame where GetMouseButtonDown is, so this order
        // makes the press frame count only as DOWN. MOVING then fires on every held frame, even
        // with no motion.
        if (Input.GetMouseButtonDown(0))
        {
            // 按下
            OnGesture(GestureEnum.DOWN, Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            // 移动
            OnGesture(GestureEnum.MOVING, Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // 离开
            OnGesture(GestureEnum.RELEASE, Input.mousePosition);
        }
    }

    /// <summary>
    /// 处理键盘事件
    /// </summary>
    private void HandleKeys()
    {
        // A key press fires OnDown and a swipe at once, so a key tap gives the same press, swipe,
        // release sequence as a drag. The else-if chain handles at most one key event per frame.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            OnDown();
            OnSwipeUp();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            OnDown();
            OnSwipeDown();
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnDown();
            OnSwipeLeft();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnDown();
            OnSwipeRight();
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            // Reports whichever direction the last pressed arrow stored in lastDirection.
            OnRelease();
        }
    }

    /// <summary>
    /// 手势
    /// </summary>
    /// <param name="gestureEnum">Gesture enum.</param>
    /// <param name="position">Position.</param>
    private void OnGesture(GestureEnum gestureEnum, Vector2 position)
    {
        switch (gestureEnum)
        {
            case GestureEnum.DOWN:
                {
                    // Both points start at the press, so a CheckSwipe right away sees zero travel.
                    this.fingerDown = position;
                    this.fingerUp = position;
                    OnDown();
                    break;
                }
            case GestureEnum.MOVING:
                {
                    this.fingerUp = position;
                    CheckSwipe();
                    break;
                }
            case GestureEnum.RELEASE:
                {
                    this.fingerUp = position;
                    CheckSwipe();
                    // CheckSwipe runs first so that a final swipe reaches lastDirection before the
                    // release reports it.
                    OnRelease();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// 检查是否滑动
    /// </summary>
    private void CheckSwipe()
    {
        // The axis with more travel wins and must exceed swipeThreshold; equal travel on both axes
        // fires nothing. Example, with a threshold of 100: a drag from (0,0) to (30,150) gives 150
        // > 100 and 150 > 30, so OnSwipeUp fires.
        if (verticalMove() > swipeThreshold && verticalMove() > horizontalMove())
        {
            if (this.fingerUp.y - this.fingerDown.y > 0)
            {
                OnSwipeUp();
            }
            else if (this.fingerUp.y - this.fingerDown.y < 0)
            {
                OnSwipeDown();
            }
            // Moving the start point to the current one lets a long drag fire again: with a
            // threshold of 100, a 250 px drag upward fires Up twice.
            this.fingerDown = fingerUp;
        }
        else if (horizontalMove() > swipeThreshold && horizontalMove() > verticalMove())
        {
            if (this.fingerUp.x - this.fingerDown.x > 0)
            {
                OnSwipeRight();
            }
            else if (this.fingerUp.x - this.fingerDown.x < 0)
            {
                OnSwipeLeft();
            }
            this.fingerDown = fingerUp;
        }
    }

    private float verticalMove()
    {
        return Mathf.Abs(this.fingerUp.y - this.fingerDown.y);
    }

    private float horizontalMove()
    {
        return Mathf.Abs(this.fingerUp.x - this.fingerDown.x);
    }
    // ======================== Action ================================

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Unity also calls a method named Reset in the editor when the component is reset; here it
        // only clears lastDirection and fires no callback.
        this.lastDirection = Direction.NONE;
    }

    public void OnDown()
    {
        this.lastDirection = Direction.NONE;
        if (this.OnActionDown != null)
        {
            this.OnActionDown();
        }
    }

    public void OnSwipeUp()
    {
        this.lastDirection = Direction.UP;

        if (this.OnActionSwipeUp != null)
        {
            this.OnActionSwipeUp();
        }
    }

    public void OnSwipeDown()
    {
        this.lastDirection = Direction.DOWN;
        if (this.OnActionSwipeDown != null)
        {
            this.OnActionSwipeDown();
        }
    }

    public void OnSwipeLeft()
    {
        this.lastDirection = Direction.LEFT;
        if (this.OnActionSwipeLeft != null)
        {
            this.OnActionSwipeLeft();
        }
    }

    public void OnSwipeRight()
    {
        this.lastDirection = Direction.RIGHT;
        if (this.OnActionSwipeRight != null)
        {
            this.OnActionSwipeRight();
        }
    }

    public void OnRelease()
    {
        if (this.OnActionRelease != null)
        {
            // The cast passes the enum's underlying integer value of the latest direction.
            this.OnActionRelease((int)this.lastDirection);
        }
    }
}
