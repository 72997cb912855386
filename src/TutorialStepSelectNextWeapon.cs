/*
 * Shows a battle hint that points at the next weapon slot once the current weapon has no ammo
 * left, asking the player to switch. Process shows the hint, and Release waits for the player to
 * choose a new weapon and then records the lesson through IncShowChangeWeapon, after which
 * CheckNeeds keeps the hint hidden. The isShow field ties the two together, so Release counts only
 * a weapon change made while this hint was on screen.
 */
using SolleTo.Utils;
using Game.Gui;
using UnityEngine;

public class TutorialStepSelectNextWeapon : Game.Tutorial.TutorialStep
{
    /// <summary>
    /// Static, so it is shared by all instances. Process clears it when the hint appears, and
    /// Release sets it when the player switches.
    /// </summary>
    public static bool choseNewWeapon;
    bool isShow;

    public TutorialStepSelectNextWeapon()
        : base()
    {
    }

    public override bool Process(Game.Tutorial.TutorialEnvironmentWrapper environment)
    {
        UIWidget nextWeaponWidget = environment.battleUIWidgetExtractor.GetNextWeaponSlotWidget();

        BattleWeaponSlot currentSlot = environment.battleUIWidgetExtractor.CurrentSlot;
        // An inactive next-slot widget means there is no weapon to switch to.
        if (nextWeaponWidget == null || !nextWeaponWidget.gameObject.activeSelf)
        {
            return false;
        }
        if (currentSlot != null)
        {
            // Reserve or loaded ammo above zero means the current weapon can still fire; for
            // example, ammo 0 with allAmmo 12 keeps the hint hidden.
            if (currentSlot.slotData.allAmmo > 0 || currentSlot.slotData.ammo > 0)
            {
                return false;
            }
        }

        if (!this.CheckNeeds(environment))
            {
                return false;

        }


        Game.Tutorial.TutorialWidgetController widgetController = environment.widgetController;

        widgetController.SetPosition(nextWeaponWidget);
        widgetController.SetArrowPosition(-125f, -150f, 270f);
        widgetController.SetArrowLenght(1);
        widgetController.SetFrame2(nextWeaponWidget);
        widgetController.SetFontSize(28);
        widgetController.SetText(UtilsLocalization.Localize("ui.tutor.select_weapon_auto"), new Vector2(-95f, 110f));
        choseNewWeapon = false;
        isShow = true;
        return true;
    }

    private bool CheckNeeds(Game.Tutorial.TutorialEnvironmentWrapper environment)
    {

        // Once the storage state marks the change-weapon lesson as complete, the hint is no longer
        // shown.
        if (environment.storageState.IsCompleteShowChangeWeapon)
        {
            return false;
        }

        return true;
    }



    public override bool TryRelease(Game.Tutorial.TutorialEnvironmentWrapper environment, Game.Tutorial.TutorialEventType eventType)
    {
        // Returns false only for the BattlePlayerOutOfAllAmmo event; every other event type
        // returns true.
        return eventType != Game.Tutorial.TutorialEventType.BattlePlayerOutOfAllAmmo;
    }

    public override bool Release(Game.Tutorial.TutorialEnvironmentWrapper environment, Game.Tutorial.TutorialEventType eventType)
    {

        // A weapon change made before the hint appeared does not count, because isShow is still
        // false then.
        if (eventType == Game.Tutorial.TutorialEventType.BattlePlayerChoseNewWeapon && isShow)
        {
            environment.storageState.IncShowChangeWeapon();
            choseNewWeapon = true;
            isShow = false;


            return true;
        }

        return false;
    }
}
