/*
 * Window title, process name and path keys sit directly under the root prefix, e.g.
 * app.plugin.batchStd.windowTitle.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.App {
    internal static class Plugin {
        public const string WindowTitle = Base.Key + ".windowTitle";
        public const string ProcessName = Base.Key + ".processName";
        public const string Path = Base.Key + ".path";
    }
}
