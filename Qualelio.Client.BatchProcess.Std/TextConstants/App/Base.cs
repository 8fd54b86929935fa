/*
 * Root prefix on which several text key classes build their keys.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App {
    internal static class Base {
        public const string Key = "app.plugin.batchStd";
    }
}
