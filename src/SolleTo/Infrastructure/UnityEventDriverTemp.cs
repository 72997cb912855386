namespace SolleTo.Infrastructure
{
    public partial class UnityEvent
    {
        private void CreateDriver()
        {
        }

        private void DestroyDriver()
        {
        }
    }
}
