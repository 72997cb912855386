using System;
using System.Collections.Generic;
using System.Linq;
using Content;
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using EvriNex.Logic;
using EvriNex.Managers;
using EvriNex.Models;
using SolleTo.Infrastructure.FileSystem;
using Game.Gui;
using Game.Prompts;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The arrow model the prompts point with.
    /// </summary>
    public class PromptsView
    {
        private FileHolder arrowModel_;

        public void LoadModel()
        {
            SingletonManager.Get<GetSetFileManager>().GetModel(out arrowModel_, ContentMap.GameConstants.PROMPT_ARROW_MODEL, null);
        }

        public GameObject CreateArrow(Vector3 position)
        {
            if (arrowModel_ == null)
            {
                LoadModel();
            }
            // Without the model's bundle (none is loaded in this build) the arrow is a bare object.
            GameObject arrow = arrowModel_ != null && arrowModel_.loadedAssetBundle != null ? arrowModel_.Instantiate() as GameObject : new GameObject("PromptArrow");
            arrow.transform.position = position;
            return arrow;
        }
    }

    /// <summary>
    /// The hints of a level: one prompt after another, each with arrows at its coordinates and a
    /// description. The player spends a prompt to see the next one (TutorialWindowsHolderIndiana);
    /// a prompt with final artikuls is done when the player holds them, others when the tutorial
    /// says so; with freeMode off the next one then shows by itself.
    /// </summary>
    public class PromptsManager : PermanentSingleton
    {
        public event Action<int> PromptActivated;
        public event Action<int> PromptCompleted;

        public bool freeMode = true;
        public PromptsView view = new PromptsView();

        private readonly List<PromptHolder> prompts_ = new List<PromptHolder>();
        private PromptHolder shown_;

        public PromptHolder CurrentPrompt { get; private set; }

        public override void Dispose()
        {
            // The slots' event is static: it outlives this manager.
            SlotLogic.AnySlotUpdated -= HandleAnySlotUpdated;
        }

        /// <summary>
        /// Builds the prompts of the level just started, in id order.
        /// </summary>
        public void HandleLevelStarted()
        {
            SlotLogic.AnySlotUpdated -= HandleAnySlotUpdated;
            SlotLogic.AnySlotUpdated += HandleAnySlotUpdated;
            HideArrows();
            prompts_.Clear();
            shown_ = null;
            Level level = SingletonManager.Get<LevelsManager>().currentLevel;
            foreach (var link in ContentMap.LocationPrompts.Values.Where(l => l.location_id == level.Id).OrderBy(l => l.prompt_id))
            {
                PromptsEntries entry;
                if (!PromptsContentMap.Prompts.TryGetValue(link.prompt_id, out entry))
                {
                    continue;
                }
                prompts_.Add(new PromptHolder
                {
                    entry = entry,
                    arrows = PromptsContentMap.PromptCoordinates.Values.Where(c => c.prompt_id == entry.id)
                        .Select(c => new PromptArrowHolder { position = Vector3Utils.SafeParse(c.position, ';'), text = c.text }).ToList(),
                    resultArticuls = PromptsContentMap.PromptFinalArtikuls.Values.Where(a => a.prompt_id == entry.id)
                        .Select(a => new PromptArticul { id = a.artikul_id, count = a.cnt }).ToList(),
                    requiredArticuls = PromptsContentMap.PromptRequiredArtikuls.Values.Where(a => a.prompt_id == entry.id)
                        .Select(a => new PromptArticul { id = a.artikul_id, count = a.cnt }).ToList(),
                    zone = new PromptZone { id = entry.zone_number }
                });
            }
            CurrentPrompt = prompts_.FirstOrDefault();
        }

        /// <summary>
        /// The prompt shown counts as done once the player holds its final artikuls (as many of
        /// each as it names); out of free mode the next one is shown at once.
        /// </summary>
        private void HandleAnySlotUpdated(SlotData slot)
        {
            PromptHolder prompt = CurrentPrompt;
            if (prompt == null || prompt != shown_ || prompt.completed || prompt.resultArticuls.Count == 0)
            {
                return;
            }
            var slots = SingletonManager.Get<SlotManager>().slots.Values.SelectMany(list => list);
            if (prompt.resultArticuls.All(a => slots.Where(s => s.artikul == a.id).Sum(s => (int)s.count) >= a.count))
            {
                prompt.completed = true;
                if (!freeMode)
                {
                    ShowActualPrompt();
                }
            }
        }

        public AvaliblePrompt HasAnyPrmpts()
        {
            PromptHolder actual = prompts_.FirstOrDefault(p => !p.completed);
            if (actual == null)
            {
                return AvaliblePrompt.None;
            }
            return actual == shown_ ? AvaliblePrompt.Same : AvaliblePrompt.New;
        }

        /// <summary>
        /// Shows the first prompt not done yet; a shown prompt marked completed is reported first.
        /// </summary>
        public void ShowActualPrompt()
        {
            if (shown_ != null && shown_.completed)
            {
                PromptCompleted?.Invoke(shown_.entry.id);
            }
            HideArrows();
            CurrentPrompt = prompts_.FirstOrDefault(p => !p.completed);
            shown_ = CurrentPrompt;
            TutorialWindowsHolderIndiana holder;
            SingletonManager.TryGet(out holder);
            if (CurrentPrompt == null)
            {
                holder?.SetPromptText(string.Empty);
                return;
            }
            foreach (PromptArrowHolder arrow in CurrentPrompt.arrows)
            {
                arrow.instance = view.CreateArrow(arrow.position);
            }
            holder?.SetPromptText(Localisations.Get(CurrentPrompt.entry.description));
            PromptActivated?.Invoke(CurrentPrompt.entry.id);
            // Final artikuls held already count at once.
            HandleAnySlotUpdated(null);
        }

        /// <summary>
        /// Every prompt of the level is done: the arrows and the prompt text go away.
        /// </summary>
        public void ShowNoPromptAvalible()
        {
            HideArrows();
            shown_ = null;
            TutorialWindowsHolderIndiana holder;
            if (SingletonManager.TryGet(out holder))
            {
                holder.SetPromptText(string.Empty);
            }
        }

        private void HideArrows()
        {
            if (shown_ == null)
            {
                return;
            }
            foreach (PromptArrowHolder arrow in shown_.arrows)
            {
                if (arrow.instance != null)
                {
                    UnityEngine.Object.Destroy(arrow.instance);
                    arrow.instance = null;
                }
            }
        }
    }
}
