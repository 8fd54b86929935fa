// Stand-in for the Qualelio batch-process framework's local working storage (downloads, per-run folders, temporary files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Qualelio.Client.BatchProcess.Entities;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;

namespace Qualelio.Client.BatchProcess.Services
{
    public interface ILocalStorageRootPathService
    {
        string Get();
        void InitLocalStorageRootSubFolderPath();
        string GetForCopy();
        void InitLocalStorageRootSubFolderPathForCopy();
    }

    public class LocalStorageRootPathService : ILocalStorageRootPathService
    {
        private string _subFolderName;
        private string _subFolderNameForCopy;

        public string Get()
        {
            if (_subFolderName == null)
            {
                InitLocalStorageRootSubFolderPath();
            }
            string path = Path.Combine(ClientSettings.Load().LocalStorageRoot, _subFolderName);
            Directory.CreateDirectory(path);
            return path;
        }

        public void InitLocalStorageRootSubFolderPath()
        {
            _subFolderName = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture);
        }

        // The copy of a run has its own folder beside the run's folder.
        public string GetForCopy()
        {
            if (_subFolderNameForCopy == null)
            {
                InitLocalStorageRootSubFolderPathForCopy();
            }
            string path = Path.Combine(ClientSettings.Load().LocalStorageRoot, _subFolderNameForCopy);
            Directory.CreateDirectory(path);
            return path;
        }

        public void InitLocalStorageRootSubFolderPathForCopy()
        {
            _subFolderNameForCopy = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture) + "-copy";
        }
    }

    public interface IBatchProcessItemLocalPathService
    {
        string Get(ILibraryItem item);
        void Set(ILibraryItem item, string localPath);
        void Set(ILibraryItem item, LocalFileItem localFileItem);
        ILibraryItem Find(string localPath);
        LocalFileItem GetAsLocalFileItem(ILibraryItem item);
        List<string> GetReferenceRelativeList(ILibraryItem item);
    }

    public class BatchProcessItemLocalPathService : IBatchProcessItemLocalPathService
    {
        private readonly Dictionary<Guid, string> _localPathList = new Dictionary<Guid, string>();
        private readonly Dictionary<Guid, ILibraryItem> _sourceItemList = new Dictionary<Guid, ILibraryItem>();
        private readonly LibraryStore _libraryStore;

        public BatchProcessItemLocalPathService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public string Get(ILibraryItem item)
        {
            string localPath;
            return _localPathList.TryGetValue(item.UniqueId, out localPath) ? localPath : null;
        }

        public void Set(ILibraryItem item, string localPath)
        {
            _localPathList[item.UniqueId] = localPath;
            _sourceItemList[item.UniqueId] = item;
        }

        // An item made from a local file of the run (an upload): its path is kept, but Find still gives the item the file came from.
        public void Set(ILibraryItem item, LocalFileItem localFileItem)
        {
            _localPathList[item.UniqueId] = localFileItem.LocalPath;
        }

        public ILibraryItem Find(string localPath)
        {
            return _sourceItemList.Values.FirstOrDefault(item => String.Equals(Path.GetFullPath(_localPathList[item.UniqueId]), Path.GetFullPath(localPath),
                StringComparison.OrdinalIgnoreCase));
        }

        public LocalFileItem GetAsLocalFileItem(ILibraryItem item)
        {
            string localPath = Get(item);
            return new LocalFileItem { LibraryItem = item, LocalPath = localPath, Name = localPath == null ? null : Path.GetFileName(localPath) };
        }

        // The item's references in the library, relative to its folder.
        public List<string> GetReferenceRelativeList(ILibraryItem item)
        {
            string folderPath = LibraryStore.GetParentPath(item.ServerRelativePath);
            return _libraryStore.GetData(item).ReferenceList
                .Select(path => CreateRelativePath(folderPath, path))
                .ToList();
        }

        private static string CreateRelativePath(string folderPath, string path)
        {
            var folderPartList = folderPath.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var partList = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            int common = 0;
            while (common < folderPartList.Length && common < partList.Length
                && String.Equals(folderPartList[common], partList[common], StringComparison.OrdinalIgnoreCase))
            {
                common++;
            }
            return String.Join("/", Enumerable.Repeat("..", folderPartList.Length - common).Concat(partList.Skip(common)));
        }
    }

    public interface IRemoveTempFileListService
    {
        void Process();
    }

    public class RemoveTempFileListService : IRemoveTempFileListService
    {
        private readonly ILocalStorageRootPathService _localStorageRootPathService;

        public RemoveTempFileListService(ILocalStorageRootPathService localStorageRootPathService)
        {
            _localStorageRootPathService = localStorageRootPathService;
        }

        public void Process()
        {
            string path = _localStorageRootPathService.Get();
            foreach (string entry in Directory.GetFileSystemEntries(path))
            {
                if (Directory.Exists(entry))
                {
                    Directory.Delete(entry, true);
                }
                else
                {
                    File.Delete(entry);
                }
            }
        }
    }

    public interface IOptionService
    {
        string GetLocalStorageRoot();
        void SetLocalStorageRoot(string path);
        string GetAutoCadPath();
        string GetLspFilePath();
        void SetAutoCadSettings(string autoCadPath, string lspFilePath);
    }

    public class OptionService : IOptionService
    {
        public string GetLocalStorageRoot()
        {
            return ClientSettings.Load().LocalStorageRoot;
        }

        public void SetLocalStorageRoot(string path)
        {
            ClientSettings settings = ClientSettings.Load();
            settings.LocalStorageRoot = path;
            settings.Save();
        }

        public string GetAutoCadPath()
        {
            return ClientSettings.Load().AutoCadPath;
        }

        public string GetLspFilePath()
        {
            return ClientSettings.Load().LspFilePath;
        }

        public void SetAutoCadSettings(string autoCadPath, string lspFilePath)
        {
            ClientSettings settings = ClientSettings.Load();
            settings.AutoCadPath = autoCadPath;
            settings.LspFilePath = lspFilePath;
            settings.Save();
        }
    }

    public interface IProcessCfgService
    {
        void Init(IEnumerable<KeyValuePair<string, object>> valueList);
        bool GetAsBool(string key, bool defaultValue);
        T Get<T>(string key, T defaultValue);
    }

    public class ProcessCfgService : IProcessCfgService
    {
        private readonly Dictionary<string, object> _valueList = new Dictionary<string, object>();

        public void Init(IEnumerable<KeyValuePair<string, object>> valueList)
        {
            _valueList.Clear();
            foreach (var pair in valueList)
            {
                _valueList[pair.Key] = pair.Value;
            }
        }

        public bool GetAsBool(string key, bool defaultValue)
        {
            return Get(key, defaultValue);
        }

        public T Get<T>(string key, T defaultValue)
        {
            object value;
            return _valueList.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }
    }
}
