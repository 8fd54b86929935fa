// Stand-in for the Qualelio client framework's library items: a snapshot of one entry of the local library (see LibraryStore).
using System;
using System.Collections.Generic;

namespace Qualelio.Client.Common.Entity
{
    public abstract class LibraryItem : ILibraryItem
    {
        protected LibraryItem(string serverRelativePath, string sitePath, ISite site, Guid uniqueId, string contentType, string contentTypeId,
            IDictionary<string, string> fieldValueList)
        {
            ServerRelativePath = serverRelativePath;
            SitePath = sitePath;
            Site = site;
            UniqueId = uniqueId;
            ContentType = contentType;
            ContentTypeId = contentTypeId;
            FieldValueList = new Dictionary<string, string>(fieldValueList, StringComparer.OrdinalIgnoreCase);
            LoadedFieldValueList = new Dictionary<string, string>(fieldValueList, StringComparer.OrdinalIgnoreCase);
        }

        public string Name
        {
            get
            {
                string path = ServerRelativePath.TrimEnd('/');
                return path.Substring(path.LastIndexOf('/') + 1);
            }
        }

        public string ServerRelativePath { get; }
        public string SitePath { get; }
        public ISite Site { get; }
        public Guid UniqueId { get; }
        public string ContentType { get; }
        public string ContentTypeId { get; }
        public IDictionary<string, string> FieldValueList { get; }

        // The values the item had when it was read from the library (the client's field cache), whatever was set on it since.
        public IDictionary<string, string> LoadedFieldValueList { get; }

        public string GetFieldValueByKey(string key)
        {
            string value;
            return FieldValueList.TryGetValue(key, out value) ? value : null;
        }

        public override bool Equals(object obj)
        {
            var item = obj as ILibraryItem;
            return item != null && item.UniqueId == UniqueId;
        }

        public override int GetHashCode()
        {
            return UniqueId.GetHashCode();
        }

        public override string ToString()
        {
            return ServerRelativePath;
        }
    }

    public class LibraryFolder : LibraryItem, ILibraryFolder
    {
        public LibraryFolder(string serverRelativePath, string sitePath, ISite site, Guid uniqueId, string contentType, string contentTypeId,
            IDictionary<string, string> fieldValueList)
            : base(serverRelativePath, sitePath, site, uniqueId, contentType, contentTypeId, fieldValueList)
        {
        }
    }

    public class LibraryFile : LibraryItem, ILibraryFile
    {
        public LibraryFile(string serverRelativePath, string sitePath, ISite site, Guid uniqueId, string contentType, string contentTypeId,
            IDictionary<string, string> fieldValueList, bool isCheckedOut)
            : base(serverRelativePath, sitePath, site, uniqueId, contentType, contentTypeId, fieldValueList)
        {
            IsCheckedOut = isCheckedOut;
        }

        public bool IsCheckedOut { get; }
    }

    public class Site : ISite
    {
        public Site(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }

    public class LibraryItemId : ILibraryItemId
    {
        public LibraryItemId(Guid uniqueId)
        {
            UniqueId = uniqueId;
        }

        public Guid UniqueId { get; }
    }

    public class CalcFieldValue : ICalcFieldValue
    {
        public CalcFieldValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    public class TargetAttr : ITargetAttr
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
