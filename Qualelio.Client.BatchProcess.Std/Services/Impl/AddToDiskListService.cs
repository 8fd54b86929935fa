/*
 * Mirrors a local storage folder tree onto a disk destination. Both the source folder and the
 * destination root come from their path services, chosen by whether the run is a copy. Subfolders
 * are walked depth first: each level creates missing destination folders and handles its
 * subfolders before its own files. Files are copied with overwrite, under a name the file-name
 * service may supply. Hidden entries are skipped, cancellation is polled before each entry, and
 * errors are logged and rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// ダウンロードファイルリストをディスクにのみ配置する処理
    /// </summary>
    internal class AddToDiskListService : IAddToDiskListService
    {
        private readonly ILocalStorageRootPathService _localStoragePathService;
        private readonly ILocalDiscDestPathService _localDiscDestPathService;
        private readonly ILocalFileNameService _localFileNameService;

        public AddToDiskListService(
            ILocalStorageRootPathService localStoragePathService,
            ILocalDiscDestPathService localDiscDestPathService,
            ILocalFileNameService localFileNameService)
        {
            _localStoragePathService = localStoragePathService;
            _localDiscDestPathService = localDiscDestPathService;
            _localFileNameService = localFileNameService;
        }

        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
            Process(itemList, false, token);
        }

        /// <summary>
        /// Returns before logging or resolving any path when the token is already cancelled.
        /// </summary>
        public void Process(
            IList<ILibraryItem> itemList, 
            bool isCopy,
            CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");
            if (token.IsCancellationRequested)
            {
                return;
            }
            LogHelper.Info(ToString());
            ProcessAction(itemList, isCopy, token);
        }

        public void ProcessCopy(
            IList<
            ILibraryItem> itemList,
            CancellationToken token)
        {
            Process(itemList, true, token);
        }

        private void ProcessAction(
            IList<ILibraryItem> itemList,
            bool isCopy,
            CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");

            // Both paths follow the same isCopy flag, so a copy run reads from the copy storage
            // folder and writes to the copy destination.
            var localFolderPath = GetLocalFolderPath(isCopy);
            var destPath = GetDestPath(isCopy);
            Upload(itemList, localFolderPath, destPath, token);
        }

        private void Upload(IList<ILibraryItem> itemList, string localFolderPath,
                            string destRootPath, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(localFolderPath, "localFolderPath");
            try
            {
                // Top-level files are copied straight into destRootPath, which is not created
                // here, so that folder must already exist.
                var dirInfo = new DirectoryInfo(localFolderPath);
                AddDirectoryList(destRootPath, dirInfo, token);
                AddFileList(destRootPath, dirInfo, token);
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so copying stops at the first failing entry
                // and files copied before it stay on disk.
                LogHelper.Error(ex);
                throw;
            }
        }

        private void AddDirectory(string destRootPath, string localPath, CancellationToken token)
        {
            CheckHelper.CheckNull(destRootPath, "destRootPath");
            CheckHelper.CheckNull(localPath, "localPath");

            // A hidden or missing folder is skipped along with everything beneath it.
            if (!IOHelper.IsExistNotHiddenDirectory(localPath))
            {
                return;
            }
            var dirInfo = new DirectoryInfo(localPath);
            // Only the folder name is kept, so local L\A\B maps to D\A\B as the recursion descends
            // from destination root D.
            var destPath = Path.Combine(destRootPath, dirInfo.Name);
            CheckDirectory(destPath);
            AddDirectoryList(destPath, dirInfo, token);
            AddFileList(destPath, dirInfo, token);
        }

        private void AddDirectoryList(string destPath, DirectoryInfo dirInfo, CancellationToken token)
        {
            CheckHelper.CheckNull(destPath, "destPath");
            CheckHelper.CheckNull(dirInfo, "dirInfo");
            // Cancelling returns only from this level's loop; the caller then reaches AddFileList,
            // whose own check ends it, so no further copies start.
            foreach (var item in dirInfo.GetDirectories())
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                AddDirectory(destPath, item.FullName, token);
            }
        }

        private void AddFileList(string destPath, DirectoryInfo dirInfo, CancellationToken token)
        {
            CheckHelper.CheckNull(destPath, "destPath");
            CheckHelper.CheckNull(dirInfo, "dirInfo");
            foreach (var localFile in dirInfo.GetFiles())
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                AddFile(destPath, localFile.FullName);
            }
        }

        private void AddFile(string destRootPath, string localPath)
        {
            if (IOHelper.IsExistNotHiddenFile(localPath))
            {
                var localFileItem = _localFileNameService.Get(localPath);
                // A non-empty name from the file-name service wins; otherwise the local file name
                // is used. For example, a local file whose stored name is Report.pdf is written as
                // Report.pdf.
                var fileName = localFileItem == null || string.IsNullOrEmpty(localFileItem.Name) ?
                                   Path.GetFileName(localPath) : localFileItem.Name;
                if (fileName != null)
                {
                    var destPath = Path.Combine(destRootPath, fileName);
                    // Overwrite is on, so an existing destination file with the same name is
                    // replaced.
                    File.Copy(localPath, destPath, true);
                }
            }
        }

        private static void CheckDirectory(string destPath)
        {
            CheckHelper.CheckNull(destPath, "destPath");
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }
        }

        private string GetLocalFolderPath(bool isCopy)
        {
            return isCopy ? _localStoragePathService.GetForCopy() : _localStoragePathService.Get();
        }

        private string GetDestPath(bool isCopy)
        {
            return isCopy ? _localDiscDestPathService.GetForCopy() : _localDiscDestPathService.Get();
        }
    }
}
