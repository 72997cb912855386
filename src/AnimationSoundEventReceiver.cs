/*
 * Lets an animation event play up to three sound slots, each with its own handler. A handler plays
 * the slot's group sound if that group id is set, and otherwise plays its single sound. Zero marks
 * an empty id, and the ids are set per component.
 */
using SolleTo.Sounds;
using UnityEngine;

public class AnimationSoundEventReceiver : MonoBehaviour
{
    public int SoundId;
    public int SoundGroupId;
    public int SoundId2;
    public int SoundGroupId2;
    public int SoundId3;
    public int SoundGroupId3;

    public void OnAnimationSoundEvent()
    {
        // The group id takes precedence: with both ids set, only the group plays. With both at
        // zero, nothing plays.
        if (SoundGroupId != 0)
        {
            SoundProvider.PlayGroupSound2D(SoundGroupId);
        }
        else if (SoundId != 0)
        {
            SoundProvider.PlaySingleSound2D(SoundId);
        }
    }
    public void OnAnimationSoundEvent2()
    {
        if (SoundGroupId2 != 0)
        {
            SoundProvider.PlayGroupSound2D(SoundGroupId2);
        }
        else if (SoundId2 != 0)
        {
            SoundProvider.PlaySingleSound2D(SoundId2);
        }
    }
    public void OnAnimationSoundEvent3()
    {
        if (SoundGroupId3 != 0)
        {
            SoundProvider.PlayGroupSound2D(SoundGroupId3);
        }
        else if (SoundId3 != 0)
        {
            SoundProvider.PlaySingleSound2D(SoundId3);
        }
    }
}
