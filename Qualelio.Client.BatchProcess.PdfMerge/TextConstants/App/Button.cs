namespace Qualelio.Client.BatchProcess.PdfMerge.TextConstants.App
{
    /// <summary>
    /// Text constants
    /// </summary>
    public static class Button
    {
        /// <summary>
        /// Key
        /// </summary>
        public const string Key = "button";

        /// <summary>
        /// Add
        /// </summary>
        public const string Add = "app.plugin.batchMergePdf.button.add";

        /// <summary>
        /// Delete
        /// </summary>
        public const string Delete = "app.plugin.batchMergePdf.button.delete";

        /// <summary>
        /// Delete all
        /// </summary>
        public const string DeleteAll = "app.plugin.batchMergePdf.button.deleteAll";

        /// <summary>
        /// Execute
        /// </summary>
        public const string Execute = "app.plugin.batchMergePdf.button.execute";

        /// <summary>
        /// Move Up
        /// </summary>
        public const string MoveUp = "app.plugin.batchMergePdf.button.move.up";

        /// <summary>
        /// Move Down
        /// </summary>
        public const string MoveDown = "app.plugin.batchMergePdf.button.move.down";

        /// <summary>
        /// Setting
        /// </summary>
        public const string Setting = "app.plugin.batchMergePdf.button.setting";

        /// <summary>
        /// OK
        /// </summary>
        public const string Ok = "app.plugin.batchMergePdf.button.ok";

        /// <summary>
        /// Apply
        /// </summary>
        public const string Apply = "app.plugin.batchMergePdf.button.apply";

        /// <summary>
        /// Cancel
        /// </summary>
        public const string Cancel = "app.plugin.batchMergePdf.button.cancel";
    }
}
