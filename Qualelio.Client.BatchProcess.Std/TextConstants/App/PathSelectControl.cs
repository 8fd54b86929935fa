/*
 * Path selection keys written from a full literal, giving
 * app.plugin.batchStd.selectpath.target.qualelio and .target.disk.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App {
    internal static class PathSelectControl {
        public const string Key = "app.plugin.batchStd.selectpath";
        public const string TargetQualelio = Key + ".target.qualelio";
        public const string TargetDisk = Key + ".target.disk";
    }
}
