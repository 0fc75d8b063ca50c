/*
 * A frame-driven one-shot timer. Schedule turns seconds into a due frame index, counted from the
 * last frame passed to OnLoginLoop. OnLoginLoop fires every item whose due frame has arrived.
 * Keyed items are also kept in a second dictionary so they can be cancelled or replaced; anonymous
 * items can only run. Each item's removed flag lets a callback cancel other items that were
 * already collected as due in the same frame.
 */
using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// 逻辑定时器：GameController 每帧调用 OnLoginLoop(帧序号)，每秒 TimeHelper.GameIndex 帧。
    /// Schedule 只执行一次；非空 key 会替换同名的待执行项，空 key 为匿名项。
    /// </summary>
    public class LogicScheduler
    {
        private class ScheduleItem
        {
            public Callback callback;
            public string key;
            public int dueIndex;
            public bool removed;
        }

        private List<ScheduleItem> _items = new List<ScheduleItem>();
        private Dictionary<string, ScheduleItem> _keyItems = new Dictionary<string, ScheduleItem>();
        private int _loopIndex = -1;

        public void Schedule(Callback callback, float seconds, string key = "")
        {
            if (callback == null)
            {
                return;
            }
            if (key == null)
            {
                key = string.Empty;
            }
            UnSchedule(key);
            // Example: 0.5 s at 60 frames per second is 30 frames. Anything that rounds below one
            // frame, including zero or negative seconds, is raised to one, so it runs no earlier
            // than the next loop call.
            int frames = (int)System.Math.Round(seconds * TimeHelper.GameIndex);
            if (frames < 1)
            {
                frames = 1;
            }
            // Before the first OnLoginLoop call _loopIndex is -1, so a one-frame item is due at
            // frame 0.
            ScheduleItem item = new ScheduleItem { callback = callback, key = key, dueIndex = _loopIndex + frames };
            _items.Add(item);
            if (key.Length > 0)
            {
                _keyItems[key] = item;
            }
        }

        public void UnSchedule(string key)
        {
            ScheduleItem item;
            if (string.IsNullOrEmpty(key) || !_keyItems.TryGetValue(key, out item))
            {
                return;
            }
            Remove(item);
        }

        public void OnLoginLoop(int loopIndex)
        {
            _loopIndex = loopIndex;
            if (_items.Count == 0)
            {
                return;
            }
            List<ScheduleItem> due = null;
            // Due items are gathered before any callback runs, so an item scheduled by a callback
            // during this pass waits at least until the next call.
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].dueIndex <= loopIndex)
                {
                    if (due == null)
                    {
                        due = new List<ScheduleItem>();
                    }
                    due.Add(_items[i]);
                }
            }
            if (due == null)
            {
                return;
            }
            for (int i = 0; i < due.Count; i++)
            {
                ScheduleItem item = due[i];
                // 已被前面的回调取消或替换
                if (item.removed)
                {
                    continue;
                }
                // 先移除再执行：回调里可以用同一个 key 重新 Schedule
                Remove(item);
                item.callback();
            }
        }

        private void Remove(ScheduleItem item)
        {
            item.removed = true;
            _items.Remove(item);
            ScheduleItem keyed;
            // The key entry is removed only if it still points at this item, so removing an item
            // never drops a different item registered under the same key.
            if (item.key.Length > 0 && _keyItems.TryGetValue(item.key, out keyed) && keyed == item)
            {
                _keyItems.Remove(item.key);
            }
        }
    }
}
