using UnityEngine;

namespace Game.Tutorial
{
	/// <summary>
	/// Маркер для подсвечиваемого ui объекта, должен быть на тех же компонентах что и UIWidget
	/// </summary>
	public class TutorialElementId : MonoBehaviour
	{
		/// <summary>
		/// Matched against TytorialElementIDS values cast to int.
		/// </summary>
		public int ID;
	}
}
