/*
 * Maps a local storage path back to the library item it came from, given the items of a batch.
 * GetSourceFile tries three lookups in turn: an exact match on each item's local path, then an ID,
 * then a name, the last two taken from the file name. GetSourceFolder walks each item's local
 * folders upward toward the local storage root until one equals the given path. It then turns the
 * number of steps into a position in that item's parent list, or, when hierarchy auto-construction
 * is configured, picks a parent by content type instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;


namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    /// <summary>
    ///     ローカルストレージのファイルを一括登録対象とした場合、一括登録でその
    ///     ローカルファイルがどの対象に対応しているかを探すのに使用するサービス。
    ///     
    ///     既存実装： <see cref="Qualelio.Client.BatchProcess.Plugin.Services.Impl">Qualelio.Client.BatchProcess.Plugin.Services.Impl.SourceLibraryItemFinder</see>
    /// </summary>
    internal class SourceLibraryItemFinderService : ISourceLibraryItemFinderService
    {
        private readonly ILocalStorageRootPathService _localStorageRootPathService;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;
        private readonly IItemParentService _itemParentService;
        private readonly ICfgService _cfgService;
        private readonly ILibraryItemFinderService _libraryItemFinderService;

        public SourceLibraryItemFinderService(
            ILocalStorageRootPathService localStorageRootPathService,
            IBatchProcessItemLocalPathService itemLocalPathService,
            IItemParentService itemParentService,
            ICfgService cfgService,
            ILibraryItemFinderService libraryItemFinderService)
        {
            _localStorageRootPathService = localStorageRootPathService;
            _itemLocalPathService = itemLocalPathService;
            _itemParentService = itemParentService;
            _cfgService = cfgService;
            _libraryItemFinderService = libraryItemFinderService;
        }
        public ILibraryFolder GetSourceFolder(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            // Items are tried in list order, so when several items match, the earliest one
            // decides; an empty list returns null.
            foreach (var item in itemList)
            {
                // 1つでも対応した親要素が見つかったら、その1つを返す。依存情報がないルートフォルダに対応する場合はnullが帰ってくる
                var libraryFolder = FindSourceFolder(localPath, item);
                if (libraryFolder != null)
                {
                    return libraryFolder;
                }
            }

            return null;
        }

        public ILibraryFile GetSourceFile(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(itemList, "itemList");
            CheckHelper.CheckNull(localPath, "localPath");

            ILibraryFile targetFile = null;

            // This string.Equals is ordinal and case-sensitive, unlike the case-insensitive prefix
            // test in FindSourceFolder.
            var localTargetItem = itemList.FirstOrDefault(i => string.Equals(_itemLocalPathService.Get(i), localPath));
            if (localTargetItem != null)
            {
                targetFile = localTargetItem as ILibraryFile;
            }

            // A match that is not an ILibraryFile becomes null here and falls through to the next
            // lookup; if all three fail, null is returned.
            if (targetFile == null)
            {
                targetFile = GetSourceItemById(localPath, itemList) as ILibraryFile;
            }

            if (targetFile == null)
            {
                targetFile = GetSourceItemByName(localPath, itemList) as ILibraryFile;
            }

            return targetFile;
        }

        private ILibraryFolder FindSourceFolder(string localPath, ILibraryItem item)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(item, "item");

            // The walk starts two levels above the item's own local path. For example, with root
            // C:\store and item path C:\store\A\B\f.dwg, it checks C:\store\A with index 1, then
            // C:\store with index 2, then C:\ fails the prefix test and null is returned.
            var itemLocalPath = GetItemParentLocalFolder(item);
            var localStorageRoot = _localStorageRootPathService.Get();

            var index = 1;
            while (itemLocalPath.StartsWith(localStorageRoot, StringComparison.OrdinalIgnoreCase))
            {
                if (CompareHelper.Equals(itemLocalPath, localPath))
                {
                    return GetSourceFolder(item, index);
                }

                itemLocalPath = new FileInfo(itemLocalPath).Directory.FullName;
                index++;
            }

            return null;
        }

        private string GetItemParentLocalFolder(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            // The first FileInfo gives the directory holding the item's file, and the second gives
            // that directory's parent.
            return new FileInfo(new FileInfo(_itemLocalPathService.Get(item)).Directory.FullName).Directory.FullName;
        }

        private ILibraryFolder GetSourceFolder(ILibraryItem item, int index)
        {
            CheckHelper.CheckNull(item, "item");

            var itemParentList = _itemParentService.GetParentList(item);

            // In auto-constructed mode the index from the path walk is ignored.
            if (IsHierarchyAutoConstructed())
            {
                return GetHierarchyAutoConstructedParent(itemParentList);
            }

            // index counts back from the end of the parent list. With three parents, index 1
            // returns the last one and index 2 the second to last; a non-folder entry becomes null
            // through the as cast.
            return itemParentList[itemParentList.Count - index] as ILibraryFolder;
        }

        /// <summary>
        /// Any count other than exactly three, including zero, selects the index-based lookup.
        /// </summary>
        private bool IsHierarchyAutoConstructed()
        {
            // フォルダ階層構築の場合、3想定（ルート、親、アイテム）
            return _cfgService.GetHierarchyRootParentContentTypeList().Count == 3;
        }

        private ILibraryFolder GetHierarchyAutoConstructedParent(IList<ILibraryItem> itemParentList)
        {
            CheckHelper.CheckNull(itemParentList, "itemParentList");

            var hierarchyRootParentContentTypeList = _cfgService.GetHierarchyRootParentContentTypeList();

            // Uses the third configured content type; the count check in
            // IsHierarchyAutoConstructed guards this index.
            return FindSourceFolderInParentList(itemParentList, hierarchyRootParentContentTypeList[2]);
        }

        private static ILibraryFolder FindSourceFolderInParentList(IList<ILibraryItem> parentList, string targetContentType)
        {
            CheckHelper.CheckNull(parentList, "parentList");
            CheckHelper.CheckNull(targetContentType, "targetContentType");

            // LastOrDefault picks the matching parent nearest the end of the list. Content types
            // compare case-insensitively, and no match returns null.
            return parentList.LastOrDefault(p => string.Equals(p.ContentType, targetContentType, StringComparison.OrdinalIgnoreCase)) as ILibraryFolder;
        }

        private ILibraryItem GetSourceItemByName(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            // Only the file name without its extension is passed; for example,
            // C:\store\A\12345.pdf looks up "12345". GetSourceItemById builds its key the same
            // way.
            var name = Path.GetFileNameWithoutExtension(localPath);
            return _libraryItemFinderService.FindItemByName(name, itemList, true);
        }

        private ILibraryItem GetSourceItemById(string localPath, IReadOnlyList<ILibraryItem> itemList)
        {
            CheckHelper.CheckNull(localPath, "localPath");
            CheckHelper.CheckNull(itemList, "itemList");

            var name = Path.GetFileNameWithoutExtension(localPath);
            return _libraryItemFinderService.FindItemById(name, itemList, true);
        }
    }
}
