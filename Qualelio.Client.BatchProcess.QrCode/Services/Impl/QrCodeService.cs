/*
 * Stamps a QR code image, and optionally a line of text, onto selected pages of a PDF, writing the
 * result to a new file whose path is returned. The public Add parses the page range and renders
 * the QR bitmap once with ZXing. It then passes a callback to PdfListProcessService.Process, which
 * reads pdfPath, writes pdfPath plus ".qrtmp", and calls back with page parameters (page number,
 * crop box, content byte, stamper). For each page in range, the private Add opens a "QR Code"
 * layer, places the image at a position taken from the crop box and the anchor, draws the text if
 * its font file exists, and closes the layer. The input file itself is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Qualelio.Client.BatchProcess.QrCode.Entities;
using Qualelio.Client.BatchProcess.Utils;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;
using Qualelio.Client.Common.Util;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class QrCodeService : IQrCodeService
    {
        #region Filds
        private const string TmpQrCodeExtension = ".qrtmp";
        private const string QrCodeLayerName = "QR Code";
        private const string QrCodeCharacterSet = "UTF-8";

        private readonly IPageRangeService _pageRangeService;

        /// <summary>
        /// Resolved from the Spring container on every access rather than cached in a field.
        /// </summary>
        private static IPdfListProcessService PdfListProcessService
        {
            get { return SpringFactoryHelper.GetObject<IPdfListProcessService>("PdfListProcessService"); }
        }

        #endregion

        #region C-tor

        public QrCodeService(IPageRangeService pageRangeService)
        {
            _pageRangeService = pageRangeService;
        }

        #endregion

        #region Public

        /// <summary>
        /// qrCodePageRange is not null-checked here and goes straight to the page range parser. The
        /// bitmap is disposed when the using block ends, so the callback may run only while Process
        /// is executing. For example, "C:\a\doc.pdf" yields "C:\a\doc.pdf.qrtmp".
        /// </summary>
        public string Add(string pdfPath, string qrCodeText, QrCodePositionParam positionParam, string qrCodePageRange)
        {
            CheckHelper.CheckNull(pdfPath, "pdfPath");
            CheckHelper.CheckNull(qrCodeText, "qrCodeText");
            CheckHelper.CheckNull(positionParam, "positionParam");

            var pageRange = _pageRangeService.Parse(qrCodePageRange);
            using (var qrCode = CreateQrCode(qrCodeText, positionParam.Width, positionParam.Height))
            {
                var tempPdf = pdfPath + TmpQrCodeExtension;

                // The lambda captures the shared bitmap, placement settings and parsed ranges, so
                // each page's call reuses one rendered QR image.
                Action<PdfListProcessServiceParam> action = (param) => Add(param, qrCode, positionParam, pageRange);
                PdfListProcessService.Process(pdfPath, tempPdf, action);
                return tempPdf;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Positions are computed for every page, but only pages inside the range get a layer.
        /// Other pages pass through untouched.
        /// </summary>
        private void Add(PdfListProcessServiceParam pdf, Bitmap qrCode, QrCodePositionParam positionParam, IList<int[]> listRange)
        {
            CheckHelper.CheckNull(pdf, "pdf");
            CheckHelper.CheckNull(qrCode, "qrCode");

            var x = GetPosX(pdf, positionParam, positionParam.PosX);
            var y = GetPosY(pdf, positionParam, positionParam.PosY);

            if (_pageRangeService.IsPageInRange(listRange, pdf.PageNumber))
            {
                var layer = CreatePdfLayer(pdf);

                // BeginLayer and EndLayer must stay paired. Both the image and the optional text
                // are drawn inside the layer, so they can be toggled together.
                pdf.PdfContent.BeginLayer(layer);
                var qrCodeImage = CreateQrCodeImage(pdf, qrCode, x, y);
                pdf.PdfContent.AddImage(qrCodeImage);

                // Text is drawn only when the text and the font path are non-blank and the font
                // file exists. Otherwise it is skipped silently and only the image is stamped.
                if (!string.IsNullOrWhiteSpace(positionParam.Text) && !string.IsNullOrWhiteSpace(positionParam.TextFontPath) && File.Exists(positionParam.TextFontPath))
                {
                    SetText(pdf, positionParam);
                }

                pdf.PdfContent.EndLayer();
            }
        }

        /// <summary>
        /// The font is embedded with Identity-H encoding so any Unicode text in the configured font
        /// can be shown. TextFontColor needs at least three components, read as red, green and
        /// blue. The text uses the same anchor as the QR image, with its own offsets.
        /// </summary>
        protected virtual void SetText(PdfListProcessServiceParam pdf, QrCodePositionParam positionParam)
        {
            var baseFont = BaseFont.CreateFont(positionParam.TextFontPath, BaseFont.IDENTITY_H, true);
            var fontColor = new BaseColor(positionParam.TextFontColor [0], positionParam.TextFontColor [1], positionParam.TextFontColor [2]);
            pdf.PdfContent.SetColorFill(fontColor);
            pdf.PdfContent.SetFontAndSize(baseFont, positionParam.TextFontSize);
            var x = GetPosX(pdf, positionParam, positionParam.TextPosX);
            var y = GetPosY(pdf, positionParam, positionParam.TextPosY);

            if (!string.IsNullOrEmpty(positionParam.Text))
            {
                pdf.PdfContent.BeginText();
                pdf.PdfContent.ShowTextAligned(Element.ALIGN_LEFT, positionParam.Text, x, y, 0);
                pdf.PdfContent.EndText();
            }
        }

        /// <summary>
        /// Right anchors measure the offset leftward from the crop box's right edge, while all
        /// other anchors measure it from the left edge. With left 0, right 595 and posX 50,
        /// TopRight gives 545 and TopLeft gives 50. The result becomes the image's lower-left
        /// corner, so a right anchor needs posX to cover the image width for the image to stay in
        /// the box.
        /// </summary>
        protected virtual float GetPosX(PdfListProcessServiceParam pdf, QrCodePositionParam positionParam, int posX)
        {
            if (positionParam.QrCodePositionAnchor == QrCodePositionAnchorType.TopRight || positionParam.QrCodePositionAnchor == QrCodePositionAnchorType.BottomRight)
            {
                return pdf.CropBox.Right - posX;
            }
            return pdf.CropBox.Left + posX;
        }

        /// <summary>
        /// Bottom anchors measure upward from the crop box bottom, and every other anchor measures
        /// downward from the top. With top 842 and posY 100, TopLeft gives 742, which is the
        /// image's bottom edge rather than its top.
        /// </summary>
        protected virtual float GetPosY(PdfListProcessServiceParam pdf, QrCodePositionParam positionParam, int posY)
        {
            if (positionParam.QrCodePositionAnchor == QrCodePositionAnchorType.BottomLeft || positionParam.QrCodePositionAnchor == QrCodePositionAnchorType.BottomRight)
            {
                return pdf.CropBox.Bottom + posY;
            }
            return pdf.CropBox.Top - posY;
        }

        /// <summary>
        /// The bitmap is re-encoded as JPEG bytes because iText builds its image from an encoded
        /// byte array. The absolute position is in PDF points and fixes the lower-left corner.
        /// </summary>
        private static iTextSharp.text.Image CreateQrCodeImage(PdfListProcessServiceParam param, Bitmap qrCode, float x, float y)
        {
            CheckHelper.CheckNull(param, "param");
            CheckHelper.CheckNull(qrCode, "qrCode");

            byte[] qrCodeBytes;
            using (var stream = new MemoryStream())
            {
                qrCode.Save(stream, ImageFormat.Jpeg);
                qrCodeBytes = stream.ToArray();
            }
            var result = iTextSharp.text.Image.GetInstance(qrCodeBytes);
            result.SetAbsolutePosition(x, y);
            return result;
        }

        /// <summary>
        /// Any exception from the first attempt triggers exactly one retry. If the second attempt
        /// fails, its exception reaches the caller.
        /// </summary>
        private static PdfLayer CreatePdfLayer(PdfListProcessServiceParam param)
        {
            CheckHelper.CheckNull(param, "param");
            try
            {
                return CreatePdfLayer(param.Stamper);
            }
            catch (Exception)
            {
                return CreatePdfLayer(param.Stamper);
            }
        }

        /// <summary>
        /// A new layer object with the same name is created on the stamper's writer for each page
        /// in range.
        /// </summary>
        private static PdfLayer CreatePdfLayer(PdfStamper stamper)
        {
            CheckHelper.CheckNull(stamper, "stamper");

            return new PdfLayer(QrCodeLayerName, stamper.Writer);
        }

        /// <summary>
        /// Width and height are pixel sizes, and the margin is one module. The UTF-8 hint lets
        /// non-ASCII text be encoded. The writer's bitmap is copied into a new Bitmap so the
        /// original can be disposed, and the caller must dispose the copy.
        /// </summary>
        private static Bitmap CreateQrCode(string qrCodeText, int width, int height)
        {
            CheckHelper.CheckNull(qrCodeText, "qrCodeText");

            var qrCodeWriter = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = {Height = height, Width = width, Margin = 1}
            };
            qrCodeWriter.Options.Hints.Add(EncodeHintType.CHARACTER_SET, QrCodeCharacterSet);

            using (var bitmap = qrCodeWriter.Write(qrCodeText))
            {
                return new Bitmap(bitmap);
            }
        }
        #endregion
    }
}
