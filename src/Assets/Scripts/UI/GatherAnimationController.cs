/*
 * Records the type and count of each coin-animation request, then starts every particle target.
 */
using CommonWorkFlow;
using UnityEngine;

/// <summary>
/// 收集金币/钻石的飞行动画
/// </summary>
public class GatherAnimationController : MonoBehaviour
{
    [HideInInspector]
    public CEventObj.AnimType lastAnimType;
    [HideInInspector]
    public int playCount;

    public void PlayCoinAnimation(Vector2 endPos, SingleParticleSysCtrl[] targets, CEventObj.AnimType type)
    {
        lastAnimType = type;
        playCount++;
        // The type and count are updated even when there are no targets to play.
        if (targets == null)
        {
            return;
        }
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].Play();
        }
    }
}
