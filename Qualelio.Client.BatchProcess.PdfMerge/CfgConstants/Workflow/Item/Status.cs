/*
 * Workflow item status keys; Merged expands to "Workflow.Item.Status.Merged" by appending to Base.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.CfgConstants.Workflow.Item
{
    public static class Status
    {
        public const string Base = "Workflow.Item.Status";
        public const string Merged = Base + ".Merged";
    }
}
