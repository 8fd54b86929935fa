// Stand-in for the Qualelio batch-process framework's WPF-side item services (destination folder, downloads, item picker, status texts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.UI.Util;
using Qualelio.Client.Common.Wpf.Services;

namespace Qualelio.Client.BatchProcess.Wpf.Services
{
    public interface IDestPathService
    {
        ILibraryFolder RootDestFolder { get; set; }
        ILibraryFolder RootDestFolderCopy { get; set; }
        string GetDestFolderPath();
        string GetDestFolderPathForCopy();
        ILibraryFolder CreateDestFolder();
        ILibraryFolder CreateDestFolder(ILibraryItem item);
        ILibraryFolder CreateDestFolderForCopy();
        void UpdateHierarchyRootDestFolder(IList<ILibraryItem> parentList);
    }

    public class DestPathService : IDestPathService
    {
        private readonly LibraryStore _libraryStore;
        private readonly ICfgService _cfgService;

        public DestPathService(LibraryStore libraryStore, ICfgService cfgService)
        {
            _libraryStore = libraryStore;
            _cfgService = cfgService;
        }

        public ILibraryFolder RootDestFolder { get; set; }

        public string GetDestFolderPath()
        {
            return RootDestFolder?.ServerRelativePath ?? String.Empty;
        }

        public ILibraryFolder CreateDestFolder()
        {
            Directory.CreateDirectory(_libraryStore.ToLocalPath(RootDestFolder.ServerRelativePath));
            return (ILibraryFolder)_libraryStore.Get(RootDestFolder.ServerRelativePath);
        }

        public ILibraryFolder RootDestFolderCopy { get; set; }

        public string GetDestFolderPathForCopy()
        {
            return RootDestFolderCopy?.ServerRelativePath ?? String.Empty;
        }

        // With no destination chosen, an item goes to its own folder.
        public ILibraryFolder CreateDestFolder(ILibraryItem item)
        {
            return RootDestFolder != null ? CreateDestFolder() : (ILibraryFolder)_libraryStore.Get(LibraryStore.GetParentPath(item.ServerRelativePath));
        }

        public ILibraryFolder CreateDestFolderForCopy()
        {
            if (RootDestFolderCopy == null)
            {
                return null;
            }
            Directory.CreateDirectory(_libraryStore.ToLocalPath(RootDestFolderCopy.ServerRelativePath));
            return (ILibraryFolder)_libraryStore.Get(RootDestFolderCopy.ServerRelativePath);
        }

        // The destination built from the hierarchy: the nearest parent of the hierarchy-root content type (client configuration).
        public void UpdateHierarchyRootDestFolder(IList<ILibraryItem> parentList)
        {
            string hierarchyRoot = _cfgService.GetValueList("App.BatchPublishManager.Item.Parent.ContentType.HierarchyRoot").FirstOrDefault();
            var folder = parentList.LastOrDefault(parent => String.Equals(parent.ContentType, hierarchyRoot, StringComparison.OrdinalIgnoreCase)) as ILibraryFolder;
            RootDestFolder = folder;
            RootDestFolderCopy = folder;
        }
    }

    public interface IGetItemService
    {
        void Init(IEnumerable<ILibraryItem> itemList, string localFolderPath, string xrefConfiguration = "");
        string GetItem(ILibraryItem item, string localFolderPath, string name = null, bool isRecordLocalPath = true);
    }

    public class GetItemService : IGetItemService
    {
        private readonly LibraryStore _libraryStore;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;

        public GetItemService(LibraryStore libraryStore, IBatchProcessItemLocalPathService itemLocalPathService)
        {
            _libraryStore = libraryStore;
            _itemLocalPathService = itemLocalPathService;
        }

        public void Init(IEnumerable<ILibraryItem> itemList, string localFolderPath, string xrefConfiguration = "")
        {
            Directory.CreateDirectory(localFolderPath);
        }

        public string GetItem(ILibraryItem item, string localFolderPath, string name = null, bool isRecordLocalPath = true)
        {
            string localPath = Path.Combine(localFolderPath, String.IsNullOrEmpty(name) ? item.Name : name);
            Directory.CreateDirectory(localFolderPath);
            File.Copy(_libraryStore.ToLocalPath(item.ServerRelativePath), localPath, true);
            File.SetAttributes(localPath, FileAttributes.Normal);
            if (isRecordLocalPath)
            {
                _itemLocalPathService.Set(item, localPath);
            }
            return localPath;
        }
    }

    public interface ILibraryItemLookupService
    {
        IList<ILibraryItem> GetList();
        IList<ILibraryItem> GetFullLibraryItemList(IList<ILibraryItem> itemList);
    }

    public class LibraryItemLookupService : ILibraryItemLookupService
    {
        private readonly LibraryStore _libraryStore;
        private readonly IPluginValidationService _pluginValidationService;

        public LibraryItemLookupService(LibraryStore libraryStore, IPluginValidationService pluginValidationService)
        {
            _libraryStore = libraryStore;
            _pluginValidationService = pluginValidationService;
        }

        public IList<ILibraryItem> GetList()
        {
            return SystemDialogHelper.ShowOpenFileDialog(String.Empty, String.Empty, _libraryStore.RootPath, true)
                .Where(path => path.StartsWith(_libraryStore.RootPath, StringComparison.OrdinalIgnoreCase))
                .Select(path => _libraryStore.Get(_libraryStore.ToServerRelativePath(path)))
                .Where(item => item != null && _pluginValidationService.IsValidItem(item))
                .ToList();
        }

        public IList<ILibraryItem> GetFullLibraryItemList(IList<ILibraryItem> itemList)
        {
            return itemList.Select(item => _libraryStore.Get(item.UniqueId) ?? _libraryStore.Get(item.ServerRelativePath))
                .Where(item => item != null)
                .ToList();
        }
    }

    public interface IItemViewModelStatusTextService
    {
        string GetStatus(LibraryItemStatus status, IList<BatchProcessPropertyValue> valueList);
        string GetPublishedStatus();
        string GetDestFileStatusAccessDeniedText(string errorText);
    }

    public class ItemViewModelStatusTextService : IItemViewModelStatusTextService
    {
        private readonly ILocalizationService _localizationService;

        public ItemViewModelStatusTextService(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public string GetStatus(LibraryItemStatus status, IList<BatchProcessPropertyValue> valueList)
        {
            string text = _localizationService.GetText("app.label.item.status." + status);
            var missingList = valueList.Where(value => value.Property != null && value.Property.Required && String.IsNullOrEmpty(value.Value))
                .Select(value => value.Property.FieldTitle ?? value.Property.FieldName)
                .ToList();
            return missingList.Count == 0 ? text : text + ": " + String.Join(", ", missingList);
        }

        public string GetPublishedStatus()
        {
            return GetStatus(LibraryItemStatus.Published, new List<BatchProcessPropertyValue>());
        }

        public string GetDestFileStatusAccessDeniedText(string errorText)
        {
            return String.Format(_localizationService.GetText("app.label.item.status.dest.file.access.denied"), errorText);
        }
    }
}
