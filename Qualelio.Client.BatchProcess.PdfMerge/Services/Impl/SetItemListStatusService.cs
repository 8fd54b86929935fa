/*
 * Writes a configured status to uploaded library files after a merge. The status value and the
 * field name come from ICfgService; when no status is configured, nothing is written. The value
 * becomes a single target attribute, applied to each file item in turn until cancellation is
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class SetItemListStatusService : ISetItemListStatusService
    {
        private readonly ICfgService _cfgService;
        private readonly ISetLibraryItemFieldService _setLibraryItemFieldService;

        public SetItemListStatusService(ICfgService cfgService, ISetLibraryItemFieldService setLibraryItemFieldService)
        {
            _cfgService = cfgService;
            _setLibraryItemFieldService = setLibraryItemFieldService;
        }

        private static ITargetAttrService TargetAttrService
        {
            get { return SpringFactoryHelper.GetObject<ITargetAttrService>(@"TargetAttrService"); }
        }

        public void Process(IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            CheckHelper.CheckNull(uploadedItemList, "uploadedItemList");

            ProcessItemList(uploadedItemList, token);
        }

        private void ProcessItemList(IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            CheckHelper.CheckNull(uploadedItemList, "uploadedItemList");

            // A null or empty status id means the feature is off, so the method returns before
            // building any attribute.
            string statusId = _cfgService.GetMergedFileStatus();

            if (String.IsNullOrEmpty(statusId))
            {
                return;
            }

            IList<ITargetAttr> statusFieldList = CreateStatusFieldList(_cfgService.GetStatusFieldName(), statusId);

            ProcessItemList(uploadedItemList, token, statusFieldList);
        }

        private static IList<ITargetAttr> CreateStatusFieldList(string statusFieldName, string statusId)
        {
            CheckHelper.CheckNull(statusFieldName, "statusFieldName");
            Guid id;
            // A status id that parses as a GUID is kept as a Guid. Otherwise it must be an
            // integer: "3" becomes 3, and anything else makes int.Parse throw FormatException.
            object statusValue = Guid.TryParse(statusId, out id) ? (object) id : int.Parse(statusId);

            return new List<ITargetAttr>
            {
                TargetAttrService.Create(statusFieldName, statusValue)
            };
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token, IList<ITargetAttr> fieldList)
        {
            foreach (ILibraryItem item in itemList)
            {
                // Checked before each item, so cancelling leaves the remaining items unchanged
                // while those already processed keep the new status.
                if (token.IsCancellationRequested)
                {
                    return; 
                }

                // Folders and other non-file items are skipped.
                if (item is ILibraryFile)
                {
                    _setLibraryItemFieldService.SetFieldList(item, fieldList, true, true);
                }
            }
        }
    }
}
