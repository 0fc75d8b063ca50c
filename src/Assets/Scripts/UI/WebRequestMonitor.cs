using UnityEngine;

/// <summary>
/// 网络请求监控（GameController 物体上的组件，没有被调用的成员）
/// </summary>
public class WebRequestMonitor : MonoBehaviour
{
}
