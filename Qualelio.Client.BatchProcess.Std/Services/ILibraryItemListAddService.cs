/*
 * Adds view models into a list the caller passes in, either from the server or from a supplied
 * list of library items.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Std.Services {
    public interface ILibraryItemListAddService {
        void AddListFromServer(IList<LibraryItemViewModel> targetList);
        void AddItemList(IList<LibraryItemViewModel> viewModelItemList, IList<ILibraryItem> argsLibraryItemList);
    }
}
