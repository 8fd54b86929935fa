using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Autofac.Entities;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class ProcessService : IProcessService, ISingletonService
    {
        private readonly IProgressActionService _progressService;
        private readonly ILocalStorageRootPathService _localStorageRootPathService;
        private readonly IRemoveTempFileListService _removeTempFileListService;
        private readonly IGetItemListService _getItemListService;
        private readonly IItemListService _itemListService;
        private readonly IAddItemListService _addItemListService;
        private readonly ISetItemListStatusService _setItemListStatusService;

        public ProcessService(IProgressActionService progressService, IRemoveTempFileListService removeTempFileListService, IAddItemListService addItemListService,
            IGetItemListService getItemListService, IItemListService itemListService, ILocalStorageRootPathService localStorageRootPathService, ISetItemListStatusService setItemListStatusService)
        {
            _progressService = progressService;
            _removeTempFileListService = removeTempFileListService;
            _getItemListService = getItemListService;
            _itemListService = itemListService;
            _localStorageRootPathService = localStorageRootPathService;
            _setItemListStatusService = setItemListStatusService;
            _addItemListService = addItemListService;
        }

        public async Task Process(Window parentWindow, IReadOnlyList<ILibraryItem> itemList)
        {
            // Runs before any step is built or started.
            InitLocalFolderRootSubFolder();

            // The progress service gets the source, and every step except temp removal gets its
            // token.
            var source = new CancellationTokenSource();
            CancellationToken token = source.Token;

            List<KeyValuePair<Action, string>> actionList = CreateActionList(itemList, token);

            await _progressService.Process(parentWindow, actionList, source);
        }

        private List<KeyValuePair<Action, string>> CreateActionList(IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            // One list per run, shared by two steps: the publish step gets it alongside itemList,
            // and the status step gets only this list.
            var uploadedItemList = new List<ILibraryItem>();

            // Order matters: temp files are removed both before and after the run, and the status
            // step reads what the publish step put into uploadedItemList. Each label matches an
            // app.msg.header key in MessageList.
            return new List<KeyValuePair<Action, string>>
            {
                new KeyValuePair<Action, string>(() => _removeTempFileListService.Process(), @"publish.delete.temp"),
                new KeyValuePair<Action, string>(() => _getItemListService.Process(itemList, token), @"publish.itemList.get"),
                new KeyValuePair<Action, string>(() => _itemListService.Process(itemList, token), @"publish.itemList.merge"),
                new KeyValuePair<Action, string>(() => _addItemListService.Process(itemList, uploadedItemList, token), @"publish.itemList.publish"),
                new KeyValuePair<Action, string>(() => _setItemListStatusService.Process(uploadedItemList, token), @"publish.itemList.status.set"),
                new KeyValuePair<Action, string>(() => _removeTempFileListService.Process(), @"publish.delete.temp"),
            };
        }

        private void InitLocalFolderRootSubFolder()
        {
            _localStorageRootPathService.InitLocalStorageRootSubFolderPath();
        }
    }
}
