// Stand-in for the Qualelio client framework's per-page PDF processing context and named (lookup) field values.
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Qualelio.Client.Common.Entity
{
    public class PdfListProcessServiceParam
    {
        public int PageNumber { get; set; }
        public PdfContentByte PdfContent { get; set; }
        public Rectangle CropBox { get; set; }
        public PdfStamper Stamper { get; set; }
    }

    public class NamedObject
    {
        public NamedObject(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public static NamedObject Create(ITargetAttr targetAttr)
        {
            Util.CheckHelper.CheckNull(targetAttr, nameof(targetAttr));
            return new NamedObject(targetAttr.Value);
        }
    }
}
