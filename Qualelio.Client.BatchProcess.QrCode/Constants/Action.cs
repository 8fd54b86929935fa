/*
 * Holds action codes under the publish prefix for getting, processing and publishing the item list
 * and for deleting temporary files.
 */
namespace Qualelio.Client.BatchProcess.QrCode.Constants {
    internal static class Action {
        public const string Base = "publish";

        public const string GetItemList = Base + ".itemList.get";

        public const string ProcessItemList = Base + ".itemList.process";

        public const string PublishList = Base + ".itemList.publish";

        public const string DeleteTempFileList = Base + ".delete.temp";
    }
}
