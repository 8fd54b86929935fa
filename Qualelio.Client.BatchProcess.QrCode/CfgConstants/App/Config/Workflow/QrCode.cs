/*
 * Holds the configuration keys that place, size and label the QR code and make it depend on item
 * status, all derived from one public prefix.
 */
namespace Qualelio.Client.BatchProcess.QrCode.CfgConstants.App.Config.Workflow {
    public static class QrCode {
        public const string Base = "Workflow.QRCode";

        public const string Position = Base + ".Position";

        public const string Parameters = Base + ".Parameters";

        /// <summary>
        /// Built from Position rather than Base, so the key reads Workflow.QRCode.Position.Anchor.
        /// </summary>
        public const string PositionAnchor = Position + ".Anchor";

        public const string Size = Base + ".Size";

        public const string PageUrl = Base + ".PageUrl";

        public const string StatusEnabled = Base + ".Status.Enabled";

        public const string StatusPrint = Base + ".Status.Print";

        public const string StatusValidList = Base + ".Status.Valid.List";

        public const string Text = Base + ".Text";

        /// <summary>
        /// The text position and font keys nest under the Text key's path.
        /// </summary>
        public const string TextPosition = Base + ".Text.Position";

        public const string TextFontPath = Base + ".Text.Font.Path";

        public const string TextFontSize = Base + ".Text.Font.Size";

        public const string TextFontColor = Base + ".Text.Font.Color";
    }
}
