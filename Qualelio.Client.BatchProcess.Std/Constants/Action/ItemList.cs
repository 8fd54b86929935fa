/*
 * Action codes for the item list steps of publishing, each built by appending a suffix to the
 * shared "publish.itemList" base; Rename, for example, is "publish.itemList.rename".
 */
namespace Qualelio.Client.BatchProcess.Std.Constants.Action
{
    internal static class ItemList
    {
        public const string Base = "publish.itemList";
        public const string Get = Base + ".get";
        public const string Publish = Base + ".publish";
        public const string SetStatus = Base + ".status.set";
        public const string AddToTable = Base + ".add";
        public const string AddReference = Base + ".reference.add";
        public const string Rollback = Base + ".rollback";
        public const string Rename = Base + ".rename";
        public const string CreateCopy = Base + ".copy.create";
        public const string SyncAttr = Base + ".sync.attr";
    }
}
