/*
 * Plays the upgrade effect on a shop item. Start saves the arrow's resting position, which
 * StartAnimation needs. StartAnimation builds a 0.9 s sequence: for 0.4 s the arrow fades in and
 * rises 100 units. Next the arrow fades out and rises to 200 units, while the weapon texture grows
 * to 418 (380 × 1.1) and its material "_Cutoff" goes to 0.95 over 0.25 s. Then the texture returns
 * to 380 and "_Cutoff" returns to 0. When the sequence finishes, the static OnAnimationCompleted
 * event is raised and the arrow goes back to its start position.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ShopHudItemAnimatedUpgrade : MonoBehaviour {
   public UISprite arrow;
   public UITexture weaponSprite;

   /// <summary>
   /// Holds only the outer sequence. The tweens started inside its callbacks are separate tweens,
   /// so killing this sequence does not stop them.
   /// </summary>
   Sequence tween;
   Vector3 startArrowPos;
   Vector3 scaleTo = new Vector3(2f, 2f, 1f);
   int startSize;
    
   const float ARROW_ANIM_START_DURATION = 0.4f;
   const float ARROW_ANIM_END_DURATION = 0.25f;
    
   /// <summary>
   /// The empty default delegate lets the event be raised without a null check. Because the event
   /// is static, every subscriber hears about every instance that finishes.
   /// </summary>
   public static event Action OnAnimationCompleted = delegate { };

   void Start()
   {
      startArrowPos = arrow.transform.localPosition;
      // Matches the 380 width that ShopHudItemHierarchy.Start gives its icon, so the grow and
      // shrink steps start and end at that size.
      startSize = 380;
   }
      
   public void StartAnimation()
   {
      Log.Info("ShopHudItemAnimatedUpgrade::StartAnimation");

      // Kill(false) stops the earlier sequence without completing it, so its OnComplete does not
      // run for the interrupted animation.
      if (tween != null)
         tween.Kill(false);

      // Both targets are offsets from the position saved in Start. If StartAnimation runs before
      // Start, they are measured from the zero vector.
      var newPos1 = new Vector3(startArrowPos.x , startArrowPos.y + 100f, 0);
      var newPos2 = new Vector3(startArrowPos.x, startArrowPos.y + 200f, 0);

      tween = 
         DOTween.Sequence().
         AppendCallback(() => {
            DOTween.To(()=> arrow.alpha, a => arrow.alpha = a, 1, ARROW_ANIM_START_DURATION).SetEase(Ease.Linear);
            DOTween.To(()=> arrow.transform.localPosition, pos => arrow.transform.localPosition = pos, newPos1, ARROW_ANIM_START_DURATION).SetEase(Ease.Linear);
         }).
         
         AppendInterval(ARROW_ANIM_START_DURATION).
         AppendCallback(() => {
            DOTween.To(()=> arrow.alpha, a => arrow.alpha = a, 0, ARROW_ANIM_START_DURATION).SetEase(Ease.Linear);
            DOTween.To(()=> arrow.transform.localPosition, pos => arrow.transform.localPosition = pos, newPos2, ARROW_ANIM_START_DURATION).SetEase(Ease.Linear);

            DOTween.To(()=> weaponSprite.width, s => weaponSprite.width = s, (int)((float)startSize * 1.1f), ARROW_ANIM_END_DURATION);
            DOTween.To(()=> weaponSprite.height, s => weaponSprite.height = s,  (int)((float)startSize * 1.1f), ARROW_ANIM_END_DURATION);
            // The cutoff is tweened through the draw call's dynamic material, so weaponSprite must
            // already have a draw call when this step runs.
            DOTween.To(()=> weaponSprite.drawCall.dynamicMaterial.GetFloat("_Cutoff"), s => weaponSprite.drawCall.dynamicMaterial.SetFloat("_Cutoff", s), 0.95f, ARROW_ANIM_END_DURATION);
         }).
         
         AppendInterval(ARROW_ANIM_END_DURATION).
         AppendCallback(() => {
            DOTween.To(()=> weaponSprite.width, s => weaponSprite.width = s, startSize, ARROW_ANIM_END_DURATION);
            DOTween.To(()=> weaponSprite.height, s => weaponSprite.height = s, startSize, ARROW_ANIM_END_DURATION);
            DOTween.To(()=> weaponSprite.drawCall.dynamicMaterial.GetFloat("_Cutoff"), s => weaponSprite.drawCall.dynamicMaterial.SetFloat("_Cutoff", s), 0f, ARROW_ANIM_END_DURATION);
         }).
               
           AppendInterval(ARROW_ANIM_END_DURATION).
         
         OnComplete(AnimationCompleted                                           
         );  
   }
    
   void AnimationCompleted()
   {
      Log.Info("ShopHudItemAnimatedUpgrade::Completed");

      OnAnimationCompleted();
      // The arrow's fade-out ends at 0.8 s and the sequence ends at 0.9 s, so the arrow is back at
      // alpha 0 when it is moved home for the next run.
      arrow.transform.localPosition = startArrowPos;
   }
}
