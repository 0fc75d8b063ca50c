/*
 * Slides a panel linearly between two anchored positions over duration seconds, starting from
 * wherever the panel is when Play is called.
 */
using UnityEngine;

/// <summary>
/// 侧边面板在两个 anchoredPosition 之间滑动：PlayForward 滑到 to（打开），PlayReverse 滑回 from（收起）
/// </summary>
public class HCTweenRectTranPosition : MonoBehaviour
{
    public Vector2 from = new Vector2(1110f, 0f);
    public Vector2 to = Vector2.zero;
    public float duration = 0.2f;

    private RectTransform _rect;
    private Vector2 _start;
    private Vector2 _end;
    /// <summary>
    /// A negative value means idle; Update does nothing until Play sets it to 0.
    /// </summary>
    private float _time = -1f;

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _rect.anchoredPosition = from;
    }

    public void PlayForward()
    {
        Play(to);
    }

    public void PlayReverse()
    {
        Play(from);
    }

    private void Play(Vector2 end)
    {
        // Starting from the current position lets a reverse started mid-slide continue without a
        // jump.
        _start = _rect.anchoredPosition;
        _end = end;
        _time = 0f;
        if (duration <= 0f)
        {
            Step(1f);
        }
    }

    private void Update()
    {
        if (_time < 0f)
        {
            return;
        }
        _time += Time.deltaTime;
        // t is clamped to 1 so the slide ends exactly on the target. With duration 0.2, after 0.05
        // s t is 0.25 and x goes from 1110 to 832.5.
        Step(_time >= duration ? 1f : _time / duration);
    }

    private void Step(float t)
    {
        _rect.anchoredPosition = new Vector2(_start.x + (_end.x - _start.x) * t, _start.y + (_end.y - _start.y) * t);
        if (t >= 1f)
        {
            _time = -1f;
        }
    }
}
