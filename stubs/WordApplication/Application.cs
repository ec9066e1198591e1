// Stand-in for the Word/WPS automation host (Word.Application and its Documents), with only the
// members Base.HtmlToPdf.WpsToPdf calls. It plays Word 16.0; a document is exported to PDF for
// real by Debian's LibreOffice (soffice --headless --convert-to pdf).
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Export formats of Document.ExportAsFixedFormat.</summary>
    public enum WdExportFormat
    {
        wdExportFormatPDF = 17
    }

    /// <summary>What Document.Close does with changes.</summary>
    public enum WdSaveOptions
    {
        wdDoNotSaveChanges = 0
    }

    /// <summary>The office application.</summary>
    public class Application
    {
        public Application()
        {
            Documents = new Documents();
        }

        public string Name
        {
            get { return "Microsoft Word"; }
        }

        public string Version
        {
            get { return "16.0"; }
        }

        public bool Visible { get; set; }

        public Documents Documents { get; private set; }

        /// <summary>Closes the application; the stand-in holds no process between conversions.</summary>
        public void Quit()
        {
        }
    }

    /// <summary>The open documents.</summary>
    public class Documents
    {
        public Document Open(object FileName, object ReadOnly = null, object Visible = null)
        {
            string path = Path.GetFullPath((string)FileName);
            if (!File.Exists(path))
                throw new COMException("Sorry, we couldn't find your file: " + path);
            return new Document(path);
        }
    }

    /// <summary>An open document.</summary>
    public class Document
    {
        private readonly string _fullName;

        internal Document(string fullName)
        {
            _fullName = fullName;
        }

        /// <summary>Writes the document as PDF to OutputFileName (LibreOffice does the conversion).</summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat)
        {
            string outDir = Path.Combine(Path.GetTempPath(), "wordstub-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outDir);
            try
            {
                ProcessStartInfo info = new ProcessStartInfo("soffice")
                {
                    Arguments = "--headless --norestore \"-env:UserInstallation=file://" + outDir + "/profile\" --convert-to pdf --outdir \""
                        + outDir + "\" \"" + _fullName + "\"",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process p = Process.Start(info))
                {
                    string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                    if (!p.WaitForExit(180000))
                    {
                        p.Kill();
                        throw new COMException("PDF export timed out");
                    }
                    string pdf = Path.Combine(outDir, Path.GetFileNameWithoutExtension(_fullName) + ".pdf");
                    if (!File.Exists(pdf))
                        throw new COMException("PDF export failed: " + output.Trim());
                    if (File.Exists(OutputFileName))
                        File.Delete(OutputFileName);
                    File.Move(pdf, OutputFileName);
                }
            }
            finally
            {
                Directory.Delete(outDir, true);
            }
        }

        /// <summary>Closes the document; the stand-in never changes it.</summary>
        public void Close(object SaveChanges = null)
        {
        }
    }
}
