/*
 * Owns every car object and the three queues that fix where a car is in the factory: list 0 waits
 * to be pressed, list 1 waits to be crushed, list 2 waits to be collected. Cars enter list 0
 * through DequeueProductForPool, advance only through MoveToWorld, and leave through RecycleBall
 * into a free queue for reuse. A car's index in list 0 or 1 also gives its slot position, which
 * ProductsBall reads each frame.
 */
using System.Collections.Generic;
using UnityEngine;

// 车辆对象池（场景0创建，常驻）。三条队列：0 整车等压，1 压扁等碎，2 碎块等收集
public class PoolManager : MonoBehaviour
{
    public static PoolManager _ins;

    public List<ProductsBall> CurrentBallsInWorld0 = new List<ProductsBall>();
    public List<ProductsBall> CurrentBallsInWorld1 = new List<ProductsBall>();
    public List<ProductsBall> CurrentBallsInWorld2 = new List<ProductsBall>();

    private readonly Queue<ProductsBall> _freeBalls = new Queue<ProductsBall>();
    private WarningLines _warningLines;

    private void Awake()
    {
        _ins = this;
    }

    public void InitPool()
    {
        DontDestroyOnLoad(gameObject);
        // Clearing drops references only; cars in these lists are not deactivated or returned to
        // the free queue.
        CurrentBallsInWorld0.Clear();
        CurrentBallsInWorld1.Clear();
        CurrentBallsInWorld2.Clear();
    }

    /*取出一辆车放到出口位置，进入等压队列*/
    public ProductsBall DequeueProductForPool(ProductsBallType type, Vector3 pos)
    {
        // Reuses a recycled car when one exists, otherwise builds a new one; state left from its
        // previous run is reset below.
        ProductsBall ball = _freeBalls.Count > 0 ? _freeBalls.Dequeue() : CreateBall();
        ball.transform.position = pos;
        ball.isBoom = false;
        ball.Rig.velocity = Vector2.zero;
        ball.gameObject.SetActive(true);
        MoveToWorld(ball, 0);
        return ball;
    }

    private ProductsBall CreateBall()
    {
        GameObject go = new GameObject("ProductsBall");
        go.SetActive(false);
        go.transform.SetParent(transform);
        Rigidbody2D rig = go.AddComponent<Rigidbody2D>();
        ProductsBall ball = go.AddComponent<ProductsBall>();
        ball.Rig = rig;
        return ball;
    }

    /*把车移到下一条队列：0 等压，1 等碎，2 等收集*/
    public void MoveToWorld(ProductsBall ball, int world)
    {
        // Removing from all three lists first keeps a car in at most one queue, whichever one it
        // came from.
        RemoveFromWorlds(ball);
        GetWorld(world).Add(ball);
        // A moved car must reach its new slot before the press or crusher will take it.
        ball.IsArrived = false;
    }

    public void RecycleBall(ProductsBall ball)
    {
        RemoveFromWorlds(ball);
        // Prevents a car from being queued twice, which would hand it out twice.
        if (_freeBalls.Contains(ball))
        {
            return;
        }

        ball.gameObject.SetActive(false);
        _freeBalls.Enqueue(ball);
    }

    private void RemoveFromWorlds(ProductsBall ball)
    {
        CurrentBallsInWorld0.Remove(ball);
        CurrentBallsInWorld1.Remove(ball);
        CurrentBallsInWorld2.Remove(ball);
    }

    private List<ProductsBall> GetWorld(int world)
    {
        // Any value other than 0 or 1 selects list 2.
        if (world == 0) return CurrentBallsInWorld0;
        if (world == 1) return CurrentBallsInWorld1;
        return CurrentBallsInWorld2;
    }

    /*车辆在队列里的目标位置（排队点 + 序号 * 间距），碎块不再移动*/
    public bool GetSlotPosition(ProductsBall ball, out Vector3 pos)
    {
        pos = ball.transform.position;
        if (GameController._instance == null || GameController._instance._mapRoot == null)
        {
            // Before the map exists, false is returned together with the car's current position.
            return false;
        }

        if (_warningLines == null)
        {
            _warningLines = GameController._instance._mapRoot.transform.Find("WarningLines").GetComponent<WarningLines>();
        }

        // Slots follow list order, so when the front car leaves, every car behind it gets the slot
        // one place forward. Cars in list 2 get no slot and stay where they are.
        int index = CurrentBallsInWorld0.IndexOf(ball);
        if (index >= 0)
        {
            pos = _warningLines.QueuePoint(0, index);
            return true;
        }

        index = CurrentBallsInWorld1.IndexOf(ball);
        if (index >= 0)
        {
            pos = _warningLines.QueuePoint(1, index);
            return true;
        }

        return false;
    }
}
