// Stand-in for the Qualelio batch-process framework's library services (parents, uploads, field writes) over the local library.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;

namespace Qualelio.Client.BatchProcess.Services
{
    public interface IPluginValidationService
    {
        bool IsValidItem(ILibraryItem libraryItem);
    }

    public interface IItemParentService
    {
        IList<ILibraryItem> GetParentList(ILibraryItem item);
        string GetParentServerPath(ILibraryItem item);
    }

    public class ItemParentService : IItemParentService
    {
        private readonly LibraryStore _libraryStore;

        public ItemParentService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public IList<ILibraryItem> GetParentList(ILibraryItem item)
        {
            return _libraryStore.GetParentList(item);
        }

        public string GetParentServerPath(ILibraryItem item)
        {
            return LibraryStore.GetParentPath(item.ServerRelativePath);
        }
    }

    public interface IAddItemService
    {
        ILibraryFolder AddFolder(ILibraryFolder parent, string localPath, out bool existFolder);
        ILibraryFile AddFile(ILibraryFolder parent, string localPath);
        ILibraryFile AddFile(ILibraryFolder parent, string localPath, string name);
    }

    public class AddItemService : IAddItemService
    {
        private readonly LibraryStore _libraryStore;

        public AddItemService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public ILibraryFolder AddFolder(ILibraryFolder parent, string localPath, out bool existFolder)
        {
            return _libraryStore.AddFolder(parent, Path.GetFileName(localPath.TrimEnd(Path.DirectorySeparatorChar)), out existFolder);
        }

        public ILibraryFile AddFile(ILibraryFolder parent, string localPath)
        {
            return AddFile(parent, localPath, Path.GetFileName(localPath));
        }

        // A file that exists in the folder is replaced (a new version), unless another user has it checked out or it is read-only.
        public ILibraryFile AddFile(ILibraryFolder parent, string localPath, string name)
        {
            ILibraryItem existItem = _libraryStore.Get(LibraryStore.Combine(parent.ServerRelativePath, name));
            if (existItem != null)
            {
                string checkedOutBy = _libraryStore.GetData(existItem).CheckedOutBy;
                bool isReadOnly = (File.GetAttributes(_libraryStore.ToLocalPath(existItem.ServerRelativePath)) & FileAttributes.ReadOnly) != 0;
                if (isReadOnly || (!System.String.IsNullOrEmpty(checkedOutBy) && checkedOutBy != _libraryStore.Settings.UserName))
                {
                    throw new BatchProcessManagerDestFileAccessDeniedException(name);
                }
            }
            return _libraryStore.AddFile(parent, localPath, name);
        }
    }

    public interface ISetLibraryItemFieldService
    {
        void SetFieldList(ILibraryItem item, IList<ITargetAttr> fieldList, bool isSystemUpdate, bool isKeepVersion = false);
        void Init(bool isDeferred);
        void Commit();
    }

    public class SetLibraryItemFieldService : ISetLibraryItemFieldService
    {
        private readonly LibraryStore _libraryStore;
        private readonly List<System.Tuple<ILibraryItem, IList<ITargetAttr>, bool>> _deferredList = new List<System.Tuple<ILibraryItem, IList<ITargetAttr>, bool>>();
        private bool _isDeferred;

        public SetLibraryItemFieldService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        // Deferred: the values are written to the library by Commit (the items' own value lists change at once).
        public void Init(bool isDeferred)
        {
            _isDeferred = isDeferred;
            _deferredList.Clear();
        }

        public void Commit()
        {
            foreach (var deferred in _deferredList)
            {
                Write(deferred.Item1, deferred.Item2, deferred.Item3);
            }
            _deferredList.Clear();
            _isDeferred = false;
        }

        public void SetFieldList(ILibraryItem item, IList<ITargetAttr> fieldList, bool isSystemUpdate, bool isKeepVersion = false)
        {
            if (_isDeferred)
            {
                _deferredList.Add(System.Tuple.Create(item, (IList<ITargetAttr>)fieldList.ToList(), isKeepVersion));
            }
            else
            {
                Write(item, fieldList, isKeepVersion);
            }
            foreach (ITargetAttr field in fieldList)
            {
                item.FieldValueList[field.Name] = ToFieldValue(field.Value);
            }
        }

        private void Write(ILibraryItem item, IList<ITargetAttr> fieldList, bool isKeepVersion)
        {
            // The item may have been renamed since the values were set: it is found by its id.
            _libraryStore.Update((_libraryStore.Get(item.UniqueId) ?? item).ServerRelativePath, data =>
            {
                foreach (ITargetAttr field in fieldList)
                {
                    if (field.Name == ListContentTypeService.ContentTypeIdFieldName)
                    {
                        data.ContentTypeId = ToFieldValue(field.Value);
                        data.ContentType = ListContentTypeService.CreateContentTypeList(_libraryStore)
                            .FirstOrDefault(contentType => contentType.Id == data.ContentTypeId)?.Name ?? data.ContentType;
                        continue;
                    }
                    data.Fields[field.Name] = ToFieldValue(field.Value);
                }
                if (!isKeepVersion)
                {
                    data.Version++;
                }
            });
        }

        public static string ToFieldValue(object value)
        {
            var targetAttr = value as ITargetAttr;
            if (targetAttr != null)
            {
                return ToFieldValue(targetAttr.Value);
            }
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
