using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// Service to check validate of library item.
    /// </summary>
    class PluginValidationService : IPluginValidationService
    {
        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        readonly IItemValidationService _validationService;

        /// <summary>
        /// Default constructor for PluginValidationService
        /// </summary>
        /// <param name="validationService">Service to validate library item</param>
        public PluginValidationService(IItemValidationService validationService)
        {
            _validationService = validationService;
        }

        /// <summary>
        /// Check valid of library item.
        /// </summary>
        /// <param name="libraryItem">Library item</param>
        /// <returns>true, if valid</returns>
        public bool IsValidItem(ILibraryItem libraryItem)
        {
            // Runs before the return so libraryItem is checked ahead of reading its
            // ServerRelativePath.
            CheckHelper.CheckNull(libraryItem, "libraryItem");

            // The non-short-circuit | always calls IsValidExtension, even for folders; a folder
            // passes whatever its path's extension.
            return LibraryItemHelper.IsLibraryFolder(libraryItem) | _validationService.IsValidExtension(libraryItem.ServerRelativePath);
        }
    }
}
