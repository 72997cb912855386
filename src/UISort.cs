public class UISort
{
	// UI GUI
	public const int CONTROLS = 0;
	/// <summary>
	/// Shares order 0 with controls.
	/// </summary>
	public const int ZOOM = 0;

	public const int BLACK_BACKGROUND = 1;
	public const int COMMON = 2;
	public const int CHAT_IN_GAME = 3;

	public const int CROSSHAIR = 10;

	/// <summary>
	/// Window manager orders start here; keep them under 900 so drag and drop draws above windows.
	/// </summary>
	public const int WINDOWS_MANAGER_FROM = 100;

	public const int DRAG_AND_DROP = 900;
	public const int TUTORIAL = 950;

	public const int CHAT_FULL_SCREEN = 1000;
	public const int LOADING_SCREEN = 1001;
	public const int DIALOGUE_WINDOW = 1002;
	public const int DEBUG_INFO = 1003;

	// CAMERA DEPH - THE LAST RENDERED IS THE FIRST IN THE VIEW
	public const int CAMERA_DEPH_BACKGROUND = 1;
	public const int CAMERA_DEPH_PLAYER = 2;
	public const int CAMERA_DEPH_WEAPON = 3;

	public const int CAMERA_DEPH_GUI = 4;

	// game object deph sort
	public const int CAMERA_DEPH_SHOP = 5;
	public const int CAMERA_DEPH_CHESTS = 6;
}
