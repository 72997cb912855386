/*
 * Plays a 2D sound when an animation calls one of three parameterless handlers, each reading its
 * own pair of fields, where zero counts as unset.
 */
using SolleTo.Sounds;
using UnityEngine;

public class AnimationSoundEventReceiverExporter : MonoBehaviour
{
    public int SoundId;
    public int SoundGroupId;

    public int SoundId2;
    public int SoundGroupId2;

    public int SoundId3;
    public int SoundGroupId3;

    public void OnAnimationSoundEvent()
    {
        // The group id takes precedence: SoundId 5 with SoundGroupId 12 plays group 12, and with
        // both at zero nothing plays.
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
