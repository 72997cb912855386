/*
 * Shows the player's wear level and experience as two progress bars and a "gained/needed" label,
 * using thresholds from ContentMap.WearExpLevels. OnEnable draws the model's values at once and
 * subscribes to WearExpUpdated. Each update either redraws at once or, when the widget is active
 * and IsNeedAnimations is set, animates with DOTween from the cached _currentWearLevel and
 * _currentWearExp to the model's new values. A level-up plays two one-second stages, filling the
 * old level and then refilling in the new one; a gain within a level plays one two-second stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Content;
using EvriNex.Player;
using EvriNex;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Gui
{
	public class ExpWidget : MonoBehaviour
	{
		private const float ANIMATION_TIME = 2.0f;

		public UILabel ExpValue;
		public UILabel LevelValue;
		public UIProgressBar ExpCurrent;
		public UIProgressBar ExpIncrement;

		public bool IsNeedAnimations;

		private MyPlayerManager _myPlayerManager;
		private IndianaGameBindings _indianaGameBindings;
		/// <summary>
		/// Last values drawn: animations start from these and set them only when a stage completes,
		/// while the model already holds the newer values.
		/// </summary>
		private int _currentWearLevel;
		private int _currentWearExp;

		/// <summary>
		/// At most one sequence is kept; a new animation kills the old one, and OnDisable kills it
		/// with completion so its callbacks still run.
		/// </summary>
		private Sequence _animationSequence;


		#region LIFECYCLES

		private void OnEnable()
		{
			GetPlayerManager();
			
			_currentWearLevel = _myPlayerManager.model.wearLevel;
			_currentWearExp = _myPlayerManager.model.WearExpCurrent;

			UpdateWidgetAtomically(_currentWearLevel, _currentWearExp);

			_myPlayerManager.model.WearExpUpdated += UpdateWidget;
		}


		private void OnDisable()
		{
			_myPlayerManager.model.WearExpUpdated -= UpdateWidget;

			if (_animationSequence != null)
				_animationSequence.Kill(true);
		}

		#endregion


		private void UpdateWidget()
		{
			GetPlayerManager();
			
			// Inactive or non-animated widgets draw the model values directly.
			if (!isActiveAndEnabled || !IsNeedAnimations)
			{
				UpdateWidgetAtomically(_myPlayerManager.model.wearLevel, _myPlayerManager.model.WearExpCurrent);
				return;
			}

			StartAnimations();
		}

		/// <summary>
		/// Example: thresholds 100 for this level and 250 for the next with 160 exp give both bars
		/// 0.4 and the label "60/150".
		/// </summary>
		private void UpdateWidgetAtomically(int currentWearLevel, int currentWearExp)
		{
			int nextLevelWearExp;
			float progressValue = GetProgressCurrentWearLevel(currentWearLevel, currentWearExp, out nextLevelWearExp);

			ExpCurrent.value = progressValue;
			ExpIncrement.value = progressValue;
			var currentLevel = GetCurrentWearLevel(currentWearLevel);

			LevelValue.text = currentWearLevel.ToString();

			int diffCurrentExp = currentWearExp - currentLevel.exp;
			int diffExp = nextLevelWearExp - currentLevel.exp;

			// At the top level GetNextWearLevel returns the entry with the largest key; when that
			// is the current level, diffExp is 0, so the label uses the span from the previous
			// level and shows it full, e.g. thresholds 250 and 400 give "150/150".
			if (diffExp == 0) // обрабатываем последний уровень
			{
				var prevLevel = GetCurrentWearLevel(currentWearLevel - 1);
				diffExp = nextLevelWearExp - prevLevel.exp;
				diffCurrentExp = diffExp;
			}
			
			ExpValue.text = diffCurrentExp + "/" + diffExp;
		}

		private void GetPlayerManager()
		{
			SingletonManager.Get(out _indianaGameBindings);
			SingletonManager.Get(out _myPlayerManager);
		}

		/// <summary>
		/// Returns 1 at the cap; otherwise (exp - current threshold) / (next threshold - current
		/// threshold), which is not clamped to 0..1.
		/// </summary>
		private float GetProgressCurrentWearLevel(int currentWearLevel, int currentWearExp, out int nextLevelWearExp)
		{
			var currentLevel = GetCurrentWearLevel(currentWearLevel);
			
			WearExpLevelsEntries nextLevel;
			bool isMaxWearLevel = GetNextWearLevel(currentWearLevel, out nextLevel);
			
			nextLevelWearExp = nextLevel.exp;
			
			if (isMaxWearLevel)
				return 1f;
			
			float progressValue = (currentWearExp - currentLevel.exp) / (float) (nextLevel.exp - currentLevel.exp);

			return progressValue;
		}

		private WearExpLevelsEntries GetCurrentWearLevel(int level)
		{
			var levels = ContentMap.WearExpLevels;
			// Matches by the entry's id, not the dictionary key; a miss logs an error and returns
			// null.
			var levelInfo = levels.FirstOrDefault(info => info.Value.id == level);

			// FirstOrDefault yields the default pair when nothing matches, which is what this
			// comparison detects.
			if (levelInfo.Equals(default(KeyValuePair<int, WearExpLevelsEntries>)))
			{
				Log.Error("[ExpWidget::GetCurrentWearLevel] Wear level:{0} in content data not found", level);
				return null;
			}

			return levelInfo.Value;
		}

		/// <summary>
		/// Looks up level + 1; when it is absent, returns the entry with the largest key and true,
		/// which callers treat as the cap.
		/// </summary>
		private bool GetNextWearLevel(int level, out WearExpLevelsEntries result)
		{
			result = null;
			level++;

			var levels = ContentMap.WearExpLevels;
			var levelInfo = levels.FirstOrDefault(info => info.Value.id == level);

			if (levelInfo.Equals(default(KeyValuePair<int, WearExpLevelsEntries>)))
			{
				int max = levels.Keys.Max();
				result = levels[max];
				return true;
			}

			result = levelInfo.Value;
			return false;
		}

		private int GetMaxWearLevel()
		{
			return ContentMap.WearExpLevels.Keys.Max();
		}
		
		private void StartAnimations()
		{
			int serverWearLevel = _myPlayerManager.model.wearLevel;
			int serverWearExp = _myPlayerManager.model.WearExpCurrent;

			int maxWearLevel = GetMaxWearLevel();

			// A level-up, including one that reaches the cap, plays the two-stage animation.
			if (serverWearLevel > _currentWearLevel && serverWearLevel <= maxWearLevel)
			{
				PlayComplexAnimations(serverWearLevel, serverWearExp);
				return;
			}

			// Otherwise only a positive exp gain animates; a loss or no change leaves the widget
			// as last drawn.
			int diffWearExp = serverWearExp - _currentWearExp;

			if (diffWearExp <= 0)
				return;

			PlaySimpleAnimations(diffWearExp, serverWearLevel >= maxWearLevel);
		}

		/// <summary>
		/// ExpIncrement jumps straight to the target while ExpCurrent and the label tween over
		/// ANIMATION_TIME; the cached exp catches up only on completion.
		/// </summary>
		private void PlaySimpleAnimations(int diffWearExp, bool isLevelCup)
		{
			int nextLevelWearExp;
			int nextWearExp = _currentWearExp + diffWearExp;

			float currentWearLevelFrom = ExpCurrent.value;
			float currentWearLevelTo = GetProgressCurrentWearLevel(_currentWearLevel, nextWearExp, out nextLevelWearExp);

			var currentLevel = GetCurrentWearLevel(_currentWearLevel);

			ExpIncrement.value = currentWearLevelTo;

			if (_animationSequence != null)
				_animationSequence.Kill();

			_animationSequence = DOTween.Sequence();

			_animationSequence.Insert(0f,
				DOTween.To(s => { ExpCurrent.value = s; }, currentWearLevelFrom, currentWearLevelTo, ANIMATION_TIME));


			// Insert returns the sequence, so this OnComplete belongs to the whole sequence, not
			// to the label tween.
			_animationSequence.Insert(0f,
				DOTween.To(s => { ExpValue.text = ((int) s) + "/" + (nextLevelWearExp - currentLevel.exp); },
					_currentWearExp - currentLevel.exp, nextWearExp - currentLevel.exp, ANIMATION_TIME)).OnComplete(() =>
				{
					_currentWearExp = nextWearExp;
					_animationSequence = null;
					// The splash is hidden only when the level is at the cap.
					if (isLevelCup)
						_indianaGameBindings.HideSplash();
				});
		}

		private void PlayComplexAnimations(int newWearLevel, int newWearLevelExp)
		{
			int prevLevelWearExp;
			int nextLevelWearExp;

			float stageTime = 1f;
			float currentWearLevelFrom = ExpCurrent.value;
			float currentWearLevelTo = 1f;

			// Only the out value is used: the next level's threshold, where the first stage ends.
			GetProgressCurrentWearLevel(_currentWearLevel, _currentWearExp, out prevLevelWearExp);

			var currentLevel = GetCurrentWearLevel(_currentWearLevel);

			ExpIncrement.value = currentWearLevelTo;

			if (_animationSequence != null)
				_animationSequence.Kill();

			_animationSequence = DOTween.Sequence();

			_animationSequence.Insert(0f,
				DOTween.To(s => { ExpCurrent.value = s; }, currentWearLevelFrom, currentWearLevelTo, stageTime));

			// This OnComplete is on the first-stage label tween, so the cache and level text
			// switch to the new level at one second, before the second stage starts.
			_animationSequence.Insert(0f,
				DOTween.To(s => { ExpValue.text = ((int) s) + "/" + (prevLevelWearExp - currentLevel.exp); },
					_currentWearExp - currentLevel.exp, prevLevelWearExp - currentLevel.exp,
					stageTime).OnComplete(() =>
					{
						_currentWearExp = newWearLevelExp;
						_currentWearLevel = newWearLevel;

						LevelValue.text = _currentWearLevel.ToString();
					}));

			float progressNextWearExp = GetProgressCurrentWearLevel(newWearLevel, newWearLevelExp, out nextLevelWearExp);

			// ExpIncrement shows the final progress in the new level for the whole animation.
			ExpIncrement.value = progressNextWearExp;

			_animationSequence.Insert(1f,
				DOTween.To(s => { ExpCurrent.value = s; }, 0f, progressNextWearExp,
					stageTime));

			// With a one-level gain prevLevelWearExp is the new level's threshold: thresholds 250
			// and 450 with 300 exp count the label from 0 to 50 over "/200". Completion redraws
			// from the cache and hides the splash.
			_animationSequence.Insert(1f,
				DOTween.To(s => { ExpValue.text = ((int) s) + "/" + (nextLevelWearExp - prevLevelWearExp); }, 0f,
					newWearLevelExp - prevLevelWearExp, stageTime))
				.OnComplete(() =>
				{
					UpdateWidgetAtomically(_currentWearLevel, _currentWearExp);
					_indianaGameBindings.HideSplash();
					_animationSequence = null;
				});
		}
	}
}
