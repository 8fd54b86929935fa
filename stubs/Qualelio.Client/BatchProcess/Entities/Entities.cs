// Stand-in for the Qualelio batch-process framework's entities shared by the plug-ins.
using Autofac;

namespace Qualelio.Client.BatchProcess.Entities
{
    public interface IPluginAction
    {
        object Execute(ILifetimeScope lifetimeScope, string arg);
    }

    public enum LibraryItemStatus
    {
        Ready,
        Published,
        AfterPublish,
        AddErrorPdfCheckOut,
        InvalidExtension,
        InvalidStatus,
        InvalidStatusValue,
        MissingPropertyValue,
        UnknownError
    }

    public class BatchProcessProperty
    {
        public string FieldName { get; set; }
        public string FieldTitle { get; set; }
        public bool Required { get; set; }
    }

    public class BatchProcessPropertyValue
    {
        public BatchProcessProperty Property { get; set; }
        public string Value { get; set; }
    }
}
