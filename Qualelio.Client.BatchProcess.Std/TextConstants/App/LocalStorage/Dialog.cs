/*
 * One key under the root prefix, resolving to app.plugin.batchStd.header.local.storage.path.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App.LocalStorage {
    internal static class Dialog {
        public const string Header = Base.Key + ".header.local.storage.path";
    }
}
