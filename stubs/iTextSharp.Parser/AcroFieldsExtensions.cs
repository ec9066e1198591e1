// Stand-in for AcroFields.ClearSignatureField of iTextSharp 5, which iTextSharp.LGPLv2.Core
// lacks: called by QuaneRia.AdobeSeal to empty a signature field before removing it.
namespace iTextSharp.text.pdf
{
    public static class AcroFieldsExtensions
    {
        /// <summary>
        /// Removes the signature value and appearance of a signed field, leaving an empty,
        /// printable signature field. False when name is not a signature.
        /// </summary>
        public static bool ClearSignatureField(this AcroFields fields, string name)
        {
            if (!fields.GetSignatureNames().Contains(name))
                return false;
            AcroFields.Item sig = fields.GetFieldItem(name);
            sig.MarkUsed(fields, AcroFields.Item.WRITE_VALUE | AcroFields.Item.WRITE_WIDGET);
            for (int k = 0; k < sig.Size; ++k)
            {
                foreach (PdfDictionary dic in new[] { sig.GetMerged(k), sig.GetWidget(k), sig.GetValue(k) })
                {
                    foreach (PdfName key in new[] { PdfName.Ap, PdfName.As, PdfName.V, PdfName.Dv, PdfName.Sv, PdfName.Ff })
                        dic.Remove(key);
                    dic.Put(PdfName.F, new PdfNumber(PdfAnnotation.FLAGS_PRINT));
                }
            }
            return true;
        }
    }
}
