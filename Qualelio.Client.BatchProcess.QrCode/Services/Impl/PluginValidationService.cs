/*
 * Accepts a library item for the plugin when it is a library folder or when its path has a valid
 * extension.
 */
using System;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class PluginValidationService : Qualelio.Client.BatchProcess.Services.IPluginValidationService
    {
        private readonly IValidationService _validationService;

        public PluginValidationService(IValidationService validationService)
        {
            _validationService = validationService;
        }

        public Boolean IsValidItem(ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(libraryItem, nameof(libraryItem));

            // The non-short-circuit | means IsValidExtension runs even when the item is a folder.
            return LibraryItemHelper.IsLibraryFolder(libraryItem) | _validationService.IsValidExtension(libraryItem.ServerRelativePath);
        }
    }
}
