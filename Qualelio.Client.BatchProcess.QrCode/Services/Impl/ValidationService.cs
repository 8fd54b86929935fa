/*
 * Groups the checks used around the QR batch. They cover whether a path has a .pdf extension,
 * whether the plugin's item list is non-empty and entirely Ready, and whether an item's status
 * field holds a configured allowed value. Boolean checks return false on failure, while Check
 * methods throw an exception carrying a reason code. The library item id and item extension
 * services are resolved from the Spring container on each access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.QrCode.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class ValidationService : IValidationService
    {
        private readonly ICfgService _cfgService;
        private readonly IItemExtService _itemExtService;
        private ILibraryItemIdService LibraryItemIdService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryItemIdService>("LibraryItemIdService"); }
        }

        private IItemExtService ItemExtService
        {
            get { return SpringFactoryHelper.GetObject<IItemExtService>("ItemExtService"); }
        }

        public ValidationService(ICfgService cfgService)
        {
            _cfgService = cfgService;
        }

        /// <summary>
        /// The comparison ignores case. "a.PDF" is valid, while "a.pdf.bak" and a path with no
        /// extension are not.
        /// </summary>
        public bool IsValidExtension(string path)
        {
            var extension = Path.GetExtension(path);
            if (!string.IsNullOrEmpty(extension) && string.Equals(extension, ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the throwing form of IsValidExtension, failing under the same conditions.
        /// </summary>
        public void CheckExtensionValid(string path)
        {
            var extension = Path.GetExtension(path);

            if (string.IsNullOrEmpty(extension) || !string.Equals(extension, ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.UnsupportedExtension);
            }
        }

        public void CheckReadyToPublish(PluginViewModel viewModel)
        {
            CheckPublishItemList(viewModel);
        }

        /// <summary>
        /// The empty check must come first, because All returns true on an empty list. In that
        /// order, an empty list reports NoLibraryItemInList rather than passing.
        /// </summary>
        private static void CheckPublishItemList(PluginViewModel viewModel)
        {
            var itemList = viewModel.ItemList;
            if (itemList.Count == 0)
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.NoLibraryItemInList);
            }

            if (!IsItemListStatusValid(itemList))
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.WrongStatus);
            }
        }

        private static bool IsItemListStatusValid(IReadOnlyList<LibraryItemViewModel> itemList)
        {
            return itemList.All(item => item.Status == LibraryItemStatus.Ready);
        }

        /// <summary>
        /// When status checking is disabled in configuration, every item passes. Otherwise, an item
        /// lacking the status field fails, and the item must implement ILibraryFile or the cast
        /// throws.
        /// </summary>
        public bool IsValidStatus(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            if (IsStatusCheckDisabled())
            {
                return true;
            }

            if (!IsLibraryItemContainsStatusField(item))
            {
                return false;
            }

            return IsItemStatusValid((ILibraryFile)item);
        }

        private bool IsStatusCheckDisabled()
        {
            return !_cfgService.IsQrCodeStatusEnabled();
        }

        private bool IsLibraryItemContainsStatusField(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");
            var fieldName = GetStatusFieldName();

            return item.FieldValueList.ContainsKey(fieldName);
        }

        /// <summary>
        /// The field is fetched fresh through ItemExtService by item id and matched by exact name,
        /// instead of being read from the item's local FieldValueList. Only an ITargetAttr value
        /// counts. Its target's Value, converted to a string, is compared case-insensitively with
        /// each configured allowed value. A null Value, a missing field or any other value type
        /// returns false.
        /// </summary>
        private bool IsItemStatusValid(ILibraryFile libraryFile)
        {
            CheckHelper.CheckNull(libraryFile, "libraryFile");

            var statusFieldName = GetStatusFieldName();
            var itemId = LibraryItemIdService.CreateByLibraryItem(libraryFile);
            var field = ItemExtService.GetFieldList(itemId).FirstOrDefault(f => string.Equals(f.Name, statusFieldName));

            if (field != null)
            {
                var fieldValue = field.Value as ITargetAttr;
                if (fieldValue != null)
                {
                    var target = NamedObject.Create(fieldValue);
                    var targetValue = target.Value;
                    var lookupId = targetValue != null ? targetValue.ToString() : null;
                    return _cfgService.GetQrCodeStatusValidList().Any(s => s.Equals(lookupId, StringComparison.OrdinalIgnoreCase));
                }
            }

            return false;
        }

        private string GetStatusFieldName()
        {
            return _cfgService.GetStatusFieldName();
        }
    }
}
