namespace Content
{
    /// <summary>
    /// The point_state of a capture point message.
    /// </summary>
    public enum CapturePointsState
    {
        CAPTURE_POINT_UNSPECIFIED = -1,
        CAPTURE_POINT_NEUTRAL = 0,
        CAPTURE_POINT_CAPTURING = 1,
        CAPTURE_POINT_CAPTURED = 2,
        CAPTURE_POINT_ROLLBACK = 3,
        CAPTURE_POINT_CAPTURED_ROLLBACK = 4,
        CAPTURE_POINT_CONTESTED = 5
    }
}
