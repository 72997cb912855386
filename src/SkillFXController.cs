using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects of the player's active skills, one object per skill under the parent (the body's
/// spine, or the first-person view). The effects' look is the renderer's; an object stands for
/// each.
/// </summary>
public class SkillFXController : IDisposable
{
    public enum FXType
    {
        FirstPerson,
        ThirdPerson
    }

    public event Action<GameObject> OnObjectInstantiated;

    private readonly FXType type_;
    private readonly Transform parent_;
    private readonly Dictionary<int, GameObject> effects_ = new Dictionary<int, GameObject>();

    public SkillFXController(FXType type, Transform parent)
    {
        type_ = type;
        parent_ = parent;
    }

    /// <summary>
    /// Shows an effect for each given skill and removes those of skills no longer given.
    /// </summary>
    public void SetSkillsFX(int[] skillIds)
    {
        var keep = new HashSet<int>(skillIds);
        foreach (int skillId in new List<int>(effects_.Keys))
        {
            if (!keep.Contains(skillId))
            {
                UnityEngine.Object.Destroy(effects_[skillId]);
                effects_.Remove(skillId);
            }
        }
        foreach (int skillId in keep)
        {
            if (effects_.ContainsKey(skillId))
                continue;
            var effect = new GameObject(type_ + "SkillFX" + skillId);
            effect.transform.SetParent(parent_, false);
            effects_[skillId] = effect;
            if (OnObjectInstantiated != null)
                OnObjectInstantiated(effect);
        }
    }

    public void Dispose()
    {
        foreach (GameObject effect in effects_.Values)
            UnityEngine.Object.Destroy(effect);
        effects_.Clear();
        OnObjectInstantiated = null;
    }
}
