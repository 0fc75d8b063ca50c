/*
 * Moves the RectTransform's y toward the target over 10 frames. Each frame covers the remaining
 * distance divided by the frames left, so going from 0 to 100 steps 10 per frame and lands exactly
 * on 100. Nothing moves until LerpPos has been called.
 */
using UnityEngine;

// 工厂画面滚动：几帧内把 anchoredPosition.y 移到目标值
public class DropCameraScroll : MonoBehaviour
{
    private const int LerpFrames = 10;

    private RectTransform _rect;
    private float _targetY;
    private int _framesLeft;

    public void LerpPos(int y)
    {
        _rect = GetComponent<RectTransform>();
        _targetY = y;
        _framesLeft = LerpFrames;
    }

    private void Update()
    {
        if (_framesLeft <= 0)
        {
            return;
        }

        Vector2 pos = _rect.anchoredPosition;
        float y = pos.y + (_targetY - pos.y) / _framesLeft;
        _framesLeft--;
        _rect.anchoredPosition = new Vector2(pos.x, y);
    }
}
