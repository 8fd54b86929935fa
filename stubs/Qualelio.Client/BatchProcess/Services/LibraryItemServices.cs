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
    }

    public interface IAddItemService
    {
        ILibraryFolder AddFolder(ILibraryFolder parent, string localPath, out bool existFolder);
        ILibraryFile AddFile(ILibraryFolder parent, string localPath);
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
            return _libraryStore.AddFile(parent, localPath, Path.GetFileName(localPath));
        }
    }

    public interface ISetLibraryItemFieldService
    {
        void SetFieldList(ILibraryItem item, IList<ITargetAttr> fieldList, bool isSystemUpdate, bool isKeepVersion = false);
    }

    public class SetLibraryItemFieldService : ISetLibraryItemFieldService
    {
        private readonly LibraryStore _libraryStore;

        public SetLibraryItemFieldService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public void SetFieldList(ILibraryItem item, IList<ITargetAttr> fieldList, bool isSystemUpdate, bool isKeepVersion = false)
        {
            _libraryStore.Update(item.ServerRelativePath, data =>
            {
                foreach (ITargetAttr field in fieldList)
                {
                    data.Fields[field.Name] = ToFieldValue(field.Value);
                }
                if (!isKeepVersion)
                {
                    data.Version++;
                }
            });
            foreach (ITargetAttr field in fieldList)
            {
                item.FieldValueList[field.Name] = ToFieldValue(field.Value);
            }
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
