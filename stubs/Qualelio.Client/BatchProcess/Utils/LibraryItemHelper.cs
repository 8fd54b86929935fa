// Stand-in for the Qualelio batch-process framework's library item helper.
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Utils
{
    public static class LibraryItemHelper
    {
        public static bool IsLibraryFolder(ILibraryItem item)
        {
            return item is ILibraryFolder;
        }
    }
}
