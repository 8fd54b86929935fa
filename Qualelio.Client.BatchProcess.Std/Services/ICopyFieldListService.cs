/*
 * Contract for copying field values from a list of library items onto a destination folder or a
 * local file item. The folder variant reports through an out flag whether the content type
 * changed.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services
{
    public interface ICopyFieldListService
    {
        void CopyFolderFieldList(string localPath, ILibraryFolder dstFolder,
            IReadOnlyList<ILibraryItem> itemList, out bool isContentTypeChanged);

        void CopyFileFieldList(LocalFileItem localFileItem, IReadOnlyList<ILibraryItem> itemList);
    }
}
