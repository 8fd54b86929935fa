/*
 * Name lookups: an item's name, a PDF file name from a list of parent names, and a name for a
 * merged file from its local path and items.
 */
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface INameService
    {
        string GetItemName(ILibraryItem item);

        string GetPdfFileName(IReadOnlyList<string> parentNameList);

        string TryGetNameForMergedFile(string localPath, IReadOnlyList<ILibraryItem> itemList);
    }
}
