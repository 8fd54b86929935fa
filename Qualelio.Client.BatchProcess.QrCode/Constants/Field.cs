/*
 * Names the field-value key under which ExecuteCommand stores each item's page range.
 */
namespace Qualelio.Client.BatchProcess.QrCode.Constants {
    internal static class Field {
        public const string QrCodePageRange = "Qualelio.Client.BatchProcess.QrCode.Page.Range";
    }
}
