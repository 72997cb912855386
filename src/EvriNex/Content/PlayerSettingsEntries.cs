/*
 * Holds the player movement, body, camera, aim and click tuning values, read from one settings
 * table.
 */
using SolleTo.Content;
namespace EvriNex.Content
{
    public class PlayerSettingsEntries : ContentItem
    {
        /// <summary>
        /// The initial values here match the fallbacks in Deserialize below, so a new object and
        /// one loaded from a table that lacks a key end up with the same numbers.
        /// </summary>
        public int aimRectHeight = 400;
        public int aimRectWidth = 360;
        public float autoJumpDelay = 0.2f;
        public float autoJumpResetDelay = 2.5f;
        public float bodyHeight = 1.8f;
        public float bodyRadius = 0.4f;
        public float cameraHeight = 1.65f;
        public int clickDistanceTreshold = 25;
        public float clickTimeTreshold = 0.25f;
        public int criticalFallHeight = 20;
        public float fallSpeed = 18.0f;
        public float fallSpeedMax = 20.0f;
        public float inAirMoveRatio = 1.0f;
        public float jumpHeight = 1.05f;
        public float moveSpeedAside = 4.0f;
        public float moveSpeedBackward = 3.0f;
        public float moveSpeedForward = 5.5f;
        public int aimReductionRectHeight = 400;
        public int aimReductionRectWidth = 360;
        public float sprintSpeedForward = 9.0f;
        public override void Deserialize()
        {
            // Each read passes its field's initial value as the fallback, so changing a value
            // means editing both places, or a missing key and a new object will disagree.
            aimRectHeight = TryGetInt(GameEngineContentKeys.aimRectHeight, 400);
            aimRectWidth = TryGetInt(GameEngineContentKeys.aimRectWidth, 360);
            autoJumpDelay = TryGetFloat(GameEngineContentKeys.autoJumpDelay, 0.2f);
            autoJumpResetDelay = TryGetFloat(GameEngineContentKeys.autoJumpResetDelay, 2.5f);
            bodyHeight = TryGetFloat(GameEngineContentKeys.bodyHeight, 1.8f);
            bodyRadius = TryGetFloat(GameEngineContentKeys.bodyRadius, 0.4f);
            cameraHeight = TryGetFloat(GameEngineContentKeys.cameraHeight, 1.65f);
            clickDistanceTreshold = TryGetInt(GameEngineContentKeys.clickDistanceTreshold, 25);
            clickTimeTreshold = TryGetFloat(GameEngineContentKeys.clickTimeTreshold, 0.25f);
            // This is read as an int, unlike the float fall speeds around it, so a fractional
            // value in content cannot be kept.
            criticalFallHeight = TryGetInt(GameEngineContentKeys.criticalFallHeight, 20);
            fallSpeed = TryGetFloat(GameEngineContentKeys.fallSpeed, 18.0f);
            fallSpeedMax = TryGetFloat(GameEngineContentKeys.fallSpeedMax, 20.0f);
            inAirMoveRatio = TryGetFloat(GameEngineContentKeys.inAirMoveRatio, 1.0f);
            jumpHeight = TryGetFloat(GameEngineContentKeys.jumpHeight, 1.05f);
            moveSpeedAside = TryGetFloat(GameEngineContentKeys.moveSpeedAside, 4.0f);
            moveSpeedBackward = TryGetFloat(GameEngineContentKeys.moveSpeedBackward, 3.0f);
            moveSpeedForward = TryGetFloat(GameEngineContentKeys.moveSpeedForward, 5.5f);
            // The order of these reads does not follow the field order, and that is harmless
            // because each read sets only its own field.
            sprintSpeedForward = TryGetFloat(GameEngineContentKeys.sprintSpeedForward, 9.0f);
            aimReductionRectHeight = TryGetInt(GameEngineContentKeys.aimReductionRectHeight, 400);
            aimReductionRectWidth = TryGetInt(GameEngineContentKeys.aimReductionRectWidth, 360);
            base.Deserialize();
        }
    }
}
