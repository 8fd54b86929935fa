/*
 * Renames uploaded PDF and DWF/DWFX items on the server, building each new name from a field
 * configured per format. IsProcessRequired loads both configured field names on first use and
 * caches them, and GetFieldName reads those cached values, so the check must run before any item
 * is processed. Items of any other extension, or of a format whose field is blank, are left
 * unchanged. Unlike the field-stamping service, an error here is logged and rethrown to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class RenameItemListService : IRenameItemListService
    {
        /// <summary>
        /// Null means the configuration has not been read yet; an empty string means renaming is
        /// off for that format.
        /// </summary>
        private string _pdfFieldName;
        private string _dwfFieldName;
        private INameService _nameService;

        private static Qualelio.Client.Common.Service.ICfgService CfgService =>
            SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>(nameof(CfgService));

        private static IItemExtService ItemExtService =>
            SpringFactoryHelper.GetObject<IItemExtService>(nameof(ItemExtService));

        private static ILibraryItemIdService LibraryItemIdService =>
            SpringFactoryHelper.GetObject<ILibraryItemIdService>(nameof(LibraryItemIdService));

        public bool IsProcessRequired
        {
            get
            {
                // Both names are loaded together, keyed on the PDF name still being null, so later
                // configuration changes are not seen by the same instance.
                if (_pdfFieldName == null)
                {
                    _pdfFieldName = CfgService.GetAsString(
                        "App.BatchPublishManager.Item.Field.PublishName.Rename.Pdf", string.Empty);
                    _dwfFieldName = CfgService.GetAsString(
                        "App.BatchPublishManager.Item.Field.PublishName.Rename.Dwf", string.Empty);
                }

                return !string.IsNullOrEmpty(_pdfFieldName) || !string.IsNullOrEmpty(_dwfFieldName);
            }
        }

        public RenameItemListService(INameService nameService)
        {
            _nameService = nameService;
        }

        /// <summary>
        /// Only uploadedItemList is renamed; itemList is accepted but not read.
        /// </summary>
        public void Process(IList<ILibraryItem> itemList, IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            LogHelper.Info(ToString());
            ProcessAction(uploadedItemList, token);
        }

        private void ProcessAction(IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            CheckHelper.CheckNull(uploadedItemList, nameof(uploadedItemList));

            try
            {
                // Besides deciding whether to run, this call fills the cached field names that
                // GetFieldName returns.
                if (IsProcessRequired)
                {
                    ProcessItemList(uploadedItemList, token);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
                throw;
            }
        }

        private void ProcessItemList(IList<ILibraryItem> uploadedItemList, CancellationToken token)
        {
            CheckHelper.CheckNull(uploadedItemList, nameof(uploadedItemList));

            // Cancellation is checked between items, and items already renamed stay renamed.
            foreach (var uploadedItem in uploadedItemList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                ProcessItem(uploadedItem);
            }
        }

        private void ProcessItem(ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));

            // An empty result covers both an extension that is not handled and a handled format
            // whose configured field is blank.
            var fieldName = GetFieldName(libraryItem);
            if (string.IsNullOrEmpty(fieldName))
            {
                return;
            }

            var newName = _nameService.GetItemName(libraryItem, fieldName);
            var itemId = LibraryItemIdService.CreateByLibraryItem(libraryItem);
            ItemExtService.Rename(itemId, newName);
        }

        private string GetFieldName(ILibraryItem libraryItem)
        {
            // ".dwfx" and ".dwf" share one field name; whether case differences such as ".PDF"
            // match depends on CompareHelper.Equals.
            if (IsExtension(libraryItem, ".pdf"))
            {
                return _pdfFieldName;
            }

            if (IsExtension(libraryItem, ".dwfx") || IsExtension(libraryItem, ".dwf"))
            {
                return _dwfFieldName;
            }

            return string.Empty;
        }

        private static bool IsExtension(ILibraryItem libraryItem, string extension)
        {
            return CompareHelper.Equals(GetItemExtension(libraryItem), extension);
        }

        private static string GetItemExtension(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, nameof(item));

            // The extension is taken from the server-relative path, not from the item's display
            // name.
            return Path.GetExtension(item.ServerRelativePath);
        }
    }
}
