/*
 * Action codes for publish-level steps, each formed from the "publish" base plus a suffix;
 * DeleteTempFileList, for example, is "publish.delete.temp".
 */
namespace Qualelio.Client.BatchProcess.Std.Constants.Action
{
    internal static class Publish
    {
        public const string Base = "publish";
        public const string CommitItemProperties = Base + ".commit.item.properties";
        public const string DeleteTempFileList = Base + ".delete.temp";
        public const string BeforePublishWorkflow = Base + ".workflow.before";
        public const string AfterPublishWorkflow = Base + ".workflow.after";
        public const string ExecuteExternalApp = Base + ".external.execute";
    }
}
