/*
 * Converts documents to PDF by driving a Word automation server, started on first use and reused
 * across calls until QuitApp releases it. GetName and GetProductVersion also force the start, so
 * they show whether the office application can be launched at all. Every failure is logged and
 * becomes an empty string or a false result.
 */
using System;
using Comm.Library;
using Word = Microsoft.Office.Interop.Word;

namespace Base.HtmlToPdf
{
    /// <summary>
    /// 通过Word/WPS(注册为Word.Application的办公软件)把文档转换成PDF
    /// </summary>
    public class WpsToPdf : IHtmlToPdf
    {
        /// <summary>
        /// Shared by all calls on this instance; null means not started yet or already quit.
        /// </summary>
        private Word.Application _app = null;

        /// <summary>
        /// 办公软件，第一次使用时启动
        /// </summary>
        private Word.Application App
        {
            get
            {
                if (_app == null)
                {
                    _app = new Word.Application();
                    _app.Visible = false;
                }
                return _app;
            }
        }

        /// <summary>
        /// 办公软件的名称(小写)，无法启动时为空串
        /// </summary>
        public string GetName()
        {
            try
            {
                return App.Name.ToLower();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("获取办公软件名称失败", ex);
                return "";
            }
        }

        /// <summary>
        /// 办公软件的版本号(如16.0)，无法启动时为空串
        /// </summary>
        public string GetProductVersion()
        {
            try
            {
                return App.Version;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("获取办公软件版本失败", ex);
                return "";
            }
        }

        /// <summary>
        /// Returns true with a success message, or false with the exception text in message; the
        /// PDF is written to target.
        /// </summary>
        public bool ToPdf(string source, out string message, string target)
        {
            Word.Document doc = null;
            try
            {
                // Opened read-only and hidden, so the source file is never written back.
                doc = App.Documents.Open(source, ReadOnly: true, Visible: false);
                doc.ExportAsFixedFormat(target, Word.WdExportFormat.wdExportFormatPDF);
                message = "转换PDF成功";
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("转换PDF失败：" + source, ex);
                message = "转换PDF失败：" + ex.Message;
                return false;
            }
            finally
            {
                // Runs on success and failure alike, closing the document without saving so it
                // does not stay open in the reused application.
                if (doc != null)
                    doc.Close(Word.WdSaveOptions.wdDoNotSaveChanges);
            }
        }

        /// <summary>
        /// 关闭已启动的办公软件
        /// </summary>
        public void QuitApp()
        {
            if (_app == null)
                return;
            try
            {
                _app.Quit();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("关闭办公软件失败", ex);
            }
            // Cleared even when Quit throws, so the next App access starts a fresh instance.
            _app = null;
        }
    }
}
