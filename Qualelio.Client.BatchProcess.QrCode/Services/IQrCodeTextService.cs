/*
 * Builds the text to encode in an item's QR code.
 */
using Qualelio.Client.Common.Entity;

namespace Qualelio.Client.BatchProcess.QrCode.Services {
    public interface IQrCodeTextService {
        string CreateQrCodeText(ILibraryItem item);
    }
}
