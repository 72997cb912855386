/*
 * Holds the splash and loading screen's references, for both the plain splash and the PvP variant,
 * plus the progress labels. ExecuteInEditMode makes Unity run its callbacks in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SplashScreenHierarchy : MonoBehaviour {
	public UIWidget sliderWidget;
	public UIWidget roller;
	public UITexture splash;
	public UITexture splashPvp;
	public UILabel titlePvp;
	public UILabel titlePvpMode;
	public UILabel descrPvpMode;
	public UITexture modePvpTexture;
	public UIProgressBar progressPvp;

	public UILabel percentLabel;
	public UILabel downloadedLabel;
	public UILabel loadingLabel;
	public UILabel loadingLabelDots;

	public UILabel[] labels;

	/// <summary>
	/// Clears the three textures and skips any that are unassigned, so the screen drops its
	/// references to them.
	/// </summary>
	public void Clear() {
		if(splash != null) { splash.mainTexture = null; }
		if(splashPvp != null) { splashPvp.mainTexture = null; }
		if(modePvpTexture != null) { modePvpTexture.mainTexture = null; }
	}
}
