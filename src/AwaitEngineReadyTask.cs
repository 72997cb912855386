/*
 * A task that does nothing on Start and completes once EngineReady is called.
 */
using SolleTo.Infrastructure;

public class AwaitEngineReadyTask : AsynchronousTask
{
    public AwaitEngineReadyTask ()
    {
    }

    override public void Start ()
    {
    }

    public void EngineReady ()
    {
        Complete();
    }

}
