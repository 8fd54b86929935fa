/*
 * Groups constant dotted string keys, all sharing the app.plugin.batchQrCode.grid.column prefix,
 * one per grid column.
 */
namespace Qualelio.Client.BatchProcess.QrCode.TextConstants.App.Grid
{
    internal static class Column
    {
        public const string Name = "app.plugin.batchQrCode.grid.column.name";
        public const string Revision = "app.plugin.batchQrCode.grid.column.revision";
        public const string Info = "app.plugin.batchQrCode.grid.column.info";
        public const string Status = "app.plugin.batchQrCode.grid.column.status";
        /// <summary>
        /// Unlike the other keys, this one ends in two segments, page.range, rather than one.
        /// </summary>
        public const string PageRange = "app.plugin.batchQrCode.grid.column.page.range";
    }
}
