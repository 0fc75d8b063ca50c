/*
 * Counts each play request; that count is its only state.
 */
using UnityEngine;

/// <summary>
/// 单个粒子特效（金币/钻石到达时的闪光）
/// </summary>
public class SingleParticleSysCtrl : MonoBehaviour
{
    [HideInInspector]
    public int playCount;

    public void Play()
    {
        playCount++;
    }
}
