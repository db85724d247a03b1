/*
 * Declares the four-member ScrollSyncType enum.
 */
namespace ScrollViewerSynchronization.Core
{
    public enum ScrollSyncType
    {
        /// <summary>
        /// Both is 0, so an unassigned ScrollSyncType defaults to Both.
        /// </summary>
        Both,
        Horizontal,
        Vertical,
        None
    }
}
