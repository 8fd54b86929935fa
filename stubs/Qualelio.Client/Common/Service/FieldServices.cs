// Stand-in for the Qualelio client's field, content-type, name, user and reference services over the local library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.Common.Service
{
    public interface ILibraryItemFieldService
    {
        IList<ILibraryItemField> CreateList(ILibraryItem item);
        ILibraryItemField FindField(IList<ILibraryItemField> fieldList, string fieldName);
        object GetFieldValue(object value);
        bool IsIncludeField(ILibraryField field, IList<string> excludeList);
        string[] SplitMultiValueString(string value);
    }

    public class LibraryItemFieldService : ILibraryItemFieldService
    {
        public const string MultiValueSeparator = ";#";

        public IList<ILibraryItemField> CreateList(ILibraryItem item)
        {
            return ((item as LibraryItem)?.LoadedFieldValueList ?? item.FieldValueList).Select(field => (ILibraryItemField)new LibraryItemField(new LibraryField(field.Key), field.Value)).ToList();
        }

        public ILibraryItemField FindField(IList<ILibraryItemField> fieldList, string fieldName)
        {
            return fieldList.FirstOrDefault(field => String.Equals(field.Field.InternalName, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        // A lookup value (a status, a person) is stored as its id and comes back as a named value holding the id; other values are text.
        public object GetFieldValue(object value)
        {
            int id;
            string text = value as string;
            if (text != null && Int32.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out id))
            {
                return new TargetAttr { Name = text, Value = id };
            }
            return value;
        }

        public bool IsIncludeField(ILibraryField field, IList<string> excludeList)
        {
            return !excludeList.Contains(field.InternalName, StringComparer.OrdinalIgnoreCase);
        }

        public string[] SplitMultiValueString(string value)
        {
            return (value ?? String.Empty).Split(new[] { MultiValueSeparator }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    public interface IListContentTypeService
    {
        IContentType GetContentTypeByName(ILibraryFolder folder, string name);
        ITargetAttr CreateContentTypeTargetAttr(string contentTypeId);
    }

    public class ListContentTypeService : IListContentTypeService
    {
        public const string ContentTypeIdFieldName = "content_type_id";

        private readonly LibraryStore _libraryStore;

        public ListContentTypeService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        // The content types of the library: the folder and document types and every type one of its items has.
        public IContentType GetContentTypeByName(ILibraryFolder folder, string name)
        {
            return CreateContentTypeList(_libraryStore).FirstOrDefault(contentType => String.Equals(contentType.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public ITargetAttr CreateContentTypeTargetAttr(string contentTypeId)
        {
            return new TargetAttr { Name = ContentTypeIdFieldName, Value = contentTypeId };
        }

        public static IList<IContentType> CreateContentTypeList(LibraryStore libraryStore)
        {
            var contentTypeList = new List<IContentType>
            {
                new ContentType(LibraryStore.FolderContentTypeId, LibraryStore.FolderContentType),
                new ContentType(LibraryStore.DocumentContentTypeId, LibraryStore.DocumentContentType)
            };
            foreach (LibraryItemData data in libraryStore.GetDataList().Where(data => !String.IsNullOrEmpty(data.ContentType)))
            {
                if (contentTypeList.All(contentType => !String.Equals(contentType.Name, data.ContentType, StringComparison.OrdinalIgnoreCase)))
                {
                    contentTypeList.Add(new ContentType(data.ContentTypeId, data.ContentType));
                }
            }
            return contentTypeList;
        }
    }

    public interface IInvalidCharPathService
    {
        string CreateNameWithoutInvalidChar(string name);
    }

    public class InvalidCharPathService : IInvalidCharPathService
    {
        // The characters the server refuses in a file or folder name.
        private static readonly char[] InvalidCharList = "\\/:*?\"<>|#%~&{}".ToCharArray();

        public string CreateNameWithoutInvalidChar(string name)
        {
            return new string((name ?? String.Empty).Where(c => !Char.IsControl(c) && Array.IndexOf(InvalidCharList, c) < 0).ToArray()).Trim();
        }
    }

    public interface ISecurityService
    {
        int GetCurrentUserId();
    }

    public class SecurityService : ISecurityService
    {
        public int GetCurrentUserId()
        {
            return ClientSettings.Load().UserId;
        }
    }

    public interface ILibraryItemReferenceService
    {
        void Add(ILibraryFile file, ILibraryFolder folder);
        void Add(ILibraryFile file, string relativePath);
        void Add(ILibraryFile file, string[] relativePathList, string referenceType);
    }

    /// <summary>References of a file to other items, kept as their server-relative paths; given paths are relative to the file's folder.</summary>
    public class LibraryItemReferenceService : ILibraryItemReferenceService
    {
        private readonly LibraryStore _libraryStore;

        public LibraryItemReferenceService(LibraryStore libraryStore)
        {
            _libraryStore = libraryStore;
        }

        public void Add(ILibraryFile file, ILibraryFolder folder)
        {
            AddServerRelativePathList(file, new[] { folder.ServerRelativePath });
        }

        public void Add(ILibraryFile file, string relativePath)
        {
            Add(file, new[] { relativePath }, null);
        }

        public void Add(ILibraryFile file, string[] relativePathList, string referenceType)
        {
            string folderPath = LibraryStore.GetParentPath(file.ServerRelativePath);
            AddServerRelativePathList(file, relativePathList.Select(relativePath => ResolvePath(folderPath, relativePath)));
        }

        public static string ResolvePath(string folderPath, string relativePath)
        {
            var partList = folderPath.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (string part in relativePath.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (part == "..")
                {
                    partList.RemoveAt(partList.Count - 1);
                }
                else if (part != ".")
                {
                    partList.Add(part);
                }
            }
            return "/" + String.Join("/", partList);
        }

        private void AddServerRelativePathList(ILibraryFile file, IEnumerable<string> pathList)
        {
            _libraryStore.Update(file.ServerRelativePath, data =>
            {
                foreach (string path in pathList.Where(path => !data.ReferenceList.Contains(path, StringComparer.OrdinalIgnoreCase)))
                {
                    data.ReferenceList.Add(path);
                }
            });
        }
    }
}
