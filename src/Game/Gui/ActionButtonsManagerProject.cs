using System;

namespace Game.Gui
{
    /// <summary>
    /// The HUD's action buttons (fire, reload, jump, zoom): each calls its handler when pressed,
    /// not on release, and belongs to the HUD button group, which windows disable while open.
    /// </summary>
    public class ActionButtonsManagerProject
    {
        public void AddButton(ActionButtonHierarchyProject actionButton, Action pressed)
        {
            actionButton.button.onPress += pressed;
            ButtonSet.Up(actionButton.button, ButtonSetGroup.HudButtons);
        }
    }
}
