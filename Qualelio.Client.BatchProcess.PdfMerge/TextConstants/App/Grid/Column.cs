/*
 * Grid column text keys, each built at compile time by appending a suffix to one private prefix.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.TextConstants.App.Grid
{
    /// <summary>
    /// Column
    /// </summary>
    internal static class Column
    {
        private const string Key = "app.plugin.batchMergePdf.grid.column";
        public const string Name = Key + ".name";
        public const string Revision = Key + ".revision";
        public const string Info = Key + ".info";
    }
}
