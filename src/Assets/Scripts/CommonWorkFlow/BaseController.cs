/*
 * A base class for list panels that binds data items to prebuilt cell objects named Item0, Item1
 * and so on under Viewport/Content. Fill looks up each cell component by position the first time
 * it is needed and caches it. It then refreshes each cell that has an item and hides the rest, so
 * the cache only grows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 列表控制器基类：在 Viewport/Content 下为每一条数据创建（或复用）一个单元格 Item0..ItemN
    /// </summary>
    public class BaseController<T> : MonoBehaviour
    {
        protected List<BaseCell<T>> _cells = new List<BaseCell<T>>();

        private RectTransform _content;

        /// <summary>
        /// 列表内容节点
        /// </summary>
        protected RectTransform Content
        {
            get
            {
                if (_content == null)
                {
                    _content = transform.Find("Viewport/Content").GetComponent<RectTransform>();
                }
                return _content;
            }
        }

        /// <summary>
        /// 按数据创建/复用单元格并刷新内容，多余的单元格隐藏
        /// </summary>
        protected void Fill<TCell>(List<T> items) where TCell : BaseCell<T>
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (i >= _cells.Count)
                {
                    // Precondition: a child named "Item" plus the index must already exist under
                    // Content, because cells are looked up here rather than created.
                    Transform item = Content.Find("Item" + i);
                    _cells.Add(item.GetComponent<TCell>());
                }
                if (!_cells[i].gameObject.activeSelf)
                {
                    _cells[i].gameObject.SetActive(true);
                }
                _cells[i].UpdateContent(items[i]);
            }
            // Cells past the item count are deactivated but stay cached, so they can be reused
            // when the list grows again.
            for (int i = items.Count; i < _cells.Count; i++)
            {
                _cells[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 滚动条回到顶部
        /// </summary>
        public void ReductionContentRectTransform()
        {
            Content.anchoredPosition = Vector2.zero;
        }
    }
}
