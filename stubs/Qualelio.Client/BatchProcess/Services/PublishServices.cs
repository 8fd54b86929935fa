// Stand-in for the Qualelio batch-process framework's publish services (local-disk destination, target file names, finding items by name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.Services
{
    public interface ILocalDiscDestPathService
    {
        void Set(string path);
        void SetForCopy(string path);
        string Get();
        string GetForCopy();
    }

    public class LocalDiscDestPathService : ILocalDiscDestPathService
    {
        private string _path;
        private string _pathForCopy;

        public void Set(string path)
        {
            _path = path;
        }

        public void SetForCopy(string path)
        {
            _pathForCopy = path;
        }

        public string Get()
        {
            return _path;
        }

        public string GetForCopy()
        {
            return _pathForCopy;
        }
    }

    public interface ILocalFileNameService
    {
        LocalFileItem Get(string localPath);
        void Set(string localPath, string name, List<SheetItem> sheetList = null);
    }

    /// <summary>The name (and sheet) under which a local file of the run is to be uploaded or copied, when not its own.</summary>
    public class LocalFileNameService : ILocalFileNameService
    {
        private readonly Dictionary<string, LocalFileItem> _localFileList = new Dictionary<string, LocalFileItem>(StringComparer.OrdinalIgnoreCase);

        public LocalFileItem Get(string localPath)
        {
            LocalFileItem localFileItem;
            return _localFileList.TryGetValue(Path.GetFullPath(localPath), out localFileItem) ? localFileItem : null;
        }

        public void Set(string localPath, string name, List<SheetItem> sheetList = null)
        {
            string fullPath = Path.GetFullPath(localPath);
            _localFileList[fullPath] = new LocalFileItem { LocalPath = fullPath, Name = name, SheetList = sheetList };
        }
    }

    public interface ILibraryItemFinderService
    {
        ILibraryItem FindItemByName(string name, IReadOnlyList<ILibraryItem> itemList, bool isFindByPart);
        ILibraryItem FindItemById(string id, IReadOnlyList<ILibraryItem> itemList, bool isFindByPart);
    }

    public class LibraryItemFinderService : ILibraryItemFinderService
    {
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;

        public LibraryItemFinderService(IBatchProcessItemLocalPathService itemLocalPathService)
        {
            _itemLocalPathService = itemLocalPathService;
        }

        // The item named so, or whose local file of the run is named so (without extension); by part: the item with the longest
        // such name the given name starts with.
        public ILibraryItem FindItemByName(string name, IReadOnlyList<ILibraryItem> itemList, bool isFindByPart)
        {
            return itemList.SelectMany(item => new[] { item.Name, _itemLocalPathService.Get(item) }
                    .Where(itemName => itemName != null)
                    .Select(itemName => new { Item = item, Name = Path.GetFileNameWithoutExtension(itemName) }))
                .Where(pair => isFindByPart
                    ? name.StartsWith(pair.Name, StringComparison.OrdinalIgnoreCase)
                    : String.Equals(name, pair.Name, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(pair => pair.Name.Length)
                .Select(pair => pair.Item)
                .FirstOrDefault();
        }

        // The item whose unique id the given text is (or, by part, contains).
        public ILibraryItem FindItemById(string id, IReadOnlyList<ILibraryItem> itemList, bool isFindByPart)
        {
            return itemList.FirstOrDefault(item => new[] { item.UniqueId.ToString("N"), item.UniqueId.ToString("D") }.Any(value => isFindByPart
                ? id.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0
                : String.Equals(id, value, StringComparison.OrdinalIgnoreCase)));
        }
    }

    public class BatchProcessManagerDestFileAccessDeniedException : Exception
    {
        public BatchProcessManagerDestFileAccessDeniedException(string fileName)
            : base("The destination file cannot be replaced: " + fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }
}
