/*
 * Decides whether a local directory tree or file holds PDFs to upload. A file qualifies when it
 * exists, is not hidden, has a .pdf extension and its path matches no item's local path. A
 * directory qualifies when any non-hidden descendant file qualifies, found by recursing through
 * IsUploadDirectoryList and IsUploadDirectory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class UploadConditionService : IUploadConditionService
    {
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;

        public UploadConditionService(IBatchProcessItemLocalPathService itemLocalPathService)
        {
            _itemLocalPathService = itemLocalPathService;
        }

        public bool IsUploadDirectory(string directoryPath, IReadOnlyList<ILibraryItem> itemList)
        {
            var result = false;

            CheckHelper.CheckNull(directoryPath, "directoryPath");
            CheckHelper.CheckNull(itemList, "itemList");

            // A missing or hidden directory ends the recursion for that branch and counts as
            // nothing to upload.
            if (!IOHelper.IsExistNotHiddenDirectory(directoryPath))
            {
                return false;
            }

            var directoryInfo = new DirectoryInfo(directoryPath);

            // |= does not short-circuit, so every subdirectory and file is examined even after a
            // match.
            result |= IsUploadDirectoryList(itemList, directoryInfo);
            result |= IsUploadFileList(itemList, directoryInfo);

            return result;
        }

        public bool IsUploadFile(string localPath, IReadOnlyList<ILibraryItem> viewModel)
        {
            CheckHelper.CheckNull(viewModel, "viewModel");
            CheckHelper.CheckNull(localPath, "localPath");

            // The cheap file checks run first; the comparison against every item's local path runs
            // only for existing, visible PDF files.
            return IOHelper.IsExistNotHiddenFile(localPath) && IOHelper.IsExtEqual(localPath, @".pdf") && IsNewPdfFile(localPath, viewModel);
        }

        private bool IsNewPdfFile(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            // With an empty item list, All returns true, so every existing PDF counts as new.
            return itemList.All(item => !CompareHelper.Equals(localPath, _itemLocalPathService.Get(item)));
        }

        private bool IsUploadFileList(IReadOnlyList<ILibraryItem> itemList, DirectoryInfo dinfo)
        {
            CheckHelper.CheckNull(dinfo, "dinfo");
            CheckHelper.CheckNull(itemList, "itemList");

            var result = false;

            foreach (var finfo in dinfo.GetFiles())
            {
                result |= IsUploadFile(finfo.FullName, itemList);
            }

            return result;
        }

        private bool IsUploadDirectoryList(IReadOnlyList<ILibraryItem> itemList, DirectoryInfo dinfo)
        {
            CheckHelper.CheckNull(dinfo, "dinfo");
            CheckHelper.CheckNull(itemList, "itemList");

            var result = false;

            foreach (var childDinfo in dinfo.GetDirectories())
            {
                result |= IsUploadDirectory(childDinfo.FullName, itemList);
            }

            return result;
        }
    }
}
