/*
 * Gives the default QR code parameter list as one semicolon-separated string.
 */
namespace Qualelio.Client.BatchProcess.QrCode.CfgConstants.App.DefaultValue.Workflow {
    public static class QrCode {
        public const string Parameters = "Rev;Url;Id;mobile";
    }
}
