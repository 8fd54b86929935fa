/*
 * Holds the configuration keys for item fields, each made by appending a suffix to the private
 * prefix.
 */
namespace Qualelio.Client.BatchProcess.QrCode.CfgConstants.App.Config.Workflow.Item {
    public static class Field {
        private const string Base = "Workflow.Item.Field";

        public const string Revision = Base + ".Revision";

        public const string QrLink = Base + ".QRLink";

        public const string CheckBoxQr = Base + ".CheckboxQR";
    }
}
