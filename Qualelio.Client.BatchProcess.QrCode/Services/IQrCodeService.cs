/*
 * Adds QR text to a PDF at a given position and page range and returns a string.
 */
using Qualelio.Client.BatchProcess.QrCode.Entities;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface IQrCodeService {
        string Add(string pdfPath, string qrCodeText, QrCodePositionParam positionParam, string qrCodePageRange);
    }
}
