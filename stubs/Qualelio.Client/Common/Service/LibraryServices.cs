// Stand-in for the Qualelio client's server library services (items by id, folders, check-in/out, live fields, renaming) over the local library.
using System;
using System.Collections.Generic;
using System.Linq;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.Common.Service
{
    public interface ILibraryItemIdService
    {
        ILibraryItemId CreateByLibraryItem(ILibraryItem item);
        ILibraryItemId CreateItemIdByGuid(string sitePath, Guid uniqueId);
    }

    public class LibraryItemIdService : ILibraryItemIdService
    {
        public ILibraryItemId CreateByLibraryItem(ILibraryItem item)
        {
            return new LibraryItemId(item.UniqueId);
        }

        public ILibraryItemId CreateItemIdByGuid(string sitePath, Guid uniqueId)
        {
            return new LibraryItemId(uniqueId);
        }
    }

    public interface ILibraryService
    {
        ILibraryFile Get(ILibraryItemId id);
        ILibraryFolder GetFolder(ILibraryItemId id);
        ILibraryFolder GetFolder(ISite site, string serverRelativeUrl);
        List<ILibraryItem> GetList(ILibraryFolder folder);
    }

    public class LibraryService : ILibraryService
    {
        private readonly LibraryStore _libraryStore;

        public LibraryService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public ILibraryFile Get(ILibraryItemId id)
        {
            return _libraryStore.Get(id.UniqueId) as ILibraryFile;
        }

        public ILibraryFolder GetFolder(ILibraryItemId id)
        {
            return _libraryStore.Get(id.UniqueId) as ILibraryFolder;
        }

        public ILibraryFolder GetFolder(ISite site, string serverRelativeUrl)
        {
            return _libraryStore.Get(serverRelativeUrl) as ILibraryFolder;
        }

        public List<ILibraryItem> GetList(ILibraryFolder folder)
        {
            return _libraryStore.GetChildList(folder).ToList();
        }
    }

    public interface IFileLibraryService
    {
        void CheckOut(ILibraryFile file);
        void CheckIn(ILibraryFile file, string comment, string checkInType);
    }

    public class FileLibraryService : IFileLibraryService
    {
        private readonly LibraryStore _libraryStore;

        public FileLibraryService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public void CheckOut(ILibraryFile file)
        {
            string userName = _libraryStore.Settings.UserName;
            _libraryStore.Update(file.ServerRelativePath, data =>
            {
                if (!String.IsNullOrEmpty(data.CheckedOutBy) && data.CheckedOutBy != userName)
                {
                    throw new InvalidOperationException(file.Name + " is checked out by " + data.CheckedOutBy);
                }
                data.CheckedOutBy = userName;
            });
        }

        public void CheckIn(ILibraryFile file, string comment, string checkInType)
        {
            _libraryStore.Update(file.ServerRelativePath, data =>
            {
                if (!String.IsNullOrEmpty(data.CheckedOutBy) && data.CheckedOutBy != _libraryStore.Settings.UserName)
                {
                    return;
                }
                data.CheckedOutBy = null;
                data.Version++;
            });
        }
    }

    public interface ILibraryFileCheckOutStateService
    {
        bool IsCheckOut(ILibraryFile file);
        bool IsTheSameCheckOutUser(ILibraryFile file);
    }

    public class LibraryFileCheckOutStateService : ILibraryFileCheckOutStateService
    {
        private readonly LibraryStore _libraryStore;

        public LibraryFileCheckOutStateService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public bool IsCheckOut(ILibraryFile file)
        {
            return !String.IsNullOrEmpty(_libraryStore.GetData(file).CheckedOutBy);
        }

        public bool IsTheSameCheckOutUser(ILibraryFile file)
        {
            return _libraryStore.GetData(file).CheckedOutBy == _libraryStore.Settings.UserName;
        }
    }

    public interface IItemExtService
    {
        IList<ITargetAttr> GetFieldList(ILibraryItemId id);
        void SetFieldList(ILibraryItemId id, List<ITargetAttr> fieldList);
        void CheckOutExclusive(IItemId id);
        void UndoCheckOutExclusive(IItemId id);
        void Rename(ILibraryItemId id, string newName);
    }

    public class ItemExtService : IItemExtService
    {
        private readonly LibraryStore _libraryStore;
        private readonly IFileLibraryService _fileLibraryService;

        public ItemExtService(LibraryStore libraryStore, IFileLibraryService fileLibraryService)
        {
            _libraryStore = libraryStore;
            _fileLibraryService = fileLibraryService;
        }

        public IList<ITargetAttr> GetFieldList(ILibraryItemId id)
        {
            // Live values come as named (lookup) values; SetFieldList stores their plain value, so they round-trip as strings.
            return GetItem(id).FieldValueList.Select(field => (ITargetAttr)new TargetAttr
            {
                Name = field.Key,
                Value = new TargetAttr { Name = field.Value, Value = field.Value }
            }).ToList();
        }

        public void SetFieldList(ILibraryItemId id, List<ITargetAttr> fieldList)
        {
            _libraryStore.Update(GetItem(id).ServerRelativePath, data =>
            {
                foreach (ITargetAttr field in fieldList.Where(field => !String.IsNullOrEmpty(field.Name)))
                {
                    data.Fields[field.Name] = SetLibraryItemFieldService.ToFieldValue(field.Value);
                }
            });
        }

        public void CheckOutExclusive(IItemId id)
        {
            _fileLibraryService.CheckOut((ILibraryFile)GetItem(id));
        }

        public void UndoCheckOutExclusive(IItemId id)
        {
            _libraryStore.Update(GetItem(id).ServerRelativePath, data => data.CheckedOutBy = null);
        }

        public void Rename(ILibraryItemId id, string newName)
        {
            _libraryStore.Rename(GetItem(id), newName);
        }

        private ILibraryItem GetItem(IItemId id)
        {
            ILibraryItem item = _libraryStore.Get(id.UniqueId);
            if (item == null)
            {
                throw new ArgumentException("No library item with id " + id.UniqueId, nameof(id));
            }
            return item;
        }
    }
}
