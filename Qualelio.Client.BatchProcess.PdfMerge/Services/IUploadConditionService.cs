/*
 * Two yes-or-no checks of a directory path or a file path against the list of library items being
 * processed.
 */
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface IUploadConditionService
    {
        bool IsUploadDirectory(string directoryPath, IReadOnlyList<ILibraryItem> itemList);

        bool IsUploadFile(string localPath, IReadOnlyList<ILibraryItem> viewModel);
    }
}
