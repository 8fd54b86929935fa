/*
 * Key strings for the merge plugin: one process configuration key and the action names, each built
 * by appending to its class's Base.
 */
namespace Qualelio.Client.BatchProcess.PdfMerge.Constants
{
    internal static class ProcessCfg
    {
        public const string Base = "cfg.process.pdfMerge";
        public const string IsPathSelectEnabled = Base + ".path.select.enabled";
    }

    internal static class Action
    {
        public const string Base = "publish";
        public const string ItemList = Base + ".itemList";
        /// <summary>
        /// Example: GetItemList expands to "publish.itemList.get", and the next three keys extend
        /// ItemList the same way.
        /// </summary>
        public const string GetItemList = ItemList + ".get";
        public const string MergeItemList = ItemList + ".merge";
        public const string PublishList = ItemList + ".publish";
        public const string SetItemListStatus = ItemList + ".status.set";
        
        public const string DeleteTempFileList = Base + ".delete.temp";
    }
}
