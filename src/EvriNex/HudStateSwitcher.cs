using System;
using System.Collections.Generic;
using Extensions;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// Shows the HUD elements of the current state: each element is registered under a mask of
    /// HUD state bits and is active while the selected state shares a bit with that mask.
    /// </summary>
    public class HudStateSwitcher : PermanentSingleton
    {
        private readonly List<KeyValuePair<long, HudStateItem>> items_ = new List<KeyValuePair<long, HudStateItem>>();

        public event Action Changed;

        public long SelectedType { get; private set; }

        public void Register(long mask, params GameObject[] objects)
        {
            foreach (GameObject gameObject in objects)
            {
                Add(mask, new HudStateItem(gameObject));
            }
        }

        public void Register(long mask, params Behaviour[] behaviours)
        {
            foreach (Behaviour behaviour in behaviours)
            {
                Add(mask, new HudStateItem(behaviour));
            }
        }

        public void Switch(long state)
        {
            SelectedType = state;
            // Elements destroyed with their screens are dropped.
            items_.RemoveAll(item => item.Value.gameObject == null);
            foreach (KeyValuePair<long, HudStateItem> item in items_)
            {
                Apply(item.Key, item.Value);
            }
            Changed.SafeInvoke();
        }

        private void Add(long mask, HudStateItem item)
        {
            items_.Add(new KeyValuePair<long, HudStateItem>(mask, item));
            Apply(mask, item);
        }

        private void Apply(long mask, HudStateItem item)
        {
            item.gameObject.SetActive(SelectedType.Contains(mask));
            if (item.Updated != null)
            {
                item.Updated(SelectedType);
            }
        }
    }
}
