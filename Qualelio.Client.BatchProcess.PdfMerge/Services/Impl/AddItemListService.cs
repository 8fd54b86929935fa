/*
 * Uploads the contents of the local storage root folder into a destination library folder. Each
 * level is walked recursively, subfolders before files. The upload condition service filters every
 * entry, and merged files may be renamed on disk before they are added. Each created folder or
 * file is appended to the caller's uploaded-item list and mapped to its local path, so later steps
 * can find the file behind an item. Two thread-scoped cache flags are set for the whole upload and
 * removed afterwards, even on failure. The uploaded list is an instance field that each Process
 * call replaces, so the object holds state between calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class AddItemListService : IAddItemListService
    {
        private readonly ILocalStorageRootPathService _localStorageRootPathService;
        private readonly IDestPathService _destPathService;

        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;
        private readonly IUploadConditionService _uploadConditionService;
        private readonly INameService _nameService;
        private readonly IAddItemService _addItemService;

        /// <summary>
        /// Resolved from the Spring factory by name on every access instead of being stored in a
        /// field.
        /// </summary>
        private static IThreadDataCacheService ThreadDataCacheService =>
            SpringFactoryHelper.GetObject<IThreadDataCacheService>("ThreadDataCacheService");

        /// <summary>
        /// Receives every folder and file created during an upload. Process replaces it with the
        /// caller's list, so additions become visible to the caller.
        /// </summary>
        private IList<ILibraryItem> _uploadedItemList = new List<ILibraryItem>();


        public AddItemListService(ILocalStorageRootPathService localStorageRootPathService, IDestPathService destPathService, IBatchProcessItemLocalPathService itemLocalPathService,IUploadConditionService uploadConditionService,INameService nameService,IAddItemService addItemService)
        {
            _localStorageRootPathService = localStorageRootPathService;
            _destPathService = destPathService;
            _itemLocalPathService = itemLocalPathService;
            _uploadConditionService = uploadConditionService;
            _nameService = nameService;
            _addItemService = addItemService;
        }

        /// <summary>
        /// A cancelled token returns before any state changes. A null uploadedItemList is replaced
        /// with a private new list, so that caller cannot see which items were created.
        /// </summary>
        public void Process(IReadOnlyList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));
            if (token.IsCancellationRequested)
            {
                return;
            }

            _uploadedItemList = uploadedItemList ?? new List<ILibraryItem>();

            ProcessAction(itemList, token);
        }

        private void ProcessAction(IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            try
            {
                // Both flags exist only while Upload runs. The finally block deletes them even
                // when Upload throws, so later work on the same thread does not see them.
                ThreadDataCacheService.Create("app.thread.data.key.action.skip.process.reference.manual", true);
                ThreadDataCacheService.Create("app.thread.data.key.action.process.reference.dest.path.set", true);

                Upload(itemList, token);
            }
            finally
            {
                ThreadDataCacheService.Delete("app.thread.data.key.action.skip.process.reference.manual");
                ThreadDataCacheService.Delete("app.thread.data.key.action.process.reference.dest.path.set");
            }
        }

        private void Upload(IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            var rootPath = GetLocalFolderPath();

            Upload(itemList, rootPath, token);
        }

        private void Upload(IReadOnlyList<ILibraryItem> itemList, string rootPath, CancellationToken token)
        {
            // This call is outside the try block, so a failure here propagates without being
            // logged by the catch below.
            var parentFolder = _destPathService.CreateDestFolder();

            try
            {
                var folderPath = new DirectoryInfo(rootPath);

                // Directories go before files at the root level, as in UploadChildEntryList.
                // GetDirectories and GetFiles throw if the root path is missing; the exception is
                // logged and rethrown.
                UploadDirectoryList(folderPath.GetDirectories(), parentFolder, itemList, token);
                UploadFileList(folderPath.GetFiles(), parentFolder, itemList, token);

            }
            catch (System.Exception exception)
            {
                LogHelper.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// Cancellation is checked before each file. Files already added stay added and stay in the
        /// uploaded list.
        /// </summary>
        protected void UploadFileList(IReadOnlyList<FileInfo> fileInfoList, ILibraryFolder parentFolder, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            foreach (var file in fileInfoList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                UploadFile(parentFolder, file.FullName, itemList);
            }
        }

        /// <summary>
        /// Recursion runs through UploadDirectory, then UploadChildEntryList, then back here, so a
        /// cancelled token stops every level on its next check.
        /// </summary>
        protected void UploadDirectoryList(IReadOnlyList<DirectoryInfo> dirInfoList, ILibraryFolder parentFolder, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            foreach (var folder in dirInfoList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                UploadDirectory(parentFolder, folder.FullName, itemList, token);
            }
        }


        protected void UploadDirectory(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(parentFolder, nameof(parentFolder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Missing or hidden directories, and directories the condition service rejects for
            // this item list, are skipped together with their whole subtree.
            if (!IOHelper.IsExistNotHiddenDirectory(localPath) || !_uploadConditionService.IsUploadDirectory(localPath, itemList))
            {
                return;
            }

            var folder = AddFolder(parentFolder, localPath, itemList);

            // A null folder means the add did not succeed, so none of that directory's contents
            // are uploaded.
            if (folder != null)
            {
                UploadChildEntryList(localPath, itemList, token, folder);
            }
        }

        private void UploadChildEntryList(string localPath, IReadOnlyList<ILibraryItem> itemList, CancellationToken token, ILibraryFolder folder)
        {
            CheckHelper.CheckNull(folder, nameof(folder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            var folderPath = new DirectoryInfo(localPath);

            UploadDirectoryList(folderPath.GetDirectories(), folder, itemList, token);
            UploadFileList(folderPath.GetFiles(), folder, itemList, token);
        }

        private ILibraryFolder AddFolder(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(parentFolder, nameof(parentFolder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Only a non-null folder is recorded. The out exception is not examined here.
            var folder = _addItemService.AddFolder(parentFolder, localPath, out var argumentException);
            if (folder != null)
            {
                AddToUploadedItemList(folder, localPath);
            }

            return folder;
        }

        private void AddToUploadedItemList(ILibraryItem item, string localPath)
        {
            CheckHelper.CheckNull(item, nameof(item));
            CheckHelper.CheckNull(localPath, nameof(localPath));

            // Registering the local path with the item lets later steps, such as ItemListService
            // through IBatchProcessItemLocalPathService.Get, map the uploaded item back to its
            // file.
            _uploadedItemList.Add(item);
            _itemLocalPathService.Set(item, localPath);
        }

        private void UploadFile(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(parentFolder, nameof(parentFolder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            if (!_uploadConditionService.IsUploadFile(localPath, itemList))
            {
                return;
            }

            // The rename happens on disk before the upload, so both the library file and the
            // recorded local path use the new name.
            localPath = GetLocalPathNewName(localPath, itemList);

            var file = _addItemService.AddFile(parentFolder, localPath);
            if (file != null)
            {
                AddToUploadedItemList(file, localPath);
            }
        }

        private string GetLocalPathNewName(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // A null or empty name keeps the original path. For example, if the name service
            // returns "merged.pdf", the file is renamed to that name and its new path is returned.
            var fileName = _nameService.TryGetNameForMergedFile(localPath, itemList);
            if (!string.IsNullOrEmpty(fileName))
            {
                localPath = IOHelper.Rename(localPath, fileName);
            }

            return localPath;
        }

        private string GetLocalFolderPath()
        {
            return _localStorageRootPathService.Get();
        }
    }
}
