/*
 * Each frame drains the broken-piece queue (PoolManager list 2). Every piece's worth is multiplied
 * by the active buffs, added to collected money and to experience, counted as crushed, and
 * returned to the pool. One money-update event is sent per drained batch. Pieces reach that list
 * from the crusher or from a tap.
 */
using System.Collections.Generic;
using CommonWorkFlow;
using UnityEngine;

// 收集器：每帧收走碎块，按当前 buff 把售价加到收集栏和经验
public class BallsCollector : MonoBehaviour
{
    private void Update()
    {
        List<ProductsBall> broken = PoolManager._ins.CurrentBallsInWorld2;
        if (broken.Count == 0)
        {
            return;
        }

        // RecycleBall removes the piece from this list, so the loop always takes index 0 and ends
        // when the list is empty.
        while (broken.Count > 0)
        {
            ProductsBall ball = broken[0];
            BigInteger value = WorthWithBuffs(ball.Worth);
            GameDataUtils._collectMoney += value;
            GameController._instance.AddCurrentExpUnit(value);
            GameDataUtils._achievementBuriedPoint._CurshedNum++;
            PoolManager._ins.RecycleBall(ball);
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateOnlyCollectMoney");
    }

    /*buff 0：广告倍数（限时）；1：永久加成（累加后的总倍数）；2：仪表盘倍数（限时）；3：稀有金属*/
    private BigInteger WorthWithBuffs(BigInteger worth)
    {
        // Buffs are read by fixed slot: 0 and 2 count only while their duration runs, 1 always; a
        // multiplier of 0 or less is skipped rather than zeroing the worth.
        BaseBuff[] buffs = GameDataUtils._AllBuffsList;
        if (buffs[0].duration > 0 && buffs[0].Multi > 0)
        {
            worth *= buffs[0].Multi;
        }

        if (buffs[1].Multi > 0)
        {
            worth *= buffs[1].Multi;
        }

        if (buffs[2].duration > 0 && buffs[2].Multi > 0)
        {
            worth *= buffs[2].Multi;
        }

        if (buffs[3].duration > 0 && "RareMetals".Equals(buffs[3].StrID))
        {
            // The rare-metal factor is passed as an int scaled by 1000, so 1.5 becomes 1500.
            worth = GameDataUtils.MultiplyBigInteger(worth, (int) (GameDataUtils._randomContentSP.SpOutPutData * 1000));
        }

        return worth;
    }
}
