/*
 * Adds rows either fetched from the server or built from given library items, as AddCommand and
 * InitDataCommand use it.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface ILibraryItemListAddService {
        void AddListFromServer(IList<LibraryItemViewModel> targetList);

        void AddItemList(IList<LibraryItemViewModel> targetList, IList<ILibraryItem> libraryItemList);
    }
}
