// Stand-in for the Qualelio client's page-by-page PDF processing service (Spring "PdfListProcessService"), with iTextSharp.
using System;
using System.IO;
using iTextSharp.text.pdf;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.Common.Service
{
    public interface IPdfListProcessService
    {
        void Process(string srcPdfPath, string destPdfPath, Action<PdfListProcessServiceParam> pageAction);
    }

    public class PdfListProcessService : IPdfListProcessService
    {
        public void Process(string srcPdfPath, string destPdfPath, Action<PdfListProcessServiceParam> pageAction)
        {
            CheckHelper.CheckNull(srcPdfPath, nameof(srcPdfPath));
            CheckHelper.CheckNull(destPdfPath, nameof(destPdfPath));
            CheckHelper.CheckNull(pageAction, nameof(pageAction));

            var reader = new PdfReader(srcPdfPath);
            try
            {
                using (var stream = new FileStream(destPdfPath, FileMode.Create, FileAccess.Write))
                {
                    var stamper = new PdfStamper(reader, stream);
                    for (int pageNumber = 1; pageNumber <= reader.NumberOfPages; pageNumber++)
                    {
                        pageAction(new PdfListProcessServiceParam
                        {
                            PageNumber = pageNumber,
                            PdfContent = stamper.GetOverContent(pageNumber),
                            CropBox = reader.GetCropBox(pageNumber),
                            Stamper = stamper
                        });
                    }
                    stamper.Close();
                }
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
