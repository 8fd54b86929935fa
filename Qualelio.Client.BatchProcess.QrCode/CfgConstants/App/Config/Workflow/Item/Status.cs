/*
 * Holds configuration keys for item status values; unlike the field keys, this prefix is public.
 */
namespace Qualelio.Client.BatchProcess.QrCode.CfgConstants.App.Config.Workflow.Item {
    public static class Status {
        public const string Base = "Workflow.Item.Status";

        public const string Located = Base + ".Located";

        public const string Print = Base + ".Print";
    }
}
