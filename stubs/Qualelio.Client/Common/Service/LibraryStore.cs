// Stand-in for the Qualelio server's document library: a folder tree on this machine, with ids, content types, fields,
// check-out states and references kept in one JSON file in the library root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.Common.Service
{
    public class LibraryItemData
    {
        public Guid UniqueId { get; set; } = Guid.NewGuid();
        public string ContentType { get; set; }
        public string ContentTypeId { get; set; }
        public int Version { get; set; }
        public string CheckedOutBy { get; set; }
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<string> ReferenceList { get; set; } = new List<string>();
    }

    public class LibraryStore
    {
        public const string MetadataFileName = ".qualelio-library.json";
        public const string FolderContentType = "Folder";
        public const string FolderContentTypeId = "0x0120";
        public const string DocumentContentType = "Document";
        public const string DocumentContentTypeId = "0x0101";

        private static readonly object SyncRoot = new object();

        public ClientSettings Settings => ClientSettings.Load();

        public string RootPath => Path.GetFullPath(Settings.LibraryRoot);

        public string ToLocalPath(string serverRelativePath)
        {
            string relative = (serverRelativePath ?? String.Empty).Trim('/').Replace('/', Path.DirectorySeparatorChar);
            return relative.Length == 0 ? RootPath : Path.Combine(RootPath, relative);
        }

        public string ToServerRelativePath(string localPath)
        {
            string full = Path.GetFullPath(localPath).TrimEnd(Path.DirectorySeparatorChar);
            string root = RootPath.TrimEnd(Path.DirectorySeparatorChar);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Not in the library: " + localPath, nameof(localPath));
            }
            return "/" + full.Substring(root.Length).Trim(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
        }

        public ILibraryFolder GetRoot()
        {
            Directory.CreateDirectory(RootPath);
            return (ILibraryFolder)Get("/");
        }

        public ILibraryItem Get(string serverRelativePath)
        {
            string localPath = ToLocalPath(serverRelativePath);
            if (!File.Exists(localPath) && !Directory.Exists(localPath))
            {
                return null;
            }
            lock (SyncRoot)
            {
                var metadata = LoadMetadata();
                string key = Normalize(serverRelativePath);
                LibraryItemData data = GetOrCreateData(metadata, key, Directory.Exists(localPath));
                SaveMetadata(metadata);
                return CreateItem(key, data, Directory.Exists(localPath));
            }
        }

        public ILibraryItem Get(Guid uniqueId)
        {
            lock (SyncRoot)
            {
                var entry = LoadMetadata().FirstOrDefault(pair => pair.Value.UniqueId == uniqueId);
                return entry.Key == null ? null : Get(entry.Key);
            }
        }

        public IList<ILibraryItem> GetChildList(ILibraryItem folder)
        {
            string localPath = ToLocalPath(folder.ServerRelativePath);
            return Directory.GetFileSystemEntries(localPath)
                .Where(path => !Path.GetFileName(path).StartsWith(".", StringComparison.Ordinal))
                .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                .Select(path => Get(ToServerRelativePath(path)))
                .ToList();
        }

        /// <summary>The folders above an item, below the library root, root side first.</summary>
        public IList<ILibraryItem> GetParentList(ILibraryItem item)
        {
            var list = new List<ILibraryItem>();
            string path = GetParentPath(item.ServerRelativePath);
            while (path != "/")
            {
                list.Insert(0, Get(path));
                path = GetParentPath(path);
            }
            return list;
        }

        public ILibraryFolder AddFolder(ILibraryFolder parent, string name, out bool existFolder)
        {
            string path = Combine(parent.ServerRelativePath, name);
            string localPath = ToLocalPath(path);
            existFolder = Directory.Exists(localPath);
            Directory.CreateDirectory(localPath);
            return (ILibraryFolder)Get(path);
        }

        public ILibraryFile AddFile(ILibraryFolder parent, string sourcePath, string name)
        {
            string path = Combine(parent.ServerRelativePath, name);
            string localPath = ToLocalPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(localPath));
            File.Copy(sourcePath, localPath, true);
            Update(path, data => data.Version++);
            return (ILibraryFile)Get(path);
        }

        public void Update(string serverRelativePath, Action<LibraryItemData> change)
        {
            lock (SyncRoot)
            {
                var metadata = LoadMetadata();
                string key = Normalize(serverRelativePath);
                change(GetOrCreateData(metadata, key, Directory.Exists(ToLocalPath(key))));
                SaveMetadata(metadata);
            }
        }

        public IList<LibraryItemData> GetDataList()
        {
            lock (SyncRoot)
            {
                return LoadMetadata().Values.ToList();
            }
        }

        public LibraryItemData GetData(ILibraryItem item)
        {
            lock (SyncRoot)
            {
                LibraryItemData data;
                return LoadMetadata().TryGetValue(Normalize(item.ServerRelativePath), out data) ? data : new LibraryItemData();
            }
        }

        public ILibraryItem Rename(ILibraryItem item, string newName)
        {
            string oldPath = Normalize(item.ServerRelativePath);
            string newPath = Combine(GetParentPath(oldPath), newName);
            string oldLocalPath = ToLocalPath(oldPath);
            if (Directory.Exists(oldLocalPath))
            {
                Directory.Move(oldLocalPath, ToLocalPath(newPath));
            }
            else
            {
                File.Move(oldLocalPath, ToLocalPath(newPath));
            }
            lock (SyncRoot)
            {
                var metadata = LoadMetadata();
                foreach (string key in metadata.Keys.Where(key => key.Equals(oldPath, StringComparison.OrdinalIgnoreCase)
                    || key.StartsWith(oldPath + "/", StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    metadata[newPath + key.Substring(oldPath.Length)] = metadata[key];
                    metadata.Remove(key);
                }
                SaveMetadata(metadata);
            }
            return Get(newPath);
        }

        public static string Combine(string folderPath, string name)
        {
            return Normalize(folderPath).TrimEnd('/') + "/" + name;
        }

        public static string GetParentPath(string serverRelativePath)
        {
            string path = Normalize(serverRelativePath);
            int index = path.LastIndexOf('/');
            return index <= 0 ? "/" : path.Substring(0, index);
        }

        private static string Normalize(string serverRelativePath)
        {
            string path = "/" + (serverRelativePath ?? String.Empty).Replace('\\', '/').Trim('/');
            return path;
        }

        private ILibraryItem CreateItem(string path, LibraryItemData data, bool isFolder)
        {
            ClientSettings settings = Settings;
            var site = new Site(settings.SiteUrl);
            if (isFolder)
            {
                return new LibraryFolder(path, settings.SitePath, site, data.UniqueId, data.ContentType, data.ContentTypeId, data.Fields);
            }
            return new LibraryFile(path, settings.SitePath, site, data.UniqueId, data.ContentType, data.ContentTypeId, data.Fields,
                !String.IsNullOrEmpty(data.CheckedOutBy));
        }

        private static LibraryItemData GetOrCreateData(IDictionary<string, LibraryItemData> metadata, string key, bool isFolder)
        {
            LibraryItemData data;
            if (!metadata.TryGetValue(key, out data))
            {
                data = new LibraryItemData
                {
                    ContentType = isFolder ? FolderContentType : DocumentContentType,
                    ContentTypeId = isFolder ? FolderContentTypeId : DocumentContentTypeId
                };
                metadata[key] = data;
            }
            return data;
        }

        private string MetadataPath => Path.Combine(RootPath, MetadataFileName);

        private Dictionary<string, LibraryItemData> LoadMetadata()
        {
            var metadata = File.Exists(MetadataPath)
                ? JsonConvert.DeserializeObject<Dictionary<string, LibraryItemData>>(File.ReadAllText(MetadataPath))
                : null;
            var result = new Dictionary<string, LibraryItemData>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in metadata ?? new Dictionary<string, LibraryItemData>())
            {
                pair.Value.Fields = new Dictionary<string, string>(pair.Value.Fields ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
                result[pair.Key] = pair.Value;
            }
            return result;
        }

        private void SaveMetadata(Dictionary<string, LibraryItemData> metadata)
        {
            Directory.CreateDirectory(RootPath);
            File.WriteAllText(MetadataPath, JsonConvert.SerializeObject(metadata, Formatting.Indented));
        }
    }
}
