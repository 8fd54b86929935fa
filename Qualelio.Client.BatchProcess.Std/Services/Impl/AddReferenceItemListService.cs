/*
 * Links library items to related files by adding references. In a normal run each item in itemList
 * is first referenced into a destination folder supplied by the path service; copy runs skip that
 * step. Both kinds of run then go through the uploaded PDFs. For each one they look for a
 * same-named partner in two places: uploaded items whose local path matches an itemList entry, and
 * uploaded DWF/DWFX files. A relative-path reference is added from the PDF to each partner found.
 * Cancellation is polled per item, and any exception in either phase is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.BatchProcess.Wpf.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    /// アップロードされたアイテムリストを処理する
    /// </summary>
    internal class AddReferenceItemListService : IAddReferenceItemListService
    {
        private readonly IDestPathService _destinationPathService;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;
        private readonly ILibraryItemFinderService _libraryItemFinderService;

        /// <summary>
        /// Resolved from the Spring container on every access rather than injected, so each
        /// reference add looks up the object named ItemReferenceService again.
        /// </summary>
        private static ILibraryItemReferenceService LibraryItemReferenceService
        {
            get { return SpringFactoryHelper.GetObject<ILibraryItemReferenceService>("ItemReferenceService"); }
        }

        public AddReferenceItemListService(
            IDestPathService destinationPathService,
            IBatchProcessItemLocalPathService itemLocalPathService,
            ILibraryItemFinderService libraryItemFinderService)
        {
            _destinationPathService = destinationPathService;
            _itemLocalPathService = itemLocalPathService;
            _libraryItemFinderService = libraryItemFinderService;
        }

        public void Process(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList,
            CancellationToken token)
        {
            Process(itemList, uploadedItemList, false, token);
        }

        public void ProcessCopy(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList,
            CancellationToken token)
        {
            Process(itemList, uploadedItemList, true, token);
        }

        /// <summary>
        /// Shared entry for Process and ProcessCopy; isCopy true skips the destination-folder
        /// phase. A token that is already cancelled returns before logging or touching either list.
        /// </summary>
        public void Process(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList,
            bool isCopy,
            CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(uploadedItemList, "uploadedItemList");
            if (token.IsCancellationRequested)
            {
                return;
            }
            // The class does not override ToString, so this logs the runtime type name.
            LogHelper.Info(ToString());
            ProcessAction(itemList, uploadedItemList, isCopy, token);
        }

        private void ProcessAction(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList,
            bool isCopy,
            CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");
            // Errors from either phase are logged and not rethrown, so the caller returns normally
            // even when a phase stopped partway.
            try
            {
                if (!isCopy)
                {
                    ProcessItemList(itemList, token);
                }
                // This runs for copy and normal runs alike. After a cancellation in the first
                // phase, both lookup lists are still built before the PDF loop sees the cancelled
                // token.
                ProcessPdfItemList(itemList, uploadedItemList, token);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken cancellationToken)
        {
            // Created once per run and shared by every item; when it comes back null, ProcessItem
            // skips each item, so nothing is referenced in this phase.
            var destFolder = _destinationPathService.CreateDestFolder();

            foreach (var item in itemList)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                ProcessItem(item, destFolder);
            }
        }

        private static void ProcessItem(ILibraryItem item, ILibraryFolder destFolder)
        {
            if (destFolder != null)
            {
                LibraryItemReferenceService.Add(item as ILibraryFile, destFolder);
            }
        }

        private void ProcessPdfItemList(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList,
            CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");

            var sourceList = CreateSourceList(itemList, uploadedItemList);
            var dwfList = CreateDwfList(uploadedItemList);

            ProcessPdfItemList(uploadedItemList, token, sourceList, dwfList);
        }

        /// <summary>
        /// Walks the uploaded list, not itemList, so only uploaded PDFs receive references.
        /// </summary>
        private void ProcessPdfItemList(IList<ILibraryItem> uploadedList, CancellationToken token,
            IReadOnlyList<ILibraryItem> sourceList, IReadOnlyList<ILibraryItem> dwfList)
        {
            CheckHelper.CheckNull(uploadedList, "uploadedList");
            CheckHelper.CheckNull(sourceList, "sourceList");
            CheckHelper.CheckNull(dwfList, "dwfList");

            foreach (var item in uploadedList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                ProcessPdfItem(sourceList, dwfList, item);
            }
        }

        private void ProcessPdfItem(IReadOnlyList<ILibraryItem> sourceList, IReadOnlyList<ILibraryItem> dwfList,
            ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");
            CheckHelper.CheckNull(sourceList, "sourceList");
            CheckHelper.CheckNull(dwfList, "dwfList");
            // Each PDF is matched twice, first against sourceList with part matching on, then
            // against dwfList with it off, so one PDF can gain up to two references.
            if (IsItemPdfProcessRequired(item))
            {
                ProcessPdfItem(item, sourceList, true);
                ProcessPdfItem(item, dwfList, false);
            }
        }

        /// <summary>
        /// Keeps each uploaded item whose local path equals, ignoring case, the local path of some
        /// itemList entry; for example, uploaded C:\Work\A.pdf is kept when itemList holds
        /// c:\work\a.PDF. The uploaded item is stored, not its itemList match, and paths are
        /// fetched again for every pair, so the cost grows with the product of both list sizes.
        /// </summary>
        private IReadOnlyList<ILibraryItem> CreateSourceList(
            IList<ILibraryItem> itemList,
            IList<ILibraryItem> uploadedItemList)
        {
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(uploadedItemList, "uploadedItemList");

            var sourceList = new List<ILibraryItem>();

            foreach (var uploaded in uploadedItemList)
            {
                var uploadedLocalPath = _itemLocalPathService.Get(uploaded);
                var localSrc = itemList.FirstOrDefault(item => string.Equals(
                    _itemLocalPathService.Get(item), uploadedLocalPath, StringComparison.OrdinalIgnoreCase));
                if (localSrc != null)
                {
                    sourceList.Add(uploaded);
                }
            }
            return sourceList;
        }

        private IReadOnlyList<ILibraryItem> CreateDwfList(IList<ILibraryItem> uploadedItemList)
        {
            var dwfList = new List<ILibraryItem>();

            // Only the uploaded list is scanned, so a DWF partner must itself be part of this
            // upload.
            foreach (var uploaded in uploadedItemList)
            {
                var localPath = _itemLocalPathService.Get(uploaded);
                if (IOHelper.IsExtEqual(localPath, ".dwf") || IOHelper.IsExtEqual(localPath, ".dwfx"))
                {
                    dwfList.Add(uploaded);
                }
            }
            return dwfList;
        }

        private void ProcessPdfItem(ILibraryItem item, IReadOnlyList<ILibraryItem> sourceList, bool isFindByPart)
        {
            // The PDF's local file name without extension is the search key, so Plan.pdf searches
            // for Plan; how a match is chosen, including part matching, rests with the finder
            // service.
            var name = Path.GetFileNameWithoutExtension(_itemLocalPathService.Get(item));
            var src = _libraryItemFinderService.FindItemByName(name, sourceList, isFindByPart);
            if (src != null)
            {
                AddItemReference(item, src);
            }
        }

        private void AddItemReference(ILibraryItem item, ILibraryItem srcItem)
        {
            // Stops a PDF from referencing itself, since an uploaded PDF can sit in sourceList and
            // match its own name.
            if (string.Equals(item.UniqueId, srcItem.UniqueId))
            {
                return;
            }

            var dstPath = _itemLocalPathService.Get(srcItem);
            var srcPath = _itemLocalPathService.Get(item);

            // The partner's local path is passed first and the PDF's local path second; the result
            // is stored on the PDF as a path reference.
            var relativePath = IOHelper.CreateRelativePath(dstPath, srcPath);
            LibraryItemReferenceService.Add(item as ILibraryFile, relativePath);
        }

        private bool IsItemPdfProcessRequired(ILibraryItem item)
        {
            // Folders are excluded before the extension test, so a folder whose name ends in .pdf
            // is never treated as a PDF.
            if (item is ILibraryFolder)
            {
                return false;
            }
            return IOHelper.IsExtEqual(_itemLocalPathService.Get(item), ".pdf");
        }
    }
}
