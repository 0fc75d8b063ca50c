/*
 * Runs the press on a scheduler loop. Each tick waits while the crusher is blocked, idles while
 * Speed is 0 or guidance has not reached its press step, or otherwise moves the first arrived
 * whole car from list 0 to list 1 and then waits 1/Speed seconds. The other methods only store
 * scale and tint values.
 */
using System.Collections.Generic;
using UnityEngine;

// 压机：每 1/Speed 秒把一辆到位的整车压扁，送到碎机前排队
public class MotionClip : MonoBehaviour
{
    public Transform ClipPoint;
    public float Speed = 1f; //每秒压几次（引导中设为 0 暂停）
    public float Size = 1f;
    public float colorAlpha; //加速特效透明度
    public Color color = new Color(1f, 1f, 1f, 0f);

    private const float IdleCheckTime = 0.1f; //暂停时的检查间隔
    private const float BlockWaitTime = 2f; //碎机堵塞时等待（同 MapRoot.ReStartGameLoop）

    private void Awake()
    {
        ClipPoint = transform.Find("ClipPoint");
    }

    private void Start()
    {
        // The first run comes after the idle interval; each run then schedules the next itself.
        GameController._instance.mLogicScheduler.Schedule(LoopMotionClip, IdleCheckTime, "LoopMotionClip");
    }

    public void LoopMotionClip()
    {
        MapRoot mapRoot = GameController._instance._mapRoot;
        float delay;
        // A crusher blockage takes precedence over the Speed and guidance checks.
        if (mapRoot.MfactoryFlowState == FactoryFlowState.CrushBlock)
        {
            delay = BlockWaitTime;
        }
        else if (Speed <= 0 || (GameDataUtils.IsinGuidance && !mapRoot.guidancethreePoint))
        {
            //引导中：等玩家点碎引导车后再开压
            delay = IdleCheckTime;
        }
        else
        {
            PressOnce();
            // The branch above ensures Speed is above 0; a Speed of 2 gives a 0.5-second wait.
            delay = 1f / Speed;
        }

        GameController._instance.mLogicScheduler.Schedule(LoopMotionClip, delay, "LoopMotionClip");
    }

    private void PressOnce()
    {
        List<ProductsBall> waiting = PoolManager._ins.CurrentBallsInWorld0;
        // Cars still moving into their slot are skipped; at most one car is pressed per tick, and
        // none if no car has arrived.
        for (int i = 0; i < waiting.Count; i++)
        {
            if (waiting[i].IsArrived)
            {
                PoolManager._ins.MoveToWorld(waiting[i], 1);
                return;
            }
        }
    }

    public void SetingMotionClip()
    {
        ClipPoint.localScale = new Vector3(Size, Size, 1f);
    }

    public void SetColorAlpha(float alpha)
    {
        colorAlpha = alpha;
        color = new Color(color.r, color.g, color.b, alpha);
    }

    public void SetColorNormal()
    {
        color = new Color(1f, 1f, 1f, colorAlpha);
    }

    public void SetColorYellow()
    {
        color = new Color(1f, 0.92f, 0.016f, colorAlpha);
    }
}
