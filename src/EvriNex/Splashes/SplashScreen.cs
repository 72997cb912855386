/*
 * Data for one splash screen; disposing it disposes the roller and clears the hierarchy, so both
 * must be assigned.
 */
using System;

using UnityEngine;

namespace EvriNex.Splashes {
	public class SplashScreen : IDisposable {
		public int id;
		public string prefab;
		public string picture;
		public GameObject gameObject;
		public SplashScreenHierarchy heirarchy;
		public UIProgressBar slider;
		public UiRoller roller;
		public string defaultTitle;

		public void Dispose() {
			roller.Dispose();
			heirarchy.Clear();
		}
	}
}
