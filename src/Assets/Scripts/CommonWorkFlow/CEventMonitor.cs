/*
 * A static listener registry keyed by event name, plus the argument class passed to game-data
 * listeners and an instance wrapper around the registry. The dictionary is static inside a generic
 * class, so each type argument T gets its own table. CommonFlowEventMonitor sends everything to
 * the CEventObj table, so it shares listeners with direct CEventMonitor<CEventObj> calls. Dispatch
 * calls listeners in the order they registered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 事件监听表：按事件名登记监听，派发时把 (事件名, 参数) 交给每个监听
    /// </summary>
    public class CEventMonitor<T>
    {
        private static Dictionary<string, List<Callback<string, T>>> _listeners = new Dictionary<string, List<Callback<string, T>>>();

        public static void AddEventListener(string eventName, Callback<string, T> listener)
        {
            if (listener == null)
            {
                return;
            }
            List<Callback<string, T>> list;
            if (!_listeners.TryGetValue(eventName, out list))
            {
                list = new List<Callback<string, T>>();
                _listeners.Add(eventName, list);
            }
            // Registering the same delegate again is ignored, so a listener fires at most once per
            // dispatch.
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public static void RemoveEventListener(string eventName, Callback<string, T> listener)
        {
            List<Callback<string, T>> list;
            if (_listeners.TryGetValue(eventName, out list))
            {
                list.Remove(listener);
            }
        }

        public static void DisPatchEvent(string eventName, T obj = default(T))
        {
            List<Callback<string, T>> list;
            if (!_listeners.TryGetValue(eventName, out list) || list.Count == 0)
            {
                return;
            }
            // Looping over a copy lets listeners add or remove listeners during dispatch without
            // breaking the loop; such changes take effect from the next dispatch.
            Callback<string, T>[] snapshot = list.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                snapshot[i](eventName, obj);
            }
        }
    }

    /// <summary> 派发给监听的参数 </summary>
    public class CEventObj
    {
        public enum AnimType
        {
            COIN = 0,
            GEM
        }

        public BigInteger _Money;
        public AnimType GatherTypeAnim;
        public bool iShow;
        public int partIndex = -1;
        public Vector3 StartPos;
    }

    /// <summary>
    /// 游戏数据事件：与 CEventMonitor&lt;CEventObj&gt; 共用同一张监听表
    /// </summary>
    public class CommonFlowEventMonitor
    {
        public static CommonFlowEventMonitor _ins;

        /// <summary>
        /// Each new instance overwrites the static _ins, so it always refers to the most recently
        /// constructed one.
        /// </summary>
        public CommonFlowEventMonitor()
        {
            _ins = this;
        }

        public void AddDBKeyEventListener(string eventName, Callback<string, CEventObj> listener)
        {
            CEventMonitor<CEventObj>.AddEventListener(eventName, listener);
        }

        public void RemoveDBKeyEventListener(string eventName, Callback<string, CEventObj> listener)
        {
            CEventMonitor<CEventObj>.RemoveEventListener(eventName, listener);
        }

        public void DispatchDBEvent(string eventName, CEventObj obj = null)
        {
            CEventMonitor<CEventObj>.DisPatchEvent(eventName, obj);
        }
    }
}
