using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 列表单元格基类：列表控制器为每一条数据创建一个单元格并调用 UpdateContent
    /// </summary>
    public abstract class BaseCell<T> : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        /// <summary>
        /// 用一条数据刷新单元格
        /// </summary>
        public abstract void UpdateContent(T data);
    }
}
