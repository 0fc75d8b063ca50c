/*
 * A lazily created singleton that opens panels from Resources prefabs and tracks one base panel
 * plus a stack of popups. OpenPanel reuses the cached instance for a name, or else instantiates
 * the prefab at path. It then records the panel as the base or moves it to the top of the popup
 * stack, activates it and calls OnEnter. CloseCurrentPanel works only on the popup stack and calls
 * OnExit before deactivating the panel.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow.UIBase
{
    public enum OpenPanelType
    {
        /// <summary> 底层界面（主界面），CloseCurrentPanel 不会关闭它 </summary>
        Open_Mul,
        /// <summary> 弹出界面：压在已打开的界面之上，不隐藏下面的界面 </summary>
        Open_NotDisable
    }

    /// <summary>
    /// 界面管理：每个名字只实例化一次预制体，作为名为该名字的根物体
    /// </summary>
    public class PanelManager
    {
        private static PanelManager _instance;

        public static PanelManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PanelManager();
                }
                return _instance;
            }
        }

        private Dictionary<string, BaseView> _panels = new Dictionary<string, BaseView>();
        private List<BaseView> _popups = new List<BaseView>();
        private BaseView _baseView;

        public T OpenPanel<T>(string name, string path, OpenPanelType type) where T : BaseView
        {
            BaseView view;
            T panel;
            // Under Unity's equality a destroyed view compares equal to null, so a destroyed
            // cached panel is instantiated again.
            if (_panels.TryGetValue(name, out view) && view != null)
            {
                panel = view as T;
                if (panel == null)
                {
                    panel = view.gameObject.GetComponent<T>();
                }
            }
            else
            {
                GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
                go.name = name;
                panel = go.GetComponent<T>();
                _panels[name] = panel;
            }

            if (type == OpenPanelType.Open_Mul)
            {
                // Opening a base panel neither closes the previous base panel nor any popups.
                _baseView = panel;
            }
            else
            {
                // Removing first keeps each panel in the stack at most once and moves a reopened
                // popup to the top.
                _popups.Remove(panel);
                _popups.Add(panel);
            }
            panel.gameObject.SetActive(true);
            panel.OnEnter();
            return panel;
        }

        /// <summary> 关闭最上层的弹出界面；没有弹出界面时什么也不做 </summary>
        public void CloseCurrentPanel()
        {
            if (_popups.Count == 0)
            {
                return;
            }
            BaseView top = _popups[_popups.Count - 1];
            _popups.RemoveAt(_popups.Count - 1);
            top.OnExit();
            top.gameObject.SetActive(false);
        }
    }
}
