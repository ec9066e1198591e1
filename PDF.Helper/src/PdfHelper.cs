/*
 * Builds signature components (IPdf) from a config file in the program folder. GetPDFTypeInfo
 * looks up the entry for an ID, and GetPDF loads that entry's assembly from the startup folder,
 * creates the named class and initializes it. Every failure gives back null, and load and
 * initialization errors are written to the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Comm.Library;
using Comm.Library.XML;
using PDF.Helper.Model;
using PDF.Interface;

namespace PDF.Helper
{
    /// <summary>
    /// 按PDF.config(程序目录下)创建签章组件
    /// </summary>
    public class PdfHelper
    {
        private const string PDFConfigFileName = "PDF.config";

        /// <summary>
        /// Filled on the first lookup and kept for the life of the process, so later edits to the
        /// config file are not seen.
        /// </summary>
        private static List<PDFTypeInfo> _pdfTypeList;

        /// <summary>
        /// 创建并初始化组件类型ID对应的签章组件，ID未知或组件无法启动时返回null
        /// </summary>
        public static IPdf GetPDF(string pdfTypeId)
        {
            PDFTypeInfo typeInfo = GetPDFTypeInfo(pdfTypeId);
            if (typeInfo == null)
                return null;
            try
            {
                // AssemblyFile is relative to the startup folder. A missing or unloadable file
                // throws, and the catch below handles it.
                Assembly assembly = Assembly.LoadFrom(Path.Combine(Application.StartupPath, typeInfo.AssemblyFile));
                IPdf pdf = assembly.CreateInstance(typeInfo.ClassName) as IPdf;
                // If the class is not found or does not implement IPdf, null comes back without a
                // log entry.
                if (pdf == null)
                    return null;
                pdf.InitializePdfComponent();
                if (pdf.IsInitSuccess)
                    return pdf;
                LogHelper.WriteLog("签章组件初始化失败：" + pdf.GetLastErrorMsg());
                // A component that failed to initialize has its control disposed before null is
                // returned.
                pdf.Control.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("创建签章组件失败：" + typeInfo.AssemblyFile, ex);
            }
            return null;
        }

        /// <summary>
        /// 组件类型信息，ID未知时返回null
        /// </summary>
        public static PDFTypeInfo GetPDFTypeInfo(string pdfTypeId)
        {
            if (_pdfTypeList == null)
            {
                string file = Path.Combine(Application.StartupPath, PDFConfigFileName);
                // If the file is absent, the cache becomes an empty list, so every ID returns null
                // until restart.
                _pdfTypeList = File.Exists(file) ? XmlSerializerHelper.DeserializerFromFile<List<PDFTypeInfo>>(file, "pdfList") : new List<PDFTypeInfo>();
            }
            // Matches by exact, case-sensitive string equality; if several entries match, the
            // first one wins.
            return _pdfTypeList.Find(t => t.Id == pdfTypeId);
        }
    }
}
