// Stand-in for the Qualelio client framework's field, content-type and sheet entities.
namespace Qualelio.Client.Common.Entity
{
    public interface ILibraryField
    {
        string InternalName { get; }
    }

    public interface ILibraryItemField
    {
        ILibraryField Field { get; }
        object Value { get; }
    }

    public interface IContentType
    {
        string Id { get; }
        string Name { get; }
    }

    public class LibraryField : ILibraryField
    {
        public LibraryField(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }
    }

    public class LibraryItemField : ILibraryItemField
    {
        public LibraryItemField(ILibraryField field, object value)
        {
            Field = field;
            Value = value;
        }

        public ILibraryField Field { get; }
        public object Value { get; }
    }

    public class ContentType : IContentType
    {
        public ContentType(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
    }

    /// <summary>One sheet of a workbook or layout of a drawing.</summary>
    public class SheetItem
    {
        public string Name { get; set; }
        public int OrderIndex { get; set; }
        public bool IsInitialized { get; set; }
    }
}
