/*
 * Plain public fields hold tuning values for player movement, jumping, falling and sound; no logic
 * reads them here.
 */
namespace EvriNex.Player
{
	public class MyPlayerControllerSettings
	{
		public float airMoveRatio;

		public float eyesHeight;

		public float gravity;

		public float height;

		public float jumpHeight;

		public float maxFallSpeed;

		public float moveSpeedForward;

		public float moveSpeedBackward;

		public float sprintSpeedForward;

		public float moveSpeedAside;

		public float radius;

		public float respawnHeight;

		public float soundFallMinimumHeight;

		public float soundStepDistance;

		/// <summary>
		/// Only the last three fields have defaults; all others start at zero until set.
		/// </summary>
		public float criticalHeight = 8f;

		public float autoJumpDelay = 0.25f;

		public float autoJumpResetDelay = 2.5f;
	}
}
