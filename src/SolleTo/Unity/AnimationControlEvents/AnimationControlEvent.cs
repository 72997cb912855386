namespace SolleTo.Unity.AnimationControlEvents
{
    /// <summary>
    /// Events AnimationControlEventsController sends to the animated objects that listen for them.
    /// </summary>
    public enum AnimationControlEvent
    {
        CapturePointsNeutralIdle,
        CapturePointsBlueIdle,
        CapturePointsRedIdle,
        CapturePointsBlueCapturing,
        CapturePointsRedCapturing,
        LobbyGotchaStoneIdle,
        LobbyGotchaStoneIdleLobby
    }
}
