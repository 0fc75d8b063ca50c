using UnityEngine;

/// <summary>
/// 镜头震动（GameController.shakeCamera，没有被调用的成员）
/// </summary>
public class ShakeCamera : MonoBehaviour
{
}
