/*
 * Maps a library item to a local folder path string.
 */
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface ILibraryItemStorageService
    {
        string GetItemLocalFolder(ILibraryItem item);
    }
}
