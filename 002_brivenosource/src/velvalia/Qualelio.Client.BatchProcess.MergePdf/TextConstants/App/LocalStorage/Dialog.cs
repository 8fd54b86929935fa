namespace Qualelio.Client.BatchProcess.QrCode.TextConstants.App.LocalStorage
{
    internal static class Dialog
    {
        public const string Header = "app.plugin.batchMergePdf.header.local.storage.path";
    }
}
