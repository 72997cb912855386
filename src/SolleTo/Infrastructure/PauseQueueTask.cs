namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Holds its queue until Done is called; if Done came first, it completes as soon as it starts.
    /// </summary>
    public class PauseQueueTask : AsynchronousTask
    {
        private bool started_;
        private bool done_;

        public override void Start()
        {
            started_ = true;
            if (done_)
            {
                Complete();
            }
        }

        public void Done()
        {
            done_ = true;
            if (started_)
            {
                Complete();
            }
        }
    }
}
