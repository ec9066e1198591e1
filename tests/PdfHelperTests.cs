/*
 * Checks PdfHelper's ID lookups against PDF.config in the application startup folder. An unknown
 * ID gives null from both the type lookup and control creation, and every type listed in that file
 * is found with the same ClassName.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Comm.Library.XML;
using PDF.Helper;
using PDF.Helper.Model;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// PDF.config lookups and control creation through PdfHelper.
    /// </summary>
    public class PdfHelperTests
    {
        [Fact]
        public void UnknownIdGivesNoTypeAndNoControl()
        {
            Assert.Null(PdfHelper.GetPDFTypeInfo("no-such-id"));
            Assert.Null(PdfHelper.GetPDF("no-such-id"));
        }

        [Fact]
        public void EachShippedTypeIsFoundById()
        {
            // The file is read directly under its pdfList root, so the test covers whichever types
            // the file lists.
            List<PDFTypeInfo> shipped = XmlSerializerHelper.DeserializerFromFile<List<PDFTypeInfo>>(Path.Combine(Application.StartupPath, "PDF.config"), "pdfList");
            foreach (PDFTypeInfo type in shipped)
            {
                Assert.Equal(type.ClassName, PdfHelper.GetPDFTypeInfo(type.Id).ClassName);
            }
        }
    }
}
