// Stand-in for the Qualelio client framework's library item contracts (server documents and folders).
using System;
using System.Collections.Generic;

namespace Qualelio.Client.Common.Entity
{
    public interface ISite
    {
        string Url { get; }
    }

    public interface ILibraryItem
    {
        string Name { get; }
        string ServerRelativePath { get; }
        string SitePath { get; }
        ISite Site { get; }
        Guid UniqueId { get; }
        string ContentType { get; }
        string ContentTypeId { get; }
        IDictionary<string, string> FieldValueList { get; }
        string GetFieldValueByKey(string key);
    }

    public interface ILibraryFolder : ILibraryItem
    {
    }

    public interface ILibraryFile : ILibraryItem
    {
        bool IsCheckedOut { get; }
    }

    public interface IItemId
    {
        Guid UniqueId { get; }
    }

    public interface ILibraryItemId : IItemId
    {
    }

    public interface ICalcFieldValue
    {
        string Name { get; }
        object Value { get; }
    }

    public interface ITargetAttr
    {
        string Name { get; set; }
        object Value { get; set; }
    }
}
