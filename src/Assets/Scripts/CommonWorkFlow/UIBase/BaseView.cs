using UnityEngine;

namespace CommonWorkFlow.UIBase
{
    /// <summary> 界面基类：PanelManager 打开时调用 OnEnter，关闭时调用 OnExit </summary>
    public class BaseView : MonoBehaviour
    {
        public BaseView() { }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }
    }
}
