/*
 * Animates an experience change across levels. UpdateData reads the start exp from the bonus count
 * and the signed change from its wear, sets the labels and bars, and builds one AnimationPoint per
 * level segment. Processing copies those points into a working queue and starts PlayAnimation,
 * which tweens one segment and is called again on each tween's completion until the queue is
 * empty. Level thresholds come from MultiplayerContentMap.ExpLevels through three lookup helpers.
 */
namespace Game.Gui
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    using CraftyMultiplayerEngine;
    using DG.Tweening;

    public sealed class UICupsBonusItem : UIBaseBonusItem
    {
        /// <summary>
        /// One segment within a single level. Plus points hold exp relative to the level threshold,
        /// with maxExp as the level span. Minus points hold absolute exp, with maxExp as the next
        /// threshold. Progress values are fractions of the span.
        /// </summary>
        private sealed class AnimationPoint
        {
            public int startExp;
            public int finalExp;
            public int maxExp;
            public int startLevel;
            public int finalLevel;
            public float startProgress;
            public float finalProgress;
        }

        /// <summary>
        /// Total duration of the minus path, split evenly over its segments by
        /// InitTimingAnimations.
        /// </summary>
        private const float ANIMATION_TIME = 2;

        /// <summary>
        /// Seconds per segment, read by both tween methods. It starts at 5, and
        /// InitTimingAnimations overwrites it on the minus path.
        /// </summary>
        private float ANIMATION_KEY_TIME = 5;

        /// <summary>
        /// Segments built by UpdateData and left intact so that Processing can replay them.
        /// </summary>
        private Queue<AnimationPoint> _animationPoints = new Queue<AnimationPoint>();

        public UILabel valueCurrent;
        public UILabel ValueChange;
        public UILabel levelCurrent;
        public UILabel newLevelTextLabel;

        public UIWidget progressBarParentElement;
        public UIProgressBar currentExpProgress;
        public UIProgressBar newPlusExpProgress;
        public UIProgressBar newMinusExpProgress;

        /// <summary>
        /// Working copy that PlayAnimation drains. Each Processing call refills it.
        /// </summary>
        private Queue<AnimationPoint> _aniationTemp;

        private int _diffExp;
        private int _startExp;
        private int _finalExp;
        private bool _newLevel;
        private bool _isMaxLevel;
        private float _allProcessingAnimationTime;

        public override bool UpdateData()
        {
            Log.Info("[UICupsBonusItem::UpdateData] Update widget data");
            InitExpValues();

            // A negative start or final exp rejects the data, so the base SetData leaves the
            // object inactive.
            if(_startExp < 0 || _finalExp < 0)
            {
                Log.Info("[UICupsBonusItem::UpdateData] Error validate item data. _finalExp:{0}, _startExp:{1}", _finalExp, _startExp);
                return false;
            }

            if(_diffExp >= 0)
            {
                InitPlus();
            }
            else
            {
                InitMinus();
            }

            return true;
        }

        /// <summary>
        /// Processing - start animation
        /// </summary>
        public override float Processing(ProcessType process)
        {
            // Copying the queue lets the same segments play again on a later call without
            // rebuilding them.
            _aniationTemp = new Queue<AnimationPoint>(_animationPoints);
            PlayAnimation();
            return _allProcessingAnimationTime;
        }

        #region Init

        /// <summary>
        /// Take thresholds 0, 100 and 250 for levels 1, 2 and 3, with count 120 and wear 50. The
        /// final exp is 170, the value text is "120/250", the level text is "2", and all three bars
        /// start at (120-100)/150 ≈ 0.13.
        /// </summary>
        private void InitExpValues()
        {
            EnableBottomPart();
            _newLevel = false;
            _diffExp = _bonusItem.wear;
            _startExp = _bonusItem.count;
            _finalExp = _startExp + _diffExp;

            var currentInfoLevel = GetCurrentLevelInfo(_startExp);
            var nextInfoLevel = GetNextLevelInfo(_startExp);

            // на последнем левеле
            _isMaxLevel = currentInfoLevel.max_level == 1;

            // мы на последнем левеле и перешли далее
            if(currentInfoLevel.exp > nextInfoLevel.exp)
            {
                // When no threshold lies above startExp, GetNextLevelInfo falls back to the
                // max_level entry, whose exp can be lower than the current one. The current level
                // is then replaced by that entry.
                currentInfoLevel = nextInfoLevel;
            }

            Log.Info("[UICupsBonusItem::InitExpValues] _diffExp:{0}, _finalExp:{1}, _startExp:{2}; current exp:{3}; next exp: {4}", _diffExp, _finalExp, _startExp, currentInfoLevel.exp, nextInfoLevel.exp);
            
            // init text
            valueCurrent.text = _startExp + "/" + (nextInfoLevel.exp);
            levelCurrent.text = currentInfoLevel.id.ToString();

            // A new level needs the final exp to reach the next threshold, and that threshold must
            // not be the max_level entry. When both hold, every bar starts empty.
            if(_finalExp >= nextInfoLevel.exp && nextInfoLevel.max_level == 0)
            {
                // new level!
                _newLevel = true;
                
                currentExpProgress.value = 0;
                newPlusExpProgress.value = 0;
                newMinusExpProgress.value = 0;
            }
            else
            {
                int levelExpSpan = nextInfoLevel.exp - currentInfoLevel.exp;
                // A zero span shows a full bar instead of dividing by zero.
                float startProgressValue = levelExpSpan > 0 ? (float)(_startExp - currentInfoLevel.exp) / levelExpSpan : 1f;
                currentExpProgress.value = startProgressValue;
                newPlusExpProgress.value = startProgressValue;
                newMinusExpProgress.value = startProgressValue;
            }
        }

        private void InitPlus()
        {
            InitValueChangeElement();
            newMinusExpProgress.gameObject.SetActive(false);

            GeneratePlusAnimationsData();
            // Plus duration is ANIMATION_KEY_TIME per segment, e.g. 5 seconds for one segment at
            // the initial value.
            _allProcessingAnimationTime = ANIMATION_KEY_TIME * _animationPoints.Count;
        }

        private void InitValueChangeElement()
        {
            ValueChange.gradientTop    = new Color(1,     1, 0.306f, 1);
            ValueChange.gradientBottom = new Color(1, 0.827f, 0.06f,  1);
            ValueChange.text = "+" + _diffExp;
            ValueChange.gameObject.SetActive(true);
        }

        private void InitMinus()
        {
            ValueChange.gradientTop    = new Color(0.86f, 1,     0.996f, 1);
            ValueChange.gradientBottom = new Color(0.77f, 0.81f, 0.75f,  1);
            ValueChange.text = "" + _diffExp;
            // Only currentExpProgress animates on a loss, so the plus bar is hidden. ValueChange
            // is already shown by EnableBottomPart.
            newPlusExpProgress.gameObject.SetActive(false);

            GenerateMinusAnimationsData();
            InitTimingAnimations();
        }

        /// <summary>
        /// Walks upward one level per iteration, moving _startExp to each segment's end. In the
        /// example, 120 to 170 inside level 2 yields one point: start 20, final 70, max 150,
        /// progress 0.13 to 0.47. With _newLevel set, the loop stops after the first point, which
        /// ends at the next threshold.
        /// </summary>
        private void GeneratePlusAnimationsData()
        {
            _animationPoints.Clear();
            var finalLevelInfo = GetCurrentLevelInfo(_finalExp);
            var currentLevelInfo = GetCurrentLevelInfo(_startExp);

            int totalLevelsAnimation = (finalLevelInfo.id - currentLevelInfo.id + 1);

            for(int i = 0; i < totalLevelsAnimation; ++i)
            {
                var prevLevelInfo = GetPrevLevelInfo(_startExp);
                
                if(prevLevelInfo.max_level == 1)
                {
                    currentLevelInfo = prevLevelInfo;
                    ValueChange.gameObject.SetActive(false); // если мы на максимальном уровне
                }
            
                var nextLevelInfo = GetNextLevelInfo(_startExp);
                
                int finalExp   = 0;
                int maxInfoExp = 0;

                // если мы на финальном уровне
                if(currentLevelInfo == finalLevelInfo)
                {
                    finalExp = _finalExp;
                }
                else
                {
                    finalExp = nextLevelInfo.exp;
                }

                maxInfoExp = nextLevelInfo.exp;
                
                // если не нажали на 'Weapon Upgrade' или вошли на старницу и у нас сразу прибавился уровень
                if(currentLevelInfo.max_level == 1 && finalLevelInfo.id > currentLevelInfo.id)
                {
                    // This branch collapses the segment onto the final level's threshold, so both
                    // its progress values come out as 1.
                    _startExp = finalLevelInfo.exp; // мы уже вошли с нормальным значением опыта
                    finalExp = finalLevelInfo.exp;
                    maxInfoExp = finalLevelInfo.exp;
                    ValueChange.gameObject.SetActive(false);
                }

                int levelExpSpan = maxInfoExp - currentLevelInfo.exp;
                _animationPoints.Enqueue(new AnimationPoint
                {
                    startExp      = _startExp - currentLevelInfo.exp,
                    finalExp      = finalExp - currentLevelInfo.exp,
                    maxExp        = levelExpSpan,
                    startLevel    = currentLevelInfo.id,
                    finalLevel    = nextLevelInfo.id,
                    startProgress = levelExpSpan > 0 ? ((float)(_startExp - currentLevelInfo.exp)) / levelExpSpan : 1f,
                    finalProgress = levelExpSpan > 0 ? ((float)(finalExp - currentLevelInfo.exp)) / levelExpSpan : 1f,
                } );
                
                _startExp    = finalExp;
                currentLevelInfo = nextLevelInfo;
                
                if(_newLevel)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Walks downward, ending each segment at the current level's threshold until the final
        /// level is reached. With thresholds 0, 100 and 250, a start of 170 and wear of -100 give
        /// two points: 170 to 100 of 250 (progress 0.47 to 0), then 100 to 70 of 100 (progress 1 to
        /// 0.7).
        /// </summary>
        private void GenerateMinusAnimationsData()
        {
            _animationPoints.Clear();
            var finalLevelInfo = GetCurrentLevelInfo(_finalExp);
            var currentLevelInfo = GetCurrentLevelInfo(_startExp);

            int totalLevelsAnimation = (currentLevelInfo.id - finalLevelInfo.id + 1);

            for(int i = 0; i < totalLevelsAnimation; ++i)
            {
                // Subtracting 1 makes an exp sitting exactly on a threshold use that threshold as
                // its upper bound, e.g. 99 gives 100 in the second example segment.
                var nextLevelInfo = GetNextLevelInfo(_startExp - 1 );
                
                int finalExp   = 0;
                int maxInfoExp = 0;

                // если мы на финальном уровне
                if(currentLevelInfo == finalLevelInfo)
                {
                    finalExp = _finalExp;
                }
                else
                {
                    finalExp = currentLevelInfo.exp;
                }

                maxInfoExp = nextLevelInfo.exp;
                
                int levelExpSpan = maxInfoExp - currentLevelInfo.exp;
                _animationPoints.Enqueue(new AnimationPoint
                {
                    startExp      = _startExp,
                    finalExp      = finalExp,
                    maxExp        = maxInfoExp,
                    startLevel    = currentLevelInfo.id,
                    finalLevel    = nextLevelInfo.id,
                    startProgress = levelExpSpan > 0 ? ((float)(_startExp - currentLevelInfo.exp)) / levelExpSpan : 1f,
                    finalProgress = levelExpSpan > 0 ? ((float)(finalExp - currentLevelInfo.exp)) / levelExpSpan : 1f,
                } );
                
                _startExp = finalExp;
                // The new start sits on the old level's threshold, so this steps exactly one level
                // down.
                currentLevelInfo = GetPrevLevelInfo(_startExp);
            }
        }

        private void InitTimingAnimations()
        {
            _allProcessingAnimationTime = ANIMATION_TIME; 
            // An empty queue counts as one part, so the division never uses zero. Two segments get
            // 1 second each.
            int animationParts = Mathf.Max(1, _animationPoints.Count);
            ANIMATION_KEY_TIME = Mathf.Abs(_allProcessingAnimationTime / animationParts);
        }

        #endregion
        #region Some weird animations (help!)

        /// <summary>
        /// An empty queue ends the chain. If a new level was reached from below the max level, the
        /// final level number is shown and the value, change label and bars give way to the
        /// new-level label.
        /// </summary>
        private void PlayAnimation()
        {
            // если анимаций больне нет 
            // включаем нижнюю часть
            if(_aniationTemp.Count == 0)
            {
                var lastLevelInfo = GetCurrentLevelInfo(_finalExp);
                if(_newLevel && !_isMaxLevel)
                {
                    levelCurrent.text = lastLevelInfo.id.ToString();
                    DisableBottomPart();
                }
                return;
            }

            var animationPoint = _aniationTemp.Dequeue();
            
            // Labels and all bars snap to the segment's start values first, so the tween begins
            // from them.
            valueCurrent.text = animationPoint.startExp + "/" + animationPoint.maxExp;
            levelCurrent.text = animationPoint.startLevel.ToString();
            currentExpProgress.value = animationPoint.startProgress;
            newPlusExpProgress.value = animationPoint.startProgress;
            newMinusExpProgress.value = animationPoint.startProgress;
            
            // мы оказались в > 0? действие : не действие
            if(_diffExp > 0)
            {
                PlayAnimationPlus(animationPoint);
            }
            else
            {
                PlayAnimationMinus(animationPoint);
            }
        }

        private void EnableBottomPart()
        {
            valueCurrent.gameObject.SetActive(true);
            ValueChange.gameObject.SetActive(true);
            progressBarParentElement.gameObject.SetActive(true);
            newLevelTextLabel.gameObject.SetActive(false);
        }

        private void DisableBottomPart()
        {
            valueCurrent.gameObject.SetActive(false);
            ValueChange.gameObject.SetActive(false);
            progressBarParentElement.gameObject.SetActive(false);
            newLevelTextLabel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Tweens the plus bar and the counter text in parallel from time zero. OnComplete is
        /// attached to the sequence, so the next segment starts only after both tweens finish.
        /// </summary>
        private void PlayAnimationPlus(AnimationPoint animationPoint)
        {
            var sequence = DOTween.Sequence();

            sequence.Insert
            (
                0,
                DOTween.To
                (
                    (s) => newPlusExpProgress.value = s,
                    animationPoint.startProgress,
                    animationPoint.finalProgress,
                    ANIMATION_KEY_TIME
                )
            );

            sequence.Insert
            (
                0,
                DOTween.To
                (
                    (s) => valueCurrent.text = ((int)s) + "/" + animationPoint.maxExp,
                    animationPoint.startExp,
                    animationPoint.finalExp,
                    ANIMATION_KEY_TIME
                )
            ).OnComplete(PlayAnimation);
        }

        /// <summary>
        /// Same as the plus version, but it moves currentExpProgress, the bar that stays visible on
        /// a loss.
        /// </summary>
        private void PlayAnimationMinus(AnimationPoint animationPoint)
        {
            var sequence = DOTween.Sequence();

            sequence.Insert
            (
                0,
                DOTween.To
                (
                    (s) => currentExpProgress.value = s,
                    animationPoint.startProgress,
                    animationPoint.finalProgress,
                    ANIMATION_KEY_TIME
                )
            );

            sequence.Insert
            (
                0,
                DOTween.To
                (
                    (s) => valueCurrent.text = ((int)s) + "/" + animationPoint.maxExp,
                    animationPoint.startExp,
                    animationPoint.finalExp,
                    ANIMATION_KEY_TIME
                )
            ).OnComplete(PlayAnimation);
        }

        #endregion
        #region Get Level Info

        /// <summary>
        /// Finds the highest threshold at or below exp, e.g. 120 gives the 100 entry. First throws
        /// if exp is below every threshold.
        /// </summary>
        private ExpLevelsEntries GetCurrentLevelInfo(int exp)
        {
            var expLevels = MultiplayerContentMap.ExpLevels;
            return expLevels.Where(levelInfo => levelInfo.Value.exp <= exp)
                .OrderByDescending(levelInfo => levelInfo.Value.exp).First().Value;
        }

        /// <summary>
        /// Finds the lowest threshold strictly above exp, e.g. 100 gives the 250 entry. If there is
        /// none, FirstOrDefault yields the default pair, and the first max_level entry is returned
        /// instead.
        /// </summary>
        private ExpLevelsEntries GetNextLevelInfo(int exp)
        {
            var expLevels = MultiplayerContentMap.ExpLevels;

            var result = expLevels.Where(levelInfo => levelInfo.Value.exp > exp)
                .OrderBy(levelInfo => levelInfo.Value.exp).FirstOrDefault();

            if(result.Equals(default(KeyValuePair<int, ExpLevelsEntries>)))
            {
                return expLevels.First(pair => pair.Value.max_level == 1).Value;
            }
            else
            {
                return result.Value;
            }
        }

        /// <summary>
        /// Returns the entry keyed by the current level's id minus one, clamped to the smallest
        /// key, so the lowest level returns itself.
        /// </summary>
        private ExpLevelsEntries GetPrevLevelInfo(int exp)
        {
            var expLevels = MultiplayerContentMap.ExpLevels;
            var prevLevelId = GetCurrentLevelInfo(exp).id - 1;
            var minLevelId = expLevels.Keys.Min();
            prevLevelId = prevLevelId > minLevelId ? prevLevelId : minLevelId;
            return expLevels[prevLevelId];
        }

        #endregion
    }
}
