/*
 * Merges the local files of library items into PDFs, one PDF per run of consecutive items whose
 * files share a parent directory. Each item's local path comes from the item-local-path service,
 * which AddItemListService fills as it uploads. For each run, the output name is built by the name
 * service from the item's parent names, and the file is placed in the source folder or one level
 * above it, depending on configuration. Runs are found only between neighbours, so two
 * non-adjacent items in the same directory produce two separate merges.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.PdfMerge.Services.Impl
{
    internal class ItemListService : IItemListService
    {
        private readonly IPdfDocumentMergeService _pdfDocumentMergeService;
        private readonly ILocalStorageRootPathService _localStoragePathService;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;
        private readonly IItemParentService _itemParentService;
        private readonly INameService _nameService;
        private readonly ICfgService _cfgService;

        public ItemListService(ILocalStorageRootPathService localStoragePathService, IPdfDocumentMergeService pdfDocumentMergeService, IBatchProcessItemLocalPathService itemLocalPathService, IItemParentService itemParentService, INameService nameService, ICfgService cfgService)
        {
            _pdfDocumentMergeService = pdfDocumentMergeService;
            _itemLocalPathService = itemLocalPathService;
            _itemParentService = itemParentService;
            _nameService = nameService;
            _cfgService = cfgService;
            _localStoragePathService = localStoragePathService;
        }

        public void Process(IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            if (token.IsCancellationRequested)
            {
                return;
            }

            ProcessItemList(itemList, token);
        }

        private void ProcessItemList(IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Select keeps list order, so index i in the path list matches index i in itemList
            // throughout the loop below.
            var itemLocalPathList = itemList.Select(item => _itemLocalPathService.Get(item)).ToList();

            ProcessItemList(itemLocalPathList, itemList, token);
        }

        private void ProcessItemList(IReadOnlyList<string> itemLocalPathList, IReadOnlyList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemLocalPathList, nameof(itemLocalPathList));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // Collects the current run of paths. It is shared across ProcessItem calls and cleared
            // after each merge.
            var fileList = new List<string>();

            for (var i = 0; i < itemLocalPathList.Count; i++)
            {
                if (token.IsCancellationRequested)
                {
                    // Stopping here drops the run being collected without merging it.
                    return;
                }

                ProcessItem(itemLocalPathList, itemList, fileList, i);
            }
        }

        private void ProcessItem(IReadOnlyList<string> itemLocalPathList, IReadOnlyList<ILibraryItem> itemList, IList<string> fileList, int i)
        {
            CheckHelper.CheckNull(itemLocalPathList, nameof(itemLocalPathList));
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(fileList, nameof(fileList));

            fileList.Add(itemLocalPathList[i]);

            // Checking i against the last index first keeps i + 1 in range. For example, with
            // A/1.pdf, A/2.pdf, B/3.pdf: at i=0 the next parent is also A, so 1.pdf is only
            // collected; at i=1 the next parent is B, so [A/1, A/2] is merged; at i=2 the last
            // item, [B/3] is merged.
            if (i == itemLocalPathList.Count - 1 || !CompareHelper.Equals(GetParentPath(itemLocalPathList[i]), GetParentPath(itemLocalPathList[i + 1])))
            {
                MergeFileList(itemLocalPathList, itemList, fileList, i);

                fileList.Clear();
            }
        }

        private void MergeFileList(IReadOnlyList<string> itemLocalPathList, IReadOnlyList<ILibraryItem> itemList, IList<string> fileList, int i)
        {
            CheckHelper.CheckNull(itemLocalPathList, nameof(itemLocalPathList));
            CheckHelper.CheckNull(itemList, nameof(itemList));
            CheckHelper.CheckNull(fileList, nameof(fileList));

            // The output path is derived from the last entry of the run, at index i, and its item.
            var pdfPath = IsSourceFilesFromSystem(itemList)
                ? CreatePdfFilePathFromSystemFolderList(itemLocalPathList[i], itemList[i])
                : CreatePdfFilePathFromLocalFolderList(itemLocalPathList[i]);

            _pdfDocumentMergeService.MergeFileList(pdfPath, fileList);
        }


        private string CreatePdfFilePathFromSystemFolderList(string srcPdfPath, ILibraryItem item)
        {
            var parentNameList = new List<string>();

            // Each parent contributes only the last segment of its server-relative path.
            foreach (var parentItem in _itemParentService.GetParentList(item))
            {
                parentNameList.Add(Path.GetFileName(parentItem.ServerRelativePath));
            }

            return CreatePdfFilePathFromLocalFolderList(srcPdfPath, parentNameList);
        }

        private static bool IsSourceFilesFromSystem(IReadOnlyList<ILibraryItem> itemList)
        {
            return true;

        }

        private string CreatePdfFilePathFromLocalFolderList(string srcPdfPath)
        {
            CheckHelper.CheckNull(srcPdfPath, nameof(srcPdfPath));

            var parentPathList = IOHelper.CreateParentList(srcPdfPath, string.Empty);

            var parentNameList = new List<string>();

            foreach (var parentPath in parentPathList)
            {
                if (parentPath.StartsWith(_localStoragePathService.Get(), System.StringComparison.OrdinalIgnoreCase))
                {
                    parentNameList.Add(Path.GetFileName(parentPath));
                }
            }

            return CreatePdfFilePathFromLocalFolderList(srcPdfPath, parentNameList);
        }

        private static string GetParentPath(string path)
        {
            return new FileInfo(path).Directory.FullName;
        }

        private string CreatePdfFilePathFromLocalFolderList(string srcPdfPath, IReadOnlyList<string> parentNameList)
        {
            CheckHelper.CheckNull(srcPdfPath, nameof(srcPdfPath));
            CheckHelper.CheckNull(parentNameList, nameof(parentNameList));

            // The name service builds the merged file name from the ordered list of parent names.
            var pdfFileName = _nameService.GetPdfFileName(parentNameList);

            var pdfPath = Path.Combine(GetParentFolderPath(srcPdfPath, parentNameList), pdfFileName);

            // Creates any missing directories along the output path, so the merge can open the
            // file for writing.
            IOHelper.CreateDirectoryListInPath(pdfPath);

            return pdfPath;
        }

        private string GetParentFolderPath(string srcPdfPath, IReadOnlyList<string> parentNameList)
        {
            CheckHelper.CheckNull(srcPdfPath, nameof(srcPdfPath));
            CheckHelper.CheckNull(parentNameList, nameof(parentNameList));

            var parentFolderPath = GetParentPath(srcPdfPath);

            // With more than two parent names and the same-level setting off, the PDF goes one
            // folder higher. For example, with 3 names and a source of root/x/y/a.pdf, the output
            // goes in root/x; with 2 names, or with the setting on, it stays in root/x/y.
            if (parentNameList.Count > 2 && !_cfgService.IsMergedFileOnSameLevel())
            {
                parentFolderPath = GetParentPath(parentFolderPath);
            }

            return parentFolderPath;
        }
    }
}
