// Stand-in for the Qualelio batch-process framework's local working storage (downloads, per-run folders, temporary files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;

namespace Qualelio.Client.BatchProcess.Services
{
    public interface ILocalStorageRootPathService
    {
        string Get();
        void InitLocalStorageRootSubFolderPath();
    }

    public class LocalStorageRootPathService : ILocalStorageRootPathService
    {
        private string _subFolderName;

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
    }

    public interface IBatchProcessItemLocalPathService
    {
        string Get(ILibraryItem item);
        void Set(ILibraryItem item, string localPath);
    }

    public class BatchProcessItemLocalPathService : IBatchProcessItemLocalPathService
    {
        private readonly Dictionary<Guid, string> _localPathList = new Dictionary<Guid, string>();

        public string Get(ILibraryItem item)
        {
            string localPath;
            return _localPathList.TryGetValue(item.UniqueId, out localPath) ? localPath : null;
        }

        public void Set(ILibraryItem item, string localPath)
        {
            _localPathList[item.UniqueId] = localPath;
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
