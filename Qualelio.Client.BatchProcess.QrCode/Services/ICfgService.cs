/*
 * Exposes the plugin's configuration. It covers QR code placement, size, text and font, and the
 * page path. It also gives the field names used on items and the status values that decide which
 * items are valid or printed.
 */
using System.Collections.Generic;
using Qualelio.Client.BatchProcess.QrCode.Entities;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface ICfgService {
        int[] GetQrCodePosition();

        QrCodePositionAnchorType GetPositionAnchor();

        int[] GetQrCodeSize();

        string GetQrCodeText();

        string[] GetQrCodeParameters();

        int[] GetQrCodeTextPosition();

        string GetQrCodeTextFontPath();

        int GetQrCodeTextFontSize();

        int[] GetQrCodeTextFontColor();

        string GetQrCodePagePath();

        string GetCheckBoxQrFieldStaticName();

        string GetQrLinkFieldStaticName();

        string GetRevisionFieldStaticName();

        string GetStatusFieldName();

        string GetStatusValueApproved();

        string GetStatusValuePrint();

        /// <summary>
        /// InitDataCommand sets IsStatusFieldEnabled from this value.
        /// </summary>
        bool IsQrCodeStatusEnabled();

        IList<string> GetQrCodeStatusValidList();

        IList<string> GetQrCodeStatusValuePrintList();
    }
}
