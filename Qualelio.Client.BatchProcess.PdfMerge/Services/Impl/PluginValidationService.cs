/*
 * Accepts a library item for the merge list when it is a folder or when the injected
 * IValidationService finds a PDF extension on its server-relative path.
 */
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    public class PluginValidationService : IPluginValidationService
    {
        private readonly IValidationService _validationService;

        public PluginValidationService(IValidationService validationService)
        {
            _validationService = validationService;
        }

        public bool IsValidItem(ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(libraryItem, "libraryItem");

            // The non-short-circuit | means the extension check also runs for folders.
            return LibraryItemHelper.IsLibraryFolder(libraryItem) | _validationService.IsValidExtension(libraryItem.ServerRelativePath);
        }
    }
}
