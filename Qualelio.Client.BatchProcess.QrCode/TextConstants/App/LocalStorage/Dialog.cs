/*
 * Holds one constant string key ending in header.local.storage.path.
 */
namespace Qualelio.Client.BatchProcess.QrCode.TextConstants.App.LocalStorage
{
    internal static class Dialog
    {
        public const string Header = "app.plugin.batchQrCode.header.local.storage.path";
    }
}
