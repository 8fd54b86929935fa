/*
 * Checks file extensions and publishing preconditions for the PDF merge. Extension checks accept
 * only a case-insensitive ".pdf", either returning a boolean or throwing
 * InvalidAddFromQualelioException. CheckReadyToPublish validates the destination folder before the
 * item list. It throws BatchProcessManagerStartInvalidException carrying the reason of the first
 * failed check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.PdfMerge.ViewModels;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class ValidationService : IValidationService
    {
        private readonly IDestPathService _destPathService;

        public ValidationService(IDestPathService destPathService)
        {
            _destPathService = destPathService;
        }

        private IPermissionSecurityService PermissionSecurityService
        {
            get { return SpringFactoryHelper.GetObject<IPermissionSecurityService>(@"PermissionSecurityService"); }
        }

        public bool IsValidExtension(string path)
        {
            CheckHelper.CheckNull(path, nameof(path));

            // Path.GetExtension returns the extension with its dot, so "a.PDF" passes while "a"
            // and "a.pdf.bak" fail.
            string ext = Path.GetExtension(path);

            return !String.IsNullOrEmpty(ext) && String.Equals(ext, ".pdf", StringComparison.OrdinalIgnoreCase);
        }

        public void CheckExtensionValid(string path)
        {
            CheckHelper.CheckNull(path, "path");

            string ext = Path.GetExtension(path);

            // Same rule as IsValidExtension, but a failure throws instead of returning false.
            if (String.IsNullOrEmpty(ext) || !String.Equals(ext, ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidAddFromQualelioException(InvalidAddFromQualelioException.Reason.UnsupportedExtension);
            }
        }

        public void CheckReadyToPublish(PluginViewModel viewModel)
        {
            CheckHelper.CheckNull(viewModel, "viewModel");

            // The destination is checked first, so an unset destination with an empty list reports
            // TargetFolderNotSet.
            CheckDestFolder();
            CheckPublishItemList(viewModel.ItemList);
        }

        private void CheckDestFolder()
        {
            if (_destPathService.RootDestFolder == null)
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason
                    .TargetFolderNotSet);
            }

            if (!CheckFolderPermission(_destPathService.RootDestFolder))
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.NoPermissionInTargetFolder);
            }
        }

        private bool CheckFolderPermission(ILibraryFolder folder)
        {
            // The permission service is resolved from SpringFactoryHelper on each call and is
            // asked for the "library.add" right on the root destination folder.
            return PermissionSecurityService.IsAllow(folder, "library.add");
        }

        private static void CheckPublishItemList(IReadOnlyList<LibraryItemViewModel> itemList)
        {
            // Tested before the status check because All would return true for an empty list.
            if (itemList.Count == 0)
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason
                    .NoLibraryItemInList);
            }

            if (!IsItemListStatusValid(itemList))
            {
                throw new BatchProcessManagerStartInvalidException(BatchProcessManagerStartInvalidException.Reason.WrongStatus);
            }
        }

        private static bool IsItemListStatusValid(IReadOnlyList<LibraryItemViewModel> itemList)
        {
            // Every item must be Ready; one item with any other status fails the whole list.
            return itemList.All(item => item.Status == LibraryItemStatus.Ready);
        }
    }
}
