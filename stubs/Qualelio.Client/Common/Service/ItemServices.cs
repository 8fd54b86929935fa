// Stand-in for the Qualelio client's item services (thread flags, calculated fields, field assignments, permissions, required fields).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.Common.Service
{
    public interface IThreadDataCacheService
    {
        void Create(string key, object value);
        void Delete(string key);
    }

    public class ThreadDataCacheService : IThreadDataCacheService
    {
        private readonly ThreadLocal<Dictionary<string, object>> _data = new ThreadLocal<Dictionary<string, object>>(() => new Dictionary<string, object>());

        public void Create(string key, object value)
        {
            _data.Value[key] = value;
        }

        public void Delete(string key)
        {
            _data.Value.Remove(key);
        }
    }

    public interface IItemCalcFieldWebService
    {
        List<ICalcFieldValue> CalculateItemFieldValueList(string sitePath, Guid uniqueId, List<ICalcFieldValue> valueList);
        void CalculateChildItemList(string sitePath, Guid folderUniqueId);
    }

    public class ItemCalcFieldWebService : IItemCalcFieldWebService
    {
        private readonly LibraryStore _libraryStore;

        public ItemCalcFieldWebService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public List<ICalcFieldValue> CalculateItemFieldValueList(string sitePath, Guid uniqueId, List<ICalcFieldValue> valueList)
        {
            ILibraryItem item = _libraryStore.Get(uniqueId);
            var result = new List<ICalcFieldValue>(valueList ?? new List<ICalcFieldValue>());
            if (item != null)
            {
                result.AddRange(item.FieldValueList.Select(field => (ICalcFieldValue)new CalcFieldValue(field.Key, field.Value)));
            }
            return result;
        }

        // The items below a folder take the folder's field values for the fields they have no value of.
        public void CalculateChildItemList(string sitePath, Guid folderUniqueId)
        {
            ILibraryItem folder = _libraryStore.Get(folderUniqueId);
            if (folder == null)
            {
                return;
            }
            foreach (ILibraryItem child in _libraryStore.GetChildList(folder))
            {
                _libraryStore.Update(child.ServerRelativePath, data =>
                {
                    foreach (var field in folder.FieldValueList.Where(field => !data.Fields.ContainsKey(field.Key)))
                    {
                        data.Fields[field.Key] = field.Value;
                    }
                });
                if (child is ILibraryFolder)
                {
                    CalculateChildItemList(sitePath, child.UniqueId);
                }
            }
        }
    }

    public interface ITargetAttrService
    {
        ITargetAttr Create(string fieldName, object value);
        ITargetAttr NewTargetAttr();
    }

    public class TargetAttrService : ITargetAttrService
    {
        public ITargetAttr Create(string fieldName, object value)
        {
            return new TargetAttr { Name = fieldName, Value = value };
        }

        public ITargetAttr NewTargetAttr()
        {
            return new TargetAttr();
        }
    }

    public interface IPermissionSecurityService
    {
        bool IsAllow(ILibraryItem item, string permissionCode);
    }

    public class PermissionSecurityService : IPermissionSecurityService
    {
        private readonly LibraryStore _libraryStore;

        public PermissionSecurityService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public bool IsAllow(ILibraryItem item, string permissionCode)
        {
            string localPath = _libraryStore.ToLocalPath(item.ServerRelativePath);
            if (permissionCode == Constants.PermissionCode.LibraryAdd)
            {
                return System.IO.Directory.Exists(localPath)
                    && (new System.IO.DirectoryInfo(localPath).Attributes & System.IO.FileAttributes.ReadOnly) == 0;
            }
            return System.IO.Directory.Exists(localPath) || System.IO.File.Exists(localPath);
        }
    }

    public interface ILibraryItemRequiredFieldService
    {
        void Add(string fieldName);
    }

    public class LibraryItemRequiredFieldService : ILibraryItemRequiredFieldService
    {
        private readonly List<string> _fieldList = new List<string>();

        public void Add(string fieldName)
        {
            if (!String.IsNullOrEmpty(fieldName) && !_fieldList.Contains(fieldName, StringComparer.OrdinalIgnoreCase))
            {
                _fieldList.Add(fieldName);
            }
        }
    }
}
