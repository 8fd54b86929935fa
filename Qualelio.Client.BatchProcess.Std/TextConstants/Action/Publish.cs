/*
 * Holds one dotted text key string as a compile-time constant.
 */
namespace Qualelio.Client.BatchProcess.Std.TextConstants.Action {
    internal static class Publish {
        public const string Cancel = "app.msg.publish.action.publish.conf.cancel";
    }
}
