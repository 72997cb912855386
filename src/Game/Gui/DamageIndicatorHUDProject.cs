/*
 * Shows one direction indicator for each attacker that damages the local player. Resubscribe
 * attaches OnMyPlayerGetDamage to CombatInteraction's MyPlayerGetDamage event. Each hit either
 * refreshes the existing indicator for that attacker's persId or clones the hidden template into
 * the container. Indicators report back through OnRemoveIndicator, which destroys the object and
 * drops its dictionary entry, and Dispose clears all indicators before detaching the handler.
 */
using System.Collections.Generic;
using EvriNex.Gui;
using EvriNex.Models;
using EvriNex.Player;
using UnityEngine;

namespace Game.Gui
{
    public class DamageIndicatorHUDProject : HeadUpDisplay
    {
        DamageIndicatorHudHierarchy _hierarchy;
        CombatInteraction _combatInteraction;
        MyPlayerManager _myPlayerManager;

        /// <summary>
        /// Keyed by attacker persId, so repeated hits from one attacker reuse a single indicator
        /// instead of adding more.
        /// </summary>
        Dictionary<string, DamageIndicatorHudItem> _indicators = new Dictionary<string, DamageIndicatorHudItem>();

        public DamageIndicatorHUDProject()
        {
            _hierarchy = prefabsManager.InstantiateNGUIIn<DamageIndicatorHudHierarchy>("UIDamageIndicatorHudProject", nguiManager.UiRoot.gameObject);
            // The template stays inactive and only its clones are shown, each switched on in
            // AddIndicator.
            _hierarchy.template.gameObject.SetActive(false);
        }

        public override void Resubscribe()
        {
            // Detaching first keeps the handler from being attached twice when Resubscribe is
            // called more than once.
            Unsubscribe();
            Subscribe();
        }

        void Subscribe()
        {
            // The result is not checked here, but AddIndicator later reads _myPlayerManager.model.
            SingletonManager.TryGet(out _myPlayerManager);
            if (SingletonManager.TryGet(out _combatInteraction))
            {
                _combatInteraction.MyPlayerGetDamage += OnMyPlayerGetDamage;
            }
        }

        void Unsubscribe()
        {
            if (_combatInteraction != null)
            {
                _combatInteraction.MyPlayerGetDamage -= OnMyPlayerGetDamage;
            }
        }

        public override void Dispose()
        {
            Clean();
            Unsubscribe();
        }

        void OnMyPlayerGetDamage(PlayerStatsModel attacker)
        {
            DamageIndicatorHudItem indicator;

            if (_indicators.ContainsKey(attacker.persId))
            {
                indicator = _indicators[attacker.persId];
            }
            else
            {
                indicator = AddIndicator(attacker);
            }

            indicator.Refresh();
        }

        DamageIndicatorHudItem AddIndicator(PlayerStatsModel attacker)
        {
            var go = NGUITools.AddChild(_hierarchy.container.gameObject, _hierarchy.template.gameObject);
            var item = go.GetComponent<DamageIndicatorHudItem>();
            item.Setup(_myPlayerManager.model, attacker, OnRemoveIndicator);
            go.SetActive(true);
            _indicators.Add(attacker.persId, item);

            return item;
        }

        void OnRemoveIndicator(string persId)
        {
            DamageIndicatorHudItem indicator;
            if (_indicators.TryGetValue(persId, out indicator))
            {
                Object.Destroy(indicator.gameObject);
                _indicators.Remove(persId);
            }
        }

        void Clean()
        {
            // Iterate over a copy of the keys because OnRemoveIndicator removes entries from the
            // dictionary during the loop.
            foreach (var persId in new List<string>(_indicators.Keys))
            {
                OnRemoveIndicator(persId);
            }
            _indicators.Clear();
        }
    }
}
