/*
 * Runs the whole QR code batch for a set of library items as one sequence of steps shown in a
 * progress window. It first prepares the local storage subfolder. It then builds the steps in
 * order: clear temporary files, download the items, apply the QR codes, add the items back, and
 * clear temporary files again. It passes them with a single cancellation source to the progress
 * service. The item steps share one token, so cancelling stops later item work. Both cleanup steps
 * ignore the token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class ProcessService : IProcessService
    {
        private readonly ILocalStorageRootPathService _localStorageRootPathService;
        private readonly IProgressActionService _progressActionService;
        private readonly IRemoveTempFileListService _removeTempFileListService;
        private readonly IGetItemListService _getItemListService;
        private readonly ISetQrCodeService _setQrCodeService;
        private readonly IAddListItemService _addListItemService;

        public ProcessService(
                                        IRemoveTempFileListService removeTempFileListService,
                                        IGetItemListService getItemListService,
                                        ISetQrCodeService setQrCodeService,
                                        IAddListItemService addListItemService,
                                        ILocalStorageRootPathService localStorageRootPathService,
                                        IProgressActionService progressActionService)
        {
            _removeTempFileListService = removeTempFileListService;
            _getItemListService = getItemListService;
            _setQrCodeService = setQrCodeService;
            _addListItemService = addListItemService;
            _localStorageRootPathService = localStorageRootPathService;
            _progressActionService = progressActionService;
        }

        public async Task Process(Window parentWindow, IList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(parentWindow, nameof(parentWindow));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // The subfolder is prepared before any step runs, since the download step reads the
            // local storage root path.
            InitLocalFolderRootSubFolder();

            // The source itself goes to the progress service, which is then able to cancel. The
            // actions capture only its token.
            var cts = new CancellationTokenSource();
            CancellationToken token = cts.Token;
            List<KeyValuePair<Action, String>> actionList = CreateActionList(itemList, token);

            await _progressActionService.Process(parentWindow, actionList, cts);
        }

        private List<KeyValuePair<Action, String>> CreateActionList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Each action is paired with a key string. The list order is the order of execution,
            // and the key "publish.delete.temp" appears twice for the two cleanup passes.
            return new List<KeyValuePair<Action, String>>()
            {
                new KeyValuePair<Action, String>(() => _removeTempFileListService.Process(), "publish.delete.temp"),
                new KeyValuePair<Action, String>(() => _getItemListService.Process(itemList, token), "publish.itemList.get"),
                new KeyValuePair<Action, String>(() => _setQrCodeService.Process(itemList, token), "publish.itemList.process"),
                new KeyValuePair<Action, String>(() => _addListItemService.Process(itemList, token), "publish.itemList.publish"),
                new KeyValuePair<Action, String>(() => _removeTempFileListService.Process(), "publish.delete.temp"),
            };
        }

        private void InitLocalFolderRootSubFolder()
        {
            _localStorageRootPathService.InitLocalStorageRootSubFolderPath();
        }
    }
}
