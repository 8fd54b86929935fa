/*
 * Reads the QR code batch settings from the shared configuration service and turns the raw values
 * into typed results. These cover placement, size, text, font, the item field names, the status
 * values and the QR parameter list. Most methods pass a key straight through with a fallback.
 * Numeric lists are parsed element by element, and the anchor is parsed as an enum. Some settings
 * fall back to a local default when the value does not fit: the anchor, the text colour, the text
 * position and the valid-status list. The configuration service is looked up again on every call,
 * so no state is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Qualelio.Client.BatchProcess.QrCode.Entities;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Service;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class CfgService : ICfgService
    {
        private readonly Int32[] DefaultTextFontColor = new Int32[3];
        private readonly Int32[] DefaultTextPosition = new Int32[2];
        private const Int32 DefaultTextFontSize = 10;

        public Int32[] GetQrCodePosition()
        {
            // Each list entry is parsed with the invariant culture, and a non-numeric entry makes
            // Int32.Parse throw a FormatException. The length of the array is not checked here.
            return CommonCfgService.GetValueList("Workflow.QRCode.Position").Select(s => Int32.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        public Int32[] GetQrCodeSize()
        {
            return CommonCfgService.GetValueList("Workflow.QRCode.Size").Select(s => Int32.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        public String GetQrCodePagePath()
        {
            return CommonCfgService.GetAsString("Workflow.QRCode.PageUrl", String.Empty);
        }

        public String GetQrCodeText()
        {
            return CommonCfgService.GetAsString("Workflow.QRCode.Text", String.Empty);
        }

        public String GetQrCodeTextFontPath()
        {
            return CommonCfgService.GetAsString("Workflow.QRCode.Text.Font.Path", String.Empty);
        }

        public QrCodePositionAnchorType GetPositionAnchor()
        {
            String anchor = CommonCfgService.GetAsString("Workflow.QRCode.Position.Anchor", String.Empty);
            QrCodePositionAnchorType result;
            // The parse ignores case, so "topleft" and "TopLeft" both match. An empty value, or
            // one that matches no member, falls through to BottomRight.
            if (!String.IsNullOrEmpty(anchor)
                && Enum.TryParse(anchor, true, out result))
            {
                return result;
            }

            return QrCodePositionAnchorType.BottomRight;
        }

        public Int32 GetQrCodeTextFontSize()
        {
            return CommonCfgService.GetAsInt("Workflow.QRCode.Text.Font.Size", DefaultTextFontSize);
        }

        public Int32[] GetQrCodeTextFontColor()
        {
            Int32[] result = CommonCfgService.GetValueList("Workflow.QRCode.Text.Font.Color").Select(Int32.Parse).ToArray();
            
            // The value must have exactly three entries, such as "255;0;0". Any other count
            // returns the shared default array of three zeros.
            if (result.Length != 3)
            {
                return DefaultTextFontColor;
            }
            
            return result;
        }

        public Int32[] GetQrCodeTextPosition()
        {
            Int32[] result = CommonCfgService.GetValueList("Workflow.QRCode.Text.Position").Select(s => Int32.Parse(s)).ToArray();
           
            // The value must have exactly two entries, for an x and y pair. Any other count
            // returns the shared two-zero default.
            if (result.Length != 2)
            {
                return DefaultTextPosition;
            }

            return result;
        }

        public String GetCheckBoxQrFieldStaticName()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Field.CheckboxQR", String.Empty);
        }

        public String GetQrLinkFieldStaticName()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Field.QRLink", String.Empty);
        }

        public String GetRevisionFieldStaticName()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Field.Revision", String.Empty);
        }

        public String GetStatusFieldName()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Field.Status", String.Empty);
        }

        public String GetStatusValueApproved()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Status.Approved", String.Empty);
        }

        public String GetStatusValuePrint()
        {
            return CommonCfgService.GetAsString("Workflow.Item.Status.Print", String.Empty);
        }

        public Boolean IsQrCodeStatusEnabled()
        {
            return CommonCfgService.GetAsBool("Workflow.QRCode.Status.Enabled", true);
        }

        public IList<String> GetQrCodeStatusValidList()
        {
            var items = CommonCfgService.GetValueList("Workflow.QRCode.Status.Valid.List");
            // When no valid statuses are configured, the approved status value becomes the single
            // entry, so the list is never returned empty.
            if (items.Count == 0)
            {
                items.Add(GetStatusValueApproved());
            }

            return items;
        }

        public IList<String> GetQrCodeStatusValuePrintList()
        {
            return CommonCfgService.GetValueList("Workflow.QRCode.Status.Print");
        }

        public String[] GetQrCodeParameters()
        {
            // With the key unset, the default "Rev;Url;Id;mobile" splits into four parameters.
            String qrCodeParameters = CommonCfgService.GetAsString("Workflow.QRCode.Parameters", "Rev;Url;Id;mobile");
            // A value set explicitly to empty gives an empty array instead of the default
            // parameters.
            if(qrCodeParameters == String.Empty)
            {
                return new List<String>().ToArray();
            }
            // Because RemoveEmptyEntries is used, "Rev;;Id" gives two entries, not three.
            return qrCodeParameters.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Resolved by name from the Spring factory on every access instead of being held in a
        /// field.
        /// </summary>
        private static Qualelio.Client.Common.Service.ICfgService CommonCfgService
        {
            get { return SpringFactoryHelper.GetObject<Qualelio.Client.Common.Service.ICfgService>("CfgService"); }
        }
    }
}
