/*
 * Adds items to a view-model list, either fetched from the server or taken from given library
 * items; AddCommand and InitDataCommand use it.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services
{
    public interface ILibraryItemListAddService
    {
        void AddListFromServer(IList<LibraryItemViewModel> targetList);

        void AddList(IList<LibraryItemViewModel> targetList,
            IList<ILibraryItem> itemList);
    }
}
