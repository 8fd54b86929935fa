/*
 * Root text key that InitLocalizedTextCommand extends for the window and button texts.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.TextConstants.App
{
    internal static class Base
    {
        public const string Key = "app.plugin.batchMergePdf";
    }
}
