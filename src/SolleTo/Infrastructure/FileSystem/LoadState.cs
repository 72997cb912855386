/*
 * Stages of a FileGetter load: None before Start, then Loading, then either Loaded or Errored.
 */
namespace SolleTo.Infrastructure.FileSystem
{
    public enum LoadState
    {
        None,
        Loading,
        Loaded,
        Errored
    }
}
