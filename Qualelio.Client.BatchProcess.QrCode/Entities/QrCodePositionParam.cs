/*
 * Carries the QR code's size, position, corner anchor and caption text style as one parameter
 * object for IQrCodeService.Add.
 */
namespace Qualelio.Client.BatchProcess.QrCode.Entities {
    public class QrCodePositionParam {
        public int Height { get; set; }
        public int Width { get; set; }
        public int PosX { get; set; }
        public int PosY { get; set; }
        public string Text
        { get; set; }
        public string TextFontPath
        { get; set; }
        public int TextFontSize { get; set; }
        /// <summary>
        /// An int array, the same shape as the configured font colour that ICfgService returns.
        /// </summary>
        public int[] TextFontColor { get; set; }
        public int TextPosX { get; set; }
        public int TextPosY { get; set; }
        public QrCodePositionAnchorType QrCodePositionAnchor { get; set; }
    }
}
