// Stand-in for CFCA's PDF viewer ActiveX and its interop assemblies (AxPDFViewerLib,
// PDFViewerLib), used by QRCodePDF.NORLERIA and QRCodePDF1: a WinForms control on the
// shared viewer core (stubs/PdfViewerCore) with the members, events and event-arg fields
// those controls use.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using PdfViewerCore;
using PDFViewerLib;

namespace PDFViewerLib
{
    /// <summary>
    /// Each constructor handler relays a PdfView event as the matching Notify event and copies the
    /// handler's answer back. The returned signature goes into the signing call, and a pbAuthorized
    /// that a handler sets to false (it starts true) cancels the removal. FindKeyword keeps its
    /// hits for later GetFindResult calls, so an index always refers to the most recent search.
    /// </summary>
    public enum PDFViewerViewTypeEnum
    {
        /// <summary>签章视图(侧栏模式1)</summary>
        PVVT_SIGN = 128
    }

    public enum PDFViewerScrollBarButtonEnum
    {
        PSBT_VERTICAL = 1
    }

    /// <summary>
    /// 关键字查找结果：页码及文字框(PDF坐标，左下角为原点)
    /// </summary>
    public class FindResult
    {
        public int pageNo;
        public float x0;
        public float y0;
        public float x1;
        public float y1;
    }
}

namespace AxPDFViewerLib
{
    public class _IAxPDFViewerEvents_NotifyClickPointEvent
    {
        public float x;
        public float y;
    }

    public class _IAxPDFViewerEvents_NotifySignHashEvent
    {
        public string strSignAlg;
        public string strHashAlg;
        public string strBase64Hash;
        public bool bAttached;
        public string strUserParam;
        public string pstrRetSignature;
    }

    public class _IAxPDFViewerEvents_NotifyPreRemoveSignatureEvent
    {
        public string strSubjectDN;
        public string strCertSN;
        public bool pbAuthorized;
    }

    public class _IAxPDFViewerEvents_NotifySignatureRemovedEvent
    {
        public string strSubjectDN;
        public string strCertSN;
    }

    public delegate void _IAxPDFViewerEvents_NotifyClickPointEventHandler(object sender, _IAxPDFViewerEvents_NotifyClickPointEvent e);
    public delegate void _IAxPDFViewerEvents_NotifySignHashEventHandler(object sender, _IAxPDFViewerEvents_NotifySignHashEvent e);
    public delegate void _IAxPDFViewerEvents_NotifyPreRemoveSignatureEventHandler(object sender, _IAxPDFViewerEvents_NotifyPreRemoveSignatureEvent e);
    public delegate void _IAxPDFViewerEvents_NotifySignatureRemovedEventHandler(object sender, _IAxPDFViewerEvents_NotifySignatureRemovedEvent e);

    /// <summary>
    /// The viewer control. Positions are PDF points from the page's bottom-left corner.
    /// </summary>
    public class AxAxPDFViewer : PdfView, ISupportInitialize
    {
        private List<TextHit> _findResults = new List<TextHit>();

        public event _IAxPDFViewerEvents_NotifyClickPointEventHandler NotifyClickPoint;
        public event _IAxPDFViewerEvents_NotifySignHashEventHandler NotifySignHash;
        public event _IAxPDFViewerEvents_NotifyPreRemoveSignatureEventHandler NotifyPreRemoveSignature;
        public event _IAxPDFViewerEvents_NotifySignatureRemovedEventHandler NotifySignatureRemoved;

        public AxAxPDFViewer()
        {
            PagePointClicked += (s, e) => NotifyClickPoint?.Invoke(this, new _IAxPDFViewerEvents_NotifyClickPointEvent { x = e.X, y = e.Y });
            SignHash += (s, e) =>
            {
                var args = new _IAxPDFViewerEvents_NotifySignHashEvent { strSignAlg = e.SignAlgorithm, strHashAlg = e.HashAlgorithm, strBase64Hash = e.Hash, strUserParam = "" };
                NotifySignHash?.Invoke(this, args);
                e.Signature = args.pstrRetSignature;
            };
            SealRemoving += (s, e) =>
            {
                var args = new _IAxPDFViewerEvents_NotifyPreRemoveSignatureEvent { strSubjectDN = e.Seal.SignerSubject, strCertSN = e.Seal.SignerCertSN, pbAuthorized = true };
                NotifyPreRemoveSignature?.Invoke(this, args);
                e.Cancel = !args.pbAuthorized;
            };
            SealRemoved += (s, e) => NotifySignatureRemoved?.Invoke(this, new _IAxPDFViewerEvents_NotifySignatureRemovedEvent { strSubjectDN = e.Seal.SignerSubject, strCertSN = e.Seal.SignerCertSN });
        }

