/*
 * Assigns publish names to the output files in the given folders, using the configured name sheet
 * and, when a copy name sheet is also configured, to the matching files under the copy root. Each
 * file is matched to its source item, and its new name is built by INameService from that item,
 * the sheet, the file extension and a sheet index. The sheet index is read from a trailing "-N" in
 * the file name and recorded as a SheetItem alongside the name. Without a publish name sheet
 * nothing is done.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class RenameFileSheetService : IRenameFileSheetService
    {
        private readonly ISourceLibraryItemFinderService _sourceLibraryItemFinderService;
        private readonly INameService _nameService;
        private readonly ICfgService _cfgService;
        private readonly ILocalFileNameService _localFileNameService;
        private readonly ILocalStorageRootPathService _localStorageRootPathService;

        public RenameFileSheetService(
            ISourceLibraryItemFinderService sourceLibraryItemFinderService,
            INameService nameService,
            ICfgService cfgService,
            ILocalFileNameService localFileNameService,
            ILocalStorageRootPathService localStorageRootPathService)
        {
            _sourceLibraryItemFinderService = sourceLibraryItemFinderService;
            _nameService = nameService;
            _cfgService = cfgService;
            _localFileNameService = localFileNameService;
            _localStorageRootPathService = localStorageRootPathService;
        }

        public void Process(IReadOnlyList<string> folderPathList, IList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(folderPathList, nameof(folderPathList));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            // The copy sheet is only considered after this check, so configuring a copy sheet
            // without a main sheet has no effect.
            var publishNameSheet = _cfgService.GetPublishNameSheet();
            if (string.IsNullOrEmpty(publishNameSheet))
            {
                return;
            }

            var publishNameSheetCopy = _cfgService.GetPublishNameSheetCopy();
            foreach (var folderPath in folderPathList)
            {
                // Directory.GetFiles is called again for the copy pass because
                // RenameOutputFileListCopy rewrites its array in place, and reusing one array
                // would hand it already converted paths.
                RenameOutputFileList(Directory.GetFiles(folderPath), publishNameSheet, itemList);
                if (!string.IsNullOrEmpty(publishNameSheetCopy))
                {
                    RenameOutputFileListCopy(Directory.GetFiles(folderPath), publishNameSheetCopy, itemList);
                }
            }
        }

        private void RenameOutputFileListCopy(string[] files, string publishNameSheetCopy, IList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(files, nameof(files));
            CheckHelper.CheckNull(publishNameSheetCopy, nameof(publishNameSheetCopy));
            CheckHelper.CheckNull(itemList, nameof(itemList));

            var srcFolder = _localStorageRootPathService.Get();
            var destFolder = _localStorageRootPathService.GetForCopy();

            for (var index = 0; index < files.Length; index++)
            {
                // Swaps the root prefix, assuming each file path starts with the source root; for
                // example, root C:\L, copy root C:\C and file C:\L\a\plan-2.pdf give
                // C:\C\a\plan-2.pdf.
                files[index] = destFolder + files[index].Substring(srcFolder.Length);
            }

            RenameOutputFileList(files, publishNameSheetCopy, itemList);
        }

        /// <summary>
        /// Mirrors the early exit in Process, so callers can skip the pass when no publish name
        /// sheet is configured.
        /// </summary>
        public bool IsRenameRequired()
        {
            return !string.IsNullOrEmpty(_cfgService.GetPublishNameSheet());
        }

        private void RenameOutputFileList(string[] filePathList, string publishNameSheet, IList<ILibraryItem> itemList)
        {
            foreach (var filePath in filePathList)
            {
                RenameOutputFile(filePath, publishNameSheet, itemList);
            }
        }

        private void RenameOutputFile(string filePath, string publishNameSheet, IList<ILibraryItem> itemList)
        {
            // GetSourceFile receives a fresh list copy for each file; a null result means no
            // source item matches, and the file keeps its current name.
            var item = _sourceLibraryItemFinderService.GetSourceFile(filePath, itemList.ToList());
            if (item != null)
            {
                var index = GetSheetIndex(filePath);
                var itemName = _nameService.GetItemName(item, publishNameSheet, Path.GetExtension(filePath), index);
                // An index of -1 passes null for the sheet list; otherwise a single SheetItem
                // carries only the OrderIndex.
                _localFileNameService.Set(filePath, itemName, index != -1
                    ? new List<SheetItem>
                    {
                        new SheetItem
                        {
                            OrderIndex = index
                        }
                    }
                    : null);
            }
        }

        /// <summary>
        /// Parses the number after the last dash of the file name: "plan-3.pdf" gives "plan-3",
        /// dash at 4, "3", so 3; "plan.pdf" has no dash and "a-b.pdf" has a non-numeric tail, so
        /// both give -1. dashIndex is reused as the TryParse output.
        /// </summary>
        public int GetSheetIndex(string localPath)
        {
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(localPath);
            var dashIndex = fileNameWithoutExtension.LastIndexOf("-");
            if (dashIndex != -1 && int.TryParse(fileNameWithoutExtension.Substring(dashIndex + 1), out dashIndex))
            {
                return dashIndex;
            }

            return -1;
        }
    }
}
