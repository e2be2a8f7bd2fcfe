/*
 * Slides a singleton UI panel between a shown and a hidden point through a four-state machine.
 * Show and Hide only start a move from a resting state. Update then steps the panel each frame
 * along the hide direction until it passes the target on the axis set by the orientation, where
 * Showed or Hided snap it onto the point and settle the state. Subclasses hook Show, Hide, Showed
 * and Hided to add effects and must call the base versions so the state still changes.
 */
using UnityEngine;

/// <summary>
/// Side the panel leaves by; it picks both the move direction and the axis tested for arrival.
/// </summary>
public enum HideOrientation
{
    Top, Bottom, Left, Right
}
public class AUUIBasePanel<T> : UnitySingleton<T> where T : AUUIBasePanel<T>
{
    /// <summary>
    /// Hide is the first member, so _state reads as Hide until Start sets it.
    /// </summary>
    protected enum State
    {
        Hide, Show, Hiding, Showing
    }

    [SerializeField]
    protected HideOrientation _hideOrientation;
    [SerializeField]
    protected Transform _showPoint;
    [SerializeField]
    protected Transform _hidePoint;
    [SerializeField]
    protected bool _isInitShow;
    [SerializeField]
    protected float _moveSpeed;

    protected State _state;
    protected Vector3 _hideDirection;
    protected Transform _mTrans;

    /// <summary>
    /// Returns true only when a show actually began; calls while shown or moving are ignored.
    /// </summary>
    public virtual bool Show()
    {
        if (_state == State.Hide)
        {
            _state = State.Showing;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like Show, this begins a move only from the fully shown state.
    /// </summary>
    public virtual bool Hide()
    {
        if (_state == State.Show)
        {
            _state = State.Hiding;
            return true;
        }
        return false;
    }

    protected virtual void Awake()
    {
        _mTrans = transform;
    }

    protected virtual void Start()
    {
        if (_isInitShow)
        {
            _state = State.Show;
            _mTrans.localPosition = _showPoint.localPosition;
        }
        else
        {
            _state = State.Hide;
            _mTrans.localPosition = _hidePoint.localPosition;
        }
        // Set here, so a move needs Start to have run first.
        _hideDirection = GetDirection(_hideOrientation);
    }

    protected virtual void Update()
    {
        if (_state == State.Showing)
        {
            Showing();
        }
        else if (_state == State.Hiding)
        {
            Hiding();
        }
    }

    protected virtual void Showing()
    {
        // Moves against the hide direction; e.g. _moveSpeed 1000 and a 0.02 delta move 20 units
        // this frame.
        _mTrans.localPosition -= _hideDirection * _moveSpeed * PauseRealTime.deltaTime;

        if (IsShowed())
        {
            Showed();
        }
    }
    protected virtual void Hiding()
    {
        _mTrans.localPosition += _hideDirection * _moveSpeed * PauseRealTime.deltaTime;

        if (IsHided())
        {
            Hided();
        }
    }

    protected virtual void Showed()
    {
        _state = State.Show;
        // Snapping onto the point removes any overshoot from the last step.
        _mTrans.localPosition = _showPoint.localPosition;
    }

    protected virtual void Hided()
    {
        _state = State.Hide;
        _mTrans.localPosition = _hidePoint.localPosition;
    }

    /// <summary>
    /// Each test is one-sided on one axis, so a step that jumps past the point still counts as
    /// arrived; e.g. Top hides upward, so showing is done once y falls to or below the show point.
    /// </summary>
    bool IsShowed()
    {
        if (_hideOrientation == HideOrientation.Top)
        {
            if (_mTrans.localPosition.y <= _showPoint.localPosition.y)
                return true;
        }
        else if (_hideOrientation == HideOrientation.Bottom)
        {
            if (_mTrans.localPosition.y >= _showPoint.localPosition.y)
                return true;
        }
        else if (_hideOrientation == HideOrientation.Left)
        {
            if (_mTrans.localPosition.x >= _showPoint.localPosition.x)
                return true;
        }
        else
        {
            if (_mTrans.localPosition.x <= _showPoint.localPosition.x)
                return true;
        }
        return false;
    }

    bool IsHided()
    {
        if (_hideOrientation == HideOrientation.Top)
        {
            if (_mTrans.localPosition.y >= _hidePoint.localPosition.y)
                return true;
        }
        else if (_hideOrientation == HideOrientation.Bottom)
        {
            if (_mTrans.localPosition.y <= _hidePoint.localPosition.y)
                return true;
        }
        else if (_hideOrientation == HideOrientation.Left)
        {
            if (_mTrans.localPosition.x <= _hidePoint.localPosition.x)
                return true;
        }
        else
        {
            if (_mTrans.localPosition.x >= _hidePoint.localPosition.x)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Any value other than Top, Bottom or Left falls through to right.
    /// </summary>
    Vector3 GetDirection(HideOrientation hideOrientation)
    {
        if (hideOrientation == HideOrientation.Top)
        {
            return Vector3.up;
        }
        else if (hideOrientation == HideOrientation.Bottom)
        {
            return Vector3.down;
        }
        else if (hideOrientation == HideOrientation.Left)
        {
            return Vector3.left;
        }
        return Vector3.right;
    }
}