        /// <summary>
        /// Saved ActiveX state: kept, not used.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>打开本地文件，失败时抛出异常</summary>
        public void OpenLocalFile(string strFilePath)
        {
            Open(strFilePath);
        }

        public void CloseFile()
        {
            Close();
        }

        public int GetPageCount()
        {
            return PageCount;
        }

        public int GetCurrentPageNo()
        {
            return CurrentPage;
        }

        /// <summary>侧栏：0 隐藏，其它显示</summary>
        public void EnableSidebar(int nMode)
        {
            SidebarVisible = nMode != 0;
        }

        public void ToggleToolbar(bool bShow)
        {
            ToolbarVisible = bShow;
        }

        /// <summary>工具栏删除签章：0 禁止，其它允许(删除前触发NotifyPreRemoveSignature)</summary>
        public void EnableRemoveSignature(int nMode)
        {
            RemoveEnabled = nMode != 0;
        }

        /// <summary>二代KEY兼容：替身没有KEY，调用被接受</summary>
        public void CompatibleWith2ndGenerationKey(bool bCompatible)
        {
        }

        /// <summary>外部签名算法：每次签名触发NotifySignHash</summary>
        public void SetUseExternalSigner(string strSignAlg)
        {
            SignAlgorithm = strSignAlg;
        }

        public string GetLastErrorDesc()
        {
            return LastError;
        }

        /// <summary>查找关键字，返回命中个数；结果由GetFindResult(0..个数-1)取得</summary>
        public int FindKeyword(string strKeyword, bool bMatchCase)
        {
            _findResults = FindText(strKeyword, bMatchCase);
            return _findResults.Count;
        }

        public FindResult GetFindResult(int nIndex)
        {
            TextHit hit = _findResults[nIndex];
            return new FindResult { pageNo = hit.Page, x0 = hit.X0, y0 = hit.Y0, x1 = hit.X1, y1 = hit.Y1 };
        }

        /// <summary>加入签章位置(签章中心)，由SignFile_Image(0, 0, 0, ...)一次签署</summary>
        public void AddSignaturePosition(int nPageNo, float x, float y)
        {
            AddPosition(nPageNo, x, y);
        }

        /// <summary>图片签章：页码0时签署已加入的全部位置；取消签名时抛出异常</summary>
        public void SignFile_Image(int nPageNo, float x, float y, string strImageBase64)
        {
            Sign(nPageNo, x, y, Convert.FromBase64String(strImageBase64));
        }

        /// <summary>不可视签章(无图片)</summary>
        public void SignFile_KeyImage(int nPageNo, float x, float y)
        {
            Sign(nPageNo, x, y, null);
        }

        /// <summary>下一次点击页面时触发NotifyClickPoint(页面坐标)</summary>
        public void ClickToPlaceSignature(string strImageBase64)
        {
            ArmClick();
        }

        /// <summary>
        /// 骑缝章：nEdge 1 左边缘，2 右边缘；起止页为0时为全部页；fPosY为0时居中。其余参数不使用。
        /// </summary>
        public void SignCrossPageSeal(int nEdge, string strImageBase64, int nStartPage, int nEndPage, float fPosY, float fReserved1, float fReserved2, bool bReserved)
        {
            SignCrossPage(Convert.FromBase64String(strImageBase64), nStartPage, nEndPage, fPosY, nEdge == 1);
        }

        public int GetSignatureCount()
        {
            return SignatureCount;
        }

        public void RemoveLastSignature()
        {
            RemoveLast();
        }

        public void RemoveAllSignatures()
        {
            RemoveAll();
        }
    }
}
