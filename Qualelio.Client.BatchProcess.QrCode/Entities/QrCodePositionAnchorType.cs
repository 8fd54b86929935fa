/*
 * Lists four anchor corners numbered from one, so zero matches none.
 */
namespace Qualelio.Client.BatchProcess.QrCode.Entities {
    public enum QrCodePositionAnchorType {
        TopLeft = 1,

        TopRight,

        BottomLeft,

        BottomRight
    }
}
