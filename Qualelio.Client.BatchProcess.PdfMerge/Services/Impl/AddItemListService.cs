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

        private static IThreadDataCacheService ThreadDataCacheService =>
            SpringFactoryHelper.GetObject<IThreadDataCacheService>("ThreadDataCacheService");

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
            var parentFolder = _destPathService.CreateDestFolder();

            try
            {
                var folderPath = new DirectoryInfo(rootPath);

                UploadDirectoryList(folderPath.GetDirectories(), parentFolder, itemList, token);
                UploadFileList(folderPath.GetFiles(), parentFolder, itemList, token);

            }
            catch (System.Exception exception)
            {
                LogHelper.Error(exception);
                throw;
            }
        }

        protected void UploadFileList(IReadOnlyList<FileInfo> dirInfoList, ILibraryFolder parentFolder, IReadOnlyList<ILibraryItem> viewModel, CancellationToken token)
        {
            foreach (var file in dirInfoList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                UploadFile(parentFolder, file.FullName, viewModel);
            }
        }

        protected void UploadDirectoryList(IReadOnlyList<DirectoryInfo> dirInfoList, ILibraryFolder parentFolder, IReadOnlyList<ILibraryItem> viewModel, CancellationToken token)
        {
            foreach (var folder in dirInfoList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                UploadDirectory(parentFolder, folder.FullName, viewModel, token);
            }
        }


        protected void UploadDirectory(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> viewModel, CancellationToken token)
        {
            CheckHelper.CheckNull(parentFolder, nameof(parentFolder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            if (!IOHelper.IsExistNotHiddenDirectory(localPath) || !_uploadConditionService.IsUploadDirectory(localPath, viewModel))
            {
                return;
            }

            var folder = AddFolder(parentFolder, localPath, viewModel);

            if (folder != null)
            {
                UploadChildEntryList(localPath, viewModel, token, folder);
            }
        }

        private void UploadChildEntryList(string localPath, IReadOnlyList<ILibraryItem> viewModel, CancellationToken token, ILibraryFolder folder)
        {
            CheckHelper.CheckNull(folder, nameof(folder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            var folderPath = new DirectoryInfo(localPath);

            UploadDirectoryList(folderPath.GetDirectories(), folder, viewModel, token);
            UploadFileList(folderPath.GetFiles(), folder, viewModel, token);
        }

        private ILibraryFolder AddFolder(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> viewModel)
        {
            CheckHelper.CheckNull(parentFolder, nameof(parentFolder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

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

            _uploadedItemList.Add(item);
            _itemLocalPathService.Set(item, localPath);
        }

        private void UploadFile(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> viewModel)
        {
            CheckHelper.CheckNull(parentFolder, nameof(parentFolder));
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            if (!_uploadConditionService.IsUploadFile(localPath, viewModel))
            {
                return;
            }

            localPath = GetLocalPathNewName(localPath, viewModel);

            var file = _addItemService.AddFile(parentFolder, localPath);
            if (file != null)
            {
                AddToUploadedItemList(file, localPath);
            }
        }

        private string GetLocalPathNewName(string localPath, IReadOnlyList<ILibraryItem> viewModel)
        {
            CheckHelper.CheckNull(localPath, nameof(localPath));
            CheckHelper.CheckNull(viewModel, nameof(viewModel));

            var fileName = _nameService.TryGetNameForMergedFile(localPath, viewModel);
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
