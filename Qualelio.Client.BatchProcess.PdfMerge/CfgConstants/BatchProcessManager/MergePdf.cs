/*
 * Configuration key strings for batch PDF merge settings, each built by appending a suffix to
 * Base.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.CfgConstants.BatchProcessManager
{
    internal static class MergePdf
    {
        public const string Base = "App.BatchPublishManager.MergePdf";
        public const string MergePdfField = Base + ".Item.Field";

        public const string MergedFileSameLevel = Base + ".File.Position.SameLevel";
    }
}
