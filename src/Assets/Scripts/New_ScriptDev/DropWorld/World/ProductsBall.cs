/*
 * Moves a car at a fixed speed toward the slot its queue index gives it, and flags it as arrived
 * once it is there; the press and the crusher only take arrived cars. A tap on a car in queue 0 or
 * 1 sends it straight to the broken queue, subject to the guidance gate.
 */
using UnityEngine;

// 一辆车：没有物理，每帧向所在队列的位置移动；点击直接打碎
public class ProductsBall : MonoBehaviour
{
    public Rigidbody2D Rig;
    public bool isBoom; //炸弹车
    public int _mIndexID; //车辆序号
    public BigInteger Worth; //售价
    [HideInInspector] public bool IsArrived; //已到达排队位置

    private const float MoveSpeed = 60f; //每秒移动距离
    private Animation _boomAnim;

    public void SetDataAndSpriteSm(CurrentBallData data)
    {
        _mIndexID = data._indexID;
        Worth = data.WorthBase;
    }

    public void SetGravityScale()
    {
        Rig.gravityScale = GameDataUtils.GravityFoce;
    }

    /*炸弹车动画*/
    public void PlaySpriteAnimation()
    {
        if (_boomAnim == null)
        {
            _boomAnim = GetComponent<Animation>();
        }

        _boomAnim.Play();
    }

    private void Update()
    {
        Vector3 target;
        if (!PoolManager._ins.GetSlotPosition(this, out target))
        {
            // Cars in list 2 or outside any queue keep their position.
            return;
        }

        Vector3 pos = transform.position;
        float distance = Vector3.Distance(pos, target);
        float step = MoveSpeed * Time.deltaTime;
        // Snaps to the target when the remaining distance fits in this frame's step. For example,
        // at 60 units/s and 0.02 s the step is 1.2, so a car 3 units away moves 40% of the way (k
        // = 0.4).
        if (distance <= step)
        {
            transform.position = target;
            IsArrived = true;
        }
        else
        {
            float k = step / distance;
            transform.position = new Vector3(pos.x + (target.x - pos.x) * k, pos.y + (target.y - pos.y) * k,
                pos.z + (target.z - pos.z) * k);
        }
    }

    /*点击打碎：引导中只有允许点击时才生效*/
    private void OnMouseDown()
    {
        PoolManager pool = PoolManager._ins;
        // Cars that are already broken or back in the pool ignore taps.
        if (!pool.CurrentBallsInWorld0.Contains(this) && !pool.CurrentBallsInWorld1.Contains(this))
        {
            return;
        }

        if (GameDataUtils.IsinGuidance)
        {
            MapRoot mapRoot = GameController._instance._mapRoot;
            if (!mapRoot.guidanceBallClick)
            {
                return;
            }

            mapRoot.OnClickProBallInGuidance();
        }

        GameDataUtils._achievementBuriedPoint._TapAndBreak++;
        pool.MoveToWorld(this, 2);
    }
}
