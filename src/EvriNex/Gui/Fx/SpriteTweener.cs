/*
 * Flies an item icon from a given world position to the sprite's starting local position, fading
 * it in and then out, and hides it at the end. The constructor records that starting position as
 * the fixed destination. Each MoveItem call loads an image through GetSetFileManager, either from
 * a path or as a large icon by artikulId, and MoveSprite then replaces any running sequence with a
 * new one.
 */
using EvriNex.Managers;
using DG.Tweening;
using UnityEngine;

namespace EvriNex.Gui.Fx
{
    /// <summary>
    /// Move sprite to position from area
    /// </summary>
    public class SpriteTweener
    {
        private GetSetFileManager getSetFileManager_;

        private Vector3 toPosition_;

        Sequence movingSequence_ = null;

        // UI2DSprite
        UI2DSprite movingSprite_;


        public SpriteTweener(UI2DSprite sprite)
        {
            movingSprite_ = sprite;
            movingSprite_.gameObject.SetActive(true);
            // The destination is captured once, so the sprite must sit at its target spot when the
            // tweener is built.
            toPosition_ = movingSprite_.gameObject.transform.localPosition;
        }

        /// <summary>
        /// Перемещает спрайт предмета из ФРОМ в ТУ
        /// </summary>
        /// <param name="fromPosition"></param>
        /// <param name="path"></param>
        public void MoveItem(Vector3 fromPosition, string path)
        {
            movingSprite_.gameObject.SetActive(true);
            // The start is set in world space, while the tween moves localPosition toward a
            // local-space target.
            movingSprite_.gameObject.transform.position = fromPosition;
            SingletonManager.Get(out getSetFileManager_);
            getSetFileManager_.SetUI2DSprite(movingSprite_, path);
            MoveSprite();
        }

        public void MoveItem(Vector3 fromPosition, int artikulId)
        {
            movingSprite_.gameObject.SetActive(true);
            movingSprite_.gameObject.transform.position = fromPosition;
            SingletonManager.Get(out getSetFileManager_);
            getSetFileManager_.SetLargeIcon(movingSprite_, artikulId);
            MoveSprite();
        }

        private void MoveSprite()
        {
            SolleTo.Sounds.SoundProvider.PlaySingleSound2D(81);
            if (movingSequence_ != null)
            {
                // Kill(false) stops the earlier flight where it is, without jumping it to its end
                // state, so a quick second call restarts from the new start.
                movingSequence_.Kill(false);
                movingSequence_ = null;
            }
            ;
            movingSequence_ = DOTween.Sequence();
            // With auto-kill off, the finished sequence stays valid, so the Kill on the next call
            // acts on a live object.
            movingSequence_.SetAutoKill(false);

            movingSequence_.Insert(0, DOTween.To(() => movingSprite_.alpha
                                     , s => movingSprite_.alpha = s
                                     , 1, 0.5f).SetEase(Ease.InOutQuad));

            movingSequence_.Insert(0, DOTween.To(() => movingSprite_.transform.localPosition
                                    , s => movingSprite_.transform.localPosition = s, toPosition_, 1.5f).SetEase(Ease.InOutQuad));

            // The fade-out starts at 1s and lasts 0.5s, so it ends together with the 1.5s move.
            movingSequence_.Insert(1, DOTween.To(() => movingSprite_.alpha
                                    , s => movingSprite_.alpha = s
                                    , 0, 0.5f).SetEase(Ease.InOutQuad));

            // The callback is appended after the 1.5s timeline, so the sprite hides only once it
            // has arrived and is transparent.
            movingSequence_.AppendCallback(() => movingSprite_.gameObject.SetActive(false));

            movingSequence_.Play();
        }

    }
}
