/*
 * Mirrors a local directory tree into a library destination folder. It creates a library folder
 * for each visible subdirectory and a library file for each visible file, walking depth-first with
 * subdirectories ahead of files at every level. Process and ProcessCopy differ only in the local
 * root and destination folder they start from. Every added item goes into caller-supplied lists
 * held in instance fields for the run, and each item's local path is registered so that uploaded
 * files can be given references resolved from their source items after the walk. Cancellation
 * stops the walk between entries, but the reference step still runs for whatever was uploaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Action;
using Qualelio.Client.Common.Util;
using IDestPathService = Qualelio.Client.BatchProcess.Wpf.Services.IDestPathService;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// Per-run state lives in _uploadedItemList and _uploadedFolderList, which Process reassigns on
    /// every call, so an instance reflects only its most recent run.
    /// </summary>
    internal class AddItemListService : IAddItemListService
    {
        private readonly IDestPathService _destPathService;

        private readonly ILocalStorageRootPathService _localStorageRootPathService;

        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;

        private readonly ICopyFieldListService _copyFieldListService;

        private readonly IAddItemService _addItemService;

        private readonly ISourceLibraryItemFinderService _sourceLibraryItemFinderService;

        private readonly ILocalFileNameService _localFileNameService;

        /// <summary>
        /// Like the other static service properties, this resolves the service by name from
        /// SpringFactoryHelper on every access instead of holding it in a field.
        /// </summary>
        private static IThreadDataCacheService ThreadDataCacheService
        {
            get { return SpringFactoryHelper.GetObject<IThreadDataCacheService>("ThreadDataCacheService"); }
        }

        private static ILibraryItemReferenceService LibraryItemReferenceService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryItemReferenceService>("ItemReferenceService"); }
        }

        private static IItemCalcFieldWebService ItemCalcFieldService
        {
            get { return SpringFactoryHelper.GetObject<IItemCalcFieldWebService>("ItemCalcFieldService"); }
        }

        private static ILibraryService LibraryService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryService>("LibraryService"); }
        }

        private static ILibraryItemIdService ItemIdService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryItemIdService>("ItemIdService"); }
        }

        /// <summary>
        /// Загруженные итемы.
        /// </summary>
        private IList<ILibraryItem> _uploadedItemList = new List<ILibraryItem>();

        /// <summary>
        /// Загруженные папки.
        /// </summary>
        private IList<ILibraryFolder> _uploadedFolderList = new List<ILibraryFolder>();

        public AddItemListService(
            IDestPathService destPathService,
            ILocalStorageRootPathService localStorageRootPathService,
            IBatchProcessItemLocalPathService itemLocalPathService,
            ICopyFieldListService copyFieldListService,
            IAddItemService addItemService,
            ISourceLibraryItemFinderService sourceLibraryItemFinderService,
            ILocalFileNameService localFileNameService
            )
        {
            _destPathService = destPathService;
            _localStorageRootPathService = localStorageRootPathService;
            _itemLocalPathService = itemLocalPathService;
            _copyFieldListService = copyFieldListService;
            _addItemService = addItemService;
            _sourceLibraryItemFinderService = sourceLibraryItemFinderService;
            _localFileNameService = localFileNameService;
        }

        /// <summary>
        /// Non-copy run: the local root comes from Get and the destination folder is built from the
        /// first entry of itemList.
        /// </summary>
        public void Process(IReadOnlyList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, IList<ILibraryFolder> uploadedFolderList, CancellationToken token)
        {
            Process(itemList, uploadedItemList, uploadedFolderList, false, token);
        }

        /// <summary>
        /// Copy run: the local root comes from GetForCopy and the destination folder is built
        /// without reference to the items.
        /// </summary>
        public void ProcessCopy(IReadOnlyList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, IList<ILibraryFolder> uploadedFolderList, CancellationToken token)
        {
            Process(itemList, uploadedItemList, uploadedFolderList, true, token);
        }

        private void Process(IReadOnlyList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, IList<ILibraryFolder> uploadedFolderList, bool isCopy, CancellationToken token)
        {
            // A cancelled token returns before the fields are reassigned, so lists from any
            // earlier run stay in place.
            if (token.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());

            // The caller's lists are filled in place; a null argument gets a private list, so the
            // caller then sees none of the results.
            _uploadedItemList = uploadedItemList ?? new List<ILibraryItem>();
            _uploadedFolderList = uploadedFolderList ?? new List<ILibraryFolder>();

            ProcessAction(itemList, isCopy, token);
        }

        private void ProcessAction(IReadOnlyList<ILibraryItem> itemList, bool isCopy, CancellationToken token)
        {
            try
            {
                // These thread-scoped keys are set only for the duration of Upload. The finally
                // block deletes them even when Upload throws, so they cannot carry over to later
                // work on the same thread.
                ThreadDataCacheService.Create("app.thread.data.key.action.skip.process.reference.manual", true);
                ThreadDataCacheService.Create("app.thread.data.key.action.process.reference.dest.path.set", true);
                ThreadDataCacheService.Create("app.thread.data.key.action.skip.field.list.init", true);

                Upload(itemList, isCopy, token);
            }
            finally
            {
                ThreadDataCacheService.Delete("app.thread.data.key.action.skip.process.reference.manual");
                ThreadDataCacheService.Delete("app.thread.data.key.action.process.reference.dest.path.set");
                ThreadDataCacheService.Delete("app.thread.data.key.action.skip.field.list.init");
            }
        }

        private static ILibraryAction LibraryAction
        {
            get { return SpringFactoryHelper.GetObject<ILibraryAction>("LibraryAction"); }
        }

        private void Upload(IReadOnlyList<ILibraryItem> itemList, bool isCopy, CancellationToken token)
        {
            // The non-copy path indexes itemList[0], so on that path itemList must hold at least
            // one item.
            CheckHelper.CheckNull(itemList, "itemList");

            // The default root is read first and then replaced on the copy path, so Get is called
            // in both cases.
            string localPath = _localStorageRootPathService.Get();

            ILibraryFolder rootFolder;

            if (isCopy)
            {
                localPath = _localStorageRootPathService.GetForCopy();

                rootFolder = _destPathService.CreateDestFolderForCopy();
            }
            else
            {
                // The destination is derived from the first item alone, whatever the rest of the
                // list holds.
                rootFolder = _destPathService.CreateDestFolder(itemList[0]);
            }

            Upload(itemList, localPath, rootFolder, token);
        }

        /// <summary>
        /// Загружает файлы в корневую папку.
        /// </summary>
        /// <param name="itemList">Коллекция источников для загрузки.</param>
        /// <param name="localRootPath">Локальный корневой путь.</param>
        /// <param name="rootFolder">Корневая папка назначения.</param>
        /// <param name="token">Токен загрузки.</param>
        private void Upload(IReadOnlyList<ILibraryItem> itemList, string localRootPath, ILibraryFolder rootFolder, CancellationToken token)
        {
            // CHK Проверка локального корневого пути.
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(localRootPath, "localRootPath");
            CheckHelper.CheckNull(rootFolder, "rootFolder");

            // Only the contents of the root directory are uploaded: the root directory itself gets
            // no library folder, and its entries go straight into rootFolder.
            var rootDirInfo = new DirectoryInfo(localRootPath);

            // Загрузка подпапок.
            UploadDirectoryList(rootDirInfo.GetDirectories(), rootFolder, itemList, token);

            // Загрузка файлов корневой папки.
            UploadFileList(rootDirInfo.GetFiles(), rootFolder, itemList, token);

            // Создаем ссылки на объекты полученные при перемещении.
            AddReferenceList();
        }

        /// <summary>
        /// Создание релейшенов aka (ссылок).
        /// </summary>
        private void AddReferenceList()
        {
            // Walks everything in the list, including anything the caller put there before the
            // run, and skips folders. For each file, the local path registered by
            // AddToUploadedItemList leads to the source item, and that item's relative reference
            // list is attached to the uploaded file. No reference is added when either lookup
            // returns null.
            foreach (ILibraryItem item in _uploadedItemList)
            {
                var file = item as ILibraryFile;

                if (file == null)
                {
                    continue;
                }

                string itemLocalPath = _itemLocalPathService.Get(file);

                ILibraryItem sourceItem = _itemLocalPathService.Find(itemLocalPath);

                List<string> mapList = sourceItem != null ? _itemLocalPathService.GetReferenceRelativeList(sourceItem) : null;

                if (mapList != null)
                {
                    LibraryItemReferenceService.Add(file, mapList.ToArray(), null);
                }
            }
        }

        /// <summary>
        /// Загрузка списка папок в родительскую папку.
        /// </summary>
        /// <param name="dirInfoList">Список папок для загрузки.</param>
        /// <param name="parentFolder">Родительская папка.</param>
        /// <param name="itemList">Коллекция источников для загрузки.</param>
        /// <param name="token">Токен загрузки.</param>
        private void UploadDirectoryList(IReadOnlyList<DirectoryInfo> dirInfoList, ILibraryFolder parentFolder, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            // Cancellation is checked before each directory; the nested loops check the same
            // token, so a cancel also cuts short the subtree in progress.
            foreach (DirectoryInfo dirInfo in dirInfoList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                UploadDirectory(parentFolder, dirInfo.FullName, itemList, token);
            }
        }

        /// <summary>
        /// Загрузка папки в родительскую папку.
        /// </summary>
        /// <param name="parentFolder">Родительская папка.</param>
        /// <param name="localPath">Локальный путь в папке.</param>
        /// <param name="itemList">Коллекция источников для загрузки.</param>
        /// <param name="token">Токен загрузки.</param>
        private void UploadDirectory(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            // CHK Проверка родительской папки.
            CheckHelper.CheckNull(parentFolder, "parentFolder");
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            // A missing or hidden directory is skipped without creating anything, together with
            // its whole subtree.
            if (!IOHelper.IsExistNotHiddenDirectory(localPath))
            {
                return;
            }

            bool existFolder;

            // existFolder reports whether the folder was already in the library; a null result
            // skips the directory and all its children.
            ILibraryFolder folder = _addItemService.AddFolder(parentFolder, localPath, out existFolder);

            // Добавление папки.
            if (folder == null)
            {
                return;
            }

            // Field copying runs only for a newly created folder; an existing one keeps its fields
            // but is still recorded and recursed into.
            if (!existFolder)
            {
                folder = ProcessFieldAfterAddFolder(localPath, folder, itemList);
            }

            // Runs for both new and existing folders, so children are uploaded into an existing
            // folder too.
            AfterAddFolder(localPath, folder, itemList, token);
        }

        /// <summary>
        /// Копирует полей и производит вычисления.
        /// </summary>
        /// <param name="localPath">Локальный путь к новой папке.</param>
        /// <param name="folder">Загруженная папка.</param>
        /// <param name="itemList">Коллекция источников для загрузки.</param>
        private ILibraryFolder ProcessFieldAfterAddFolder(string localPath, ILibraryFolder folder, IReadOnlyList<ILibraryItem> itemList)
        {
            bool existVal;

            // existVal tells whether any field value was copied; when none was, the folder passed
            // in is returned as is.
            _copyFieldListService.CopyFolderFieldList(localPath, folder, itemList, out existVal);

            if (existVal)
            {
                // After copying, calculated values of child items are recomputed on the server,
                // and the folder is re-read by site path and unique id so the caller holds an
                // instance that reflects them.
                ItemCalcFieldService.CalculateChildItemList(folder.SitePath, folder.UniqueId);

                ILibraryItemId itemId = ItemIdService.CreateItemIdByGuid(folder.SitePath, folder.UniqueId);

                return LibraryService.GetFolder(itemId);
            }

            return folder;

        }

        /// <summary>
        /// Records the folder with its local path before descending, so its local-path mapping is
        /// set before any child is uploaded.
        /// </summary>
        private void AfterAddFolder(string localPath, ILibraryFolder folder, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            // Обновляем список загруженных файлов.
            AddToUploadedItemList(new LocalFileItem { LibraryItem = folder, LocalPath = localPath });

            // Обновляем список загруженных папок.
            AddToUploadFolderList(folder);

            // Загружаем детей.
            UploadChildEntryList(localPath, itemList, token, folder);
        }

        /// <summary>
        /// Рекурсивно загружает все папки и файлы, из директории.
        /// </summary>
        /// <param name="localPath">Локальный путь к папке.</param>
        /// <param name="itemList">Коллекция источников для загрузки.</param>
        /// <param name="token">Токен загрузки.</param>
        /// <param name="folder">Загруженная папка.</param>
        private void UploadChildEntryList(string localPath, IReadOnlyList<ILibraryItem> itemList, CancellationToken token, ILibraryFolder folder)
        {
            // Recursion point: UploadDirectoryList calls UploadDirectory, which comes back here
            // through AfterAddFolder, so the tree is walked depth-first with each level's
            // subdirectories handled before its files.
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(folder, "folder");

            var dirInfo = new DirectoryInfo(localPath);

            // Загрузка подпапок.
            UploadDirectoryList(dirInfo.GetDirectories(), folder, itemList, token);

            // Загрузка файлов корневой папки.
            UploadFileList(dirInfo.GetFiles(), folder, itemList, token);
        }

        private void UploadFileList(IReadOnlyList<FileInfo> fileInfoList, ILibraryFolder parentFolder, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            // CHK Проверка входных параметров.
            CheckHelper.CheckNull(fileInfoList, "fileInfoList");
            CheckHelper.CheckNull(parentFolder, "parentFolder");
            CheckHelper.CheckNull(itemList, "itemList");

            foreach (FileInfo fileInfo in fileInfoList)
            {
                // Checked before every file, so a cancel leaves the remaining files of this
                // directory unuploaded.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                UploadFile(parentFolder, fileInfo.FullName, itemList);
            }
        }

        /// <summary>
        /// Загружает файл в папку
        /// </summary>
        /// <param name="parentFolder">Родительская папка.</param>
        /// <param name="localPath">Полный путь к локальному файлу</param>
        /// <param name="itemList">Коллекция источников для загрузки.</param>
        private void UploadFile(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            // CHK Проверка родительской папки.
            CheckHelper.CheckNull(parentFolder, "parentFolder");
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            // Missing or hidden files are skipped.
            if (!IOHelper.IsExistNotHiddenFile(localPath))
            {
                return;
            }

            // AddFile returns null both when the service adds nothing and when access to the
            // destination was denied; either way no fields are copied and the parent is not
            // recorded.
            LocalFileItem localFileInfo = AddFile(parentFolder, localPath, itemList);

            if (localFileInfo == null)
            {
                return;
            }

            _copyFieldListService.CopyFileFieldList(localFileInfo, itemList);

            // The cast holds because AddFile stores the ILibraryFile it created in LibraryItem. A
            // file still checked out after field copying is checked in with empty comment strings.
            if (((ILibraryFile)localFileInfo.LibraryItem).IsCheckedOut)
            {
                FileLibraryService.CheckIn((ILibraryFile)localFileInfo.LibraryItem, string.Empty, string.Empty);
            }

            // The parent folder is recorded once per uploaded file; AddToUploadFolderList drops
            // the repeats.
            AddToUploadFolderList(parentFolder);
        }

        private static IFileLibraryService FileLibraryService
        {
            get { return SpringFactoryHelper.GetObject<IFileLibraryService>("FileLibraryService"); }
        }

        /// <summary>
        /// Добавляет файл в родительскую папку.
        /// </summary>
        /// <param name="parentFolder">Родительская папка.</param>
        /// <param name="localPath">Локальный путь к файлы.</param>
        /// <param name="itemList">Коллекция источников для загрузки.</param>
        private LocalFileItem AddFile(ILibraryFolder parentFolder, string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            // CHK Проверка входных параметров.
            CheckHelper.CheckNull(parentFolder, "parentFolder");
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            ILibraryFile file = null;

            LocalFileItem localFileInfo = null;

            try
            {
                // A LocalFileItem from the name service can supply a different destination name;
                // with no item or an empty name the file is added through the overload that takes
                // only the path.
                localFileInfo = _localFileNameService.Get(localPath);

                if (localFileInfo == null || string.IsNullOrEmpty(localFileInfo.Name))
                {
                    file = _addItemService.AddFile(parentFolder, localPath);
                }
                else
                {
                    file = _addItemService.AddFile(parentFolder, localPath, localFileInfo.Name);
                }

            }
            catch (BatchProcessManagerDestFileAccessDeniedException ex)
            {
                // Only this exception is caught: file stays null, so the method returns null and
                // the walk moves on to the next entry. Any other exception propagates out of the
                // run.
                ProcessDestFileAccessDeniedException(ex, localPath, itemList);
            }

            if (file != null)
            {
                // The item from the name service is reused when present, with LocalPath
                // overwritten by the actual local path.
                if (localFileInfo == null)
                {
                    localFileInfo = new LocalFileItem();
                }

                // Подготавливаем мап для запоминания итемов.
                localFileInfo.LocalPath = localPath;

                localFileInfo.LibraryItem = file;

                // Обновляем список всех загруженных файлов.
                AddToUploadedItemList(localFileInfo);
            }

            // Returns null exactly when no file was added.
            return file == null ? null : localFileInfo;
        }

        /// <summary>
        /// Действия при ошибке BatchProcessManagerDestFileAccessDeniedException.
        /// </summary>
        /// <param name="ex">Исключение вида BatchProcessManagerDestFileAccessDeniedException.</param>
        /// <param name="localPath">Локальный путь.</param>
        /// <param name="itemList">Коллекция итемов запроса.</param>
        private void ProcessDestFileAccessDeniedException(BatchProcessManagerDestFileAccessDeniedException ex, string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            // The denied destination file name is recorded against the source file matched to this
            // local path; nothing is recorded when no source matches.
            ILibraryFile sourceFile = _sourceLibraryItemFinderService.GetSourceFile(localPath, itemList);

            if (sourceFile != null)
            {
                DestFileAccessDeniedHelper.AddDestFileAccessDeniedFileName(sourceFile, ex.FileName);
            }
        }

        /// <summary>
        /// Добавляет файл в список загрузки.
        /// </summary>
        /// <param name="localFileInfo">Загруженный файл.</param>
        private void AddToUploadedItemList(LocalFileItem localFileInfo)
        {
            // CHK Проверка входных параметров.
            CheckHelper.CheckNull(localFileInfo, "localFileInfo");

            // Добавление в список загрузки.
            _uploadedItemList.Add(localFileInfo.LibraryItem);

            // Устанавливаем путь.
            _itemLocalPathService.Set(localFileInfo.LibraryItem, localFileInfo);
        }

        /// <summary>
        /// Добавляет папку в список загрузки.
        /// </summary>
        /// <param name="folder">Папка.</param>
        private void AddToUploadFolderList(ILibraryFolder folder)
        {
            // CHK Проверка входных параметров.
            CheckHelper.CheckNull(folder, "folder");

            // Добавление в список загрузки.
            if (!_uploadedFolderList.Contains(folder))
            {
                // Contains relies on the folder's equality, so a folder reported for many files is
                // stored once; AddToUploadedItemList has no such check.
                _uploadedFolderList.Add(folder);
            }
        }
    }
}
