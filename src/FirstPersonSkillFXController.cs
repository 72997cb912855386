using UnityEngine;
using SolleTo.Utils.Unity;

/// <summary>
/// Attaches first-person skill effects to the interface layer, so they render with the interface
/// camera rather than in the world.
/// </summary>
public class FirstPersonSkillFXController : MonoBehaviour
{
	SkillFXController skillFXController;

	void Start()
	{
		skillFXController = new SkillFXController(SkillFXController.FXType.FirstPerson, transform);
		skillFXController.OnObjectInstantiated += HandleObjectInstantiating;
	}

	void HandleObjectInstantiating (GameObject go)
	{
		GameObjectUtils.SetLayer(go,5);//GuiCamera
	}

    public void SetSkillsFX(int[] skillIds)
    {
		if (skillFXController != null) {
        	skillFXController.SetSkillsFX(skillIds);
		} else {
			// When no controller exists yet, this recreates it and then applies the given skill ids.
			Start();
			skillFXController.SetSkillsFX(skillIds);
		}
    }

	public void Hide ()
	{
		if (skillFXController != null) {
			skillFXController.Dispose();
			skillFXController = null;
		}
	}
}
