/*
 * Mirrors the local storage root folder into the copy root folder, copying the files of each
 * folder before recursing into its subfolders. A file that maps to a library item also gets its
 * copy name registered for the destination path through ILocalFileNameService. A destination file
 * that already exists is kept rather than overwritten. The cancellation token is checked only
 * once, before the copy starts, so a started copy always runs to the end.
 */
using System;
using System.IO;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class CopyItemListService : ICopyItemListService
    {
        private readonly ILocalStorageRootPathService _localStorageRootPathService;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;
        private readonly INameService _nameService;
        private readonly ILocalFileNameService _localFileNameService;

        public CopyItemListService(
            ILocalStorageRootPathService localStorageRootPathService,
            IBatchProcessItemLocalPathService itemLocalPathService,
            INameService nameService,
            ILocalFileNameService localFileNameService)
        {
            _localStorageRootPathService = localStorageRootPathService;
            _itemLocalPathService = itemLocalPathService;
            _nameService = nameService;
            _localFileNameService = localFileNameService;
        }

        public void Process(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());
            ProcessAction(token);
        }

        private void ProcessAction(CancellationToken token)
        {
            // Both roots come from the same service, so these are the same source and copy roots
            // that RenameFileSheetService uses when it builds copy paths.
            var srcFolder = _localStorageRootPathService.Get();
            var destFolder = _localStorageRootPathService.GetForCopy();
            CopyFilesAndFolders(srcFolder, destFolder);
        }

        private void CopyFilesAndFolders(string srcFolder, string destFolder)
        {
            CheckHelper.CheckNull(srcFolder, nameof(srcFolder));
            CheckHelper.CheckNull(destFolder, nameof(destFolder));

            // Creating the destination folder first means an empty source folder still produces
            // its mirror folder.
            IOHelper.CreateDirectoryListInPath(destFolder);
            CopyFileList(srcFolder, destFolder);
            CopyFolderList(srcFolder, destFolder);
        }

        private void CopyFolderList(string srcFolder, string destFolder)
        {
            var directoryList = Directory.GetDirectories(srcFolder);
            foreach (var directory in directoryList)
            {
                var shortName = Path.GetFileName(directory);
                var localPath = Path.Combine(destFolder, shortName);
                // Recursion follows the source tree depth, and each level creates its own
                // destination folder before copying into it.
                CopyFilesAndFolders(directory, localPath);
            }
        }

        private void CopyFileList(string srcFolder, string destFolder)
        {
            var fileList = Directory.GetFiles(srcFolder);
            foreach (var file in fileList)
            {
                var shortName = Path.GetFileName(file);
                var localPath = Path.Combine(destFolder, shortName);
                // Find maps a local path to its library item; null means the file is not a tracked
                // item, and it is copied without a name being registered.
                var item = _itemLocalPathService.Find(file);
                if (item != null)
                {
                    var itemNameCopy = _nameService.GetItemNameCopy(item);
                    // A name is registered only when CompareHelper reports the copy name differs
                    // from the short file name; for example, plan.dwg whose copy name is
                    // plan_copy.dwg gets that name recorded against the destination path.
                    if (!CompareHelper.Equals(itemNameCopy, Path.GetFileName(localPath)))
                    {
                        _localFileNameService.Set(localPath, itemNameCopy);
                    }
                }

                // File.Copy without the overwrite flag throws if the target exists, so this check
                // lets a repeated run leave earlier copies in place instead of failing.
                if (!File.Exists(localPath))
                {
                    IOHelper.CreateDirectoryListInPath(localPath);
                    File.Copy(file, localPath);
                }
            }
        }
    }
}
