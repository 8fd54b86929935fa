/*
 * Configuration keys for the standard process, each formed from the "cfg.process.std" base plus a
 * suffix; IsSeparatePdf, for example, is "cfg.process.std.separate.pdf". The file also holds the
 * name of a workflow child process.
 */
namespace Qualelio.Client.BatchProcess.Std.Constants
{
    internal static class ProcessCfg
    {
        public const string Base = "cfg.process.std";
        public const string PublishTarget = Base + ".publish.target";
        public const string PublishTargetCopy = Base + ".publish.target.copy";
        public const string IsPublishPdf = Base + ".publish.pdf";
        public const string IsPublishEditableFormat = Base + ".publish.editable";
        public const string IsSeparatePdf = Base + ".separate.pdf";
        public const string LibraryItemViewModelList = Base + ".publish.item.list";
        public const string IsCreateCopy = Base + ".publish.copy.create";
        public const string IsCreateCopyEnabled = Base + ".publish.copy.enabled";
        public const string IsDeleteSign = Base + ".publish.delete.sign";
        public const string IsDeleteSignForCopy = Base + ".publish.delete.sign.copy";
        public const string IsSyncAttr = Base + ".publish.sync.attr";
    }

    internal static class Workflow
    {
        /// <summary>
        /// A single fixed string naming a child process, unlike the keys above, which share a base.
        /// </summary>
        public const string ChildProcess = "Qualelio.Client.BatchProcess.PdfMerge";
    }
}
