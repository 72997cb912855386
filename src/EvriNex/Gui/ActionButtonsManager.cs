using System;

namespace EvriNex.Gui
{
    /// <summary>
    /// The HUD's action buttons (fire, jump): each calls its handler when pressed, not on release,
    /// and belongs to the HUD button group, which windows disable while open.
    /// </summary>
    public class ActionButtonsManager
    {
        public void AddButton(ActionButtonHierarchy actionButton, Action pressed)
        {
            actionButton.button.onPress += pressed;
            ButtonSet.Up(actionButton.button, ButtonSetGroup.HudButtons);
        }
    }
}
