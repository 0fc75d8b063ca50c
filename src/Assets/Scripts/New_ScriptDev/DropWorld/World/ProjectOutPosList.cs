/*
 * Holds the exit points and their matching exit animators set in the scene; both arrays start
 * empty.
 */
using UnityEngine;

// 各车辆的出车口（场景里配置 12 个点），出口动画可以为空
public class ProjectOutPosList : MonoBehaviour
{
    public Transform[] OutPutPos = new Transform[0];
    public Animator[] outSpriteAnimator = new Animator[0];
}
