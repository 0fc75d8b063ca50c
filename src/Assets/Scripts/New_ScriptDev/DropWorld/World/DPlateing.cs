/*
 * Runs the crusher on a self-rescheduling timer. Each tick moves arrived cars from the pressed
 * queue (PoolManager list 1) to the broken queue (list 2), where BallsCollector cashes them. At
 * most teethNum cars go per tick, except that crushing a bomb car sends every remaining pressed
 * car too. The other public methods only set scale, speed and tint values.
 */
using System.Collections.Generic;
using UnityEngine;

// 碎机：每 Speed 秒咬碎最多 teethNum 辆到位的压扁车（炸弹车炸碎全部压扁车）
public class DPlateing : MonoBehaviour
{
    public float _DPlateingDivisionPoint; //齿轮分界点
    public float Radio = 1f; //碎机大小
    public float teethSize = 1f;
    public float Speed = 0.5f; //两次咬合的间隔（秒）
    public int teethNum = 1;
    public float teethAlpha; //加速特效透明度
    public Color teethColor = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// Lower bound on the tick interval; a Speed of 0.02 is scheduled as 0.05 seconds.
    /// </summary>
    private const float MinSpeed = 0.05f;
    /// <summary>
    /// Speed used at the last scheduling, which CallSpeedChangeOnly compares against to detect a
    /// change.
    /// </summary>
    private float _loopSpeed = -1f; //当前循环使用的间隔

    private void Start()
    {
        ScheduleLoop();
    }

    private void ScheduleLoop()
    {
        _loopSpeed = Speed;
        GameController._instance.mLogicScheduler.Schedule(LoopDPlateing, Speed > MinSpeed ? Speed : MinSpeed,
            "DPlateingLoop");
    }

    private void LoopDPlateing()
    {
        Crush();
        ScheduleLoop();
    }

    private void Crush()
    {
        PoolManager pool = PoolManager._ins;
        List<ProductsBall> pressed = pool.CurrentBallsInWorld1;
        int count = 0;
        bool boom = false;
        // i advances only for skipped cars: MoveToWorld removes a crushed car from this list, so
        // the next car shifts into index i. A teethNum of 0 or less still crushes one car.
        for (int i = 0; i < pressed.Count && count < (teethNum > 1 ? teethNum : 1);)
        {
            ProductsBall ball = pressed[i];
            if (!ball.IsArrived)
            {
                i++;
                continue;
            }

            boom |= ball.isBoom;
            pool.MoveToWorld(ball, 2);
            count++;
        }

        // A bomb clears the whole queue, including cars still moving into place; each move removes
        // index 0.
        while (boom && pressed.Count > 0)
        {
            pool.MoveToWorld(pressed[0], 2);
        }
    }

    /*只改速度：间隔变了就按新间隔重新计时*/
    public void CallSpeedChangeOnly()
    {
        if (Speed != _loopSpeed)
        {
            ScheduleLoop();
        }
    }

    public void CallSetTriangSizeOnly()
    {
        transform.Find("Teeth").localScale = new Vector3(teethSize, teethSize, 1f);
    }

    public void OnSetingDPlateing()
    {
        transform.localScale = new Vector3(Radio, Radio, 1f);
    }

    public void SetTeethAlpha(float alpha)
    {
        teethAlpha = alpha;
        teethColor = new Color(teethColor.r, teethColor.g, teethColor.b, alpha);
    }

    public void SetTeethNormal()
    {
        teethColor = new Color(1f, 1f, 1f, teethAlpha);
    }

    public void SetTeethYellow()
    {
        teethColor = new Color(1f, 0.92f, 0.016f, teethAlpha);
    }
}
