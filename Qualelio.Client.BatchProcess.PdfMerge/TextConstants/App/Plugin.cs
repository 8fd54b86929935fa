/*
 * Holds the plug-in's text keys for its window title, process name and path, as fixed strings.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.TextConstants.App
{
    /// <summary>
    /// Plug-in
    /// </summary>
    internal static class Plugin
    {
        public const string WindowTitle = "app.plugin.batchMergePdf.windowTitle";
        public const string ProcessName = "app.plugin.batchMergePdf.processName";
        public const string Path = "app.plugin.batchMergePdf.path";
    }
}
