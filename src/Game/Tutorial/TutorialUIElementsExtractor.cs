/*
 * Base for the HUD element extractors. It fetches a HUD of type T from GuiModuleHolder and finds
 * tutorial-marked widgets in the scene.
 */
using System.Linq;
using EvriNex;
using EvriNex.Gui;

namespace Game.Tutorial
{
	public class TutorialUIElementsExtractor<T> where T : HeadUpDisplay
	{
		protected T _hud;

		/// <summary>
		/// Fetches the HUD on first access; it stays null if Init fails.
		/// </summary>
		public T HUD
		{
			get
			{
				if (_hud == null)
				{
					Init();
				}
				return _hud;
			}	
		}
		
		protected TutorialElementId FindElement(TytorialElementIDS id)
		{
			// Searches all active TutorialElementId components on every call and takes the first
			// with a matching ID.
			var allElements = UnityEngine.Object.FindObjectsOfType<TutorialElementId>();
			var refButton = allElements.FirstOrDefault(data => data.ID == (int)id);
			return refButton;
		}

		protected UIWidget FindWidget(TytorialElementIDS id)
		{
			var element = FindElement(id);
			return element == null ? null : element.GetComponent<UIWidget>(); ;
		}
		
		protected virtual bool Init()
		{
			bool ok = GuiModuleHolder.TryGet(out _hud);
			if (!ok)
			{
				Log.Error("[TutorialUIElementsExtractor] Error get GuiModuleHolder<{0}> from module holder", typeof(T));
			}
			return ok;
		}
	}
}
