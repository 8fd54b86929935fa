/*
 * Holds the text key for the local storage path dialog header.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.TextConstants.App.LocalStorage
{
    internal static class Dialog
    {
        public const string Header = "app.plugin.batchMergePdf.header.local.storage.path";
    }
}
