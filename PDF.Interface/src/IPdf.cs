using System.Windows.Forms;

namespace PDF.Interface
{
    /// <summary>
    /// PDF签章组件接口：每种签章控件实现一个，由PDF.config配置，PdfHelper创建
    /// </summary>
    public interface IPdf
    {
        /// <summary>
        /// 组件类型名称
        /// </summary>
        string PdfType();

        /// <summary>
        /// 初始化组件
        /// </summary>
        void InitializePdfComponent();

        /// <summary>
        /// 是否初始化成功
        /// </summary>
        bool IsInitSuccess { get; }

        /// <summary>
        /// 承载组件的控件
        /// </summary>
        UserControl Control { get; }

        DockStyle Dock { get; set; }

        /// <summary>
        /// 是否已打开文档
        /// </summary>
        bool IsOpening { get; }

        /// <summary>
        /// 视图
        /// </summary>
        int ShowView { get; set; }

        /// <summary>
        /// 滚动条按钮
        /// </summary>
        int ShowScrollBarButton { get; set; }

        /// <summary>
        /// 工具栏
        /// </summary>
        bool ShowToolBar { get; set; }

        /// <summary>
        /// 默认菜单
        /// </summary>
        bool ShowDefMenu { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        int CurrPage { get; set; }

        /// <summary>
        /// 页数
        /// </summary>
        int PageCount { get; }

        /// <summary>
        /// 打开文档
        /// </summary>
        bool LoadFile(string filename);

        /// <summary>
        /// 当前文档路径
        /// </summary>
        string PathName { get; }

        /// <summary>
        /// 骑缝章
        /// </summary>
        bool AddQiFengSeal();

        /// <summary>
        /// 盖章
        /// </summary>
        bool AddSeal();

        bool AddSeal(string picFilePath, string pwd, string position);

        int AddSeal(int sealStartNo, string pwd, string pages, int mode, string pos, string area);

        int AddSeal(int startPageNo, int endPageNo, int index, string pwd, int mode, string pos, string area);

        /// <summary>
        /// 另存为
        /// </summary>
        bool SaveAs(string filename);

        /// <summary>
        /// 关闭文档
        /// </summary>
        bool CloseDoc(int closeType);

        /// <summary>
        /// 是否已签章
        /// </summary>
        bool IsHaveSigned { get; }

        /// <summary>
        /// 签章个数
        /// </summary>
        int SignatureCount();

        /// <summary>
        /// 签章信息
        /// </summary>
        string SignatureItem(int index);

        /// <summary>
        /// 签章证书主题
        /// </summary>
        string SignatureItemSubject(int index);

        /// <summary>
        /// 是否有有效的KEY
        /// </summary>
        bool HasValidKey();

        /// <summary>
        /// 上一次错误信息
        /// </summary>
        string GetLastErrorMsg();

        /// <summary>
        /// 最后一个签章的坐标
        /// </summary>
        string GetLastSignatureCoordinate();

        /// <summary>
        /// 水印
        /// </summary>
        bool AddWaterMark(string text, int nstrok, int fontSize, int rotate, bool back, int x, int y);

        /// <summary>
        /// 签章是否显示时间
        /// </summary>
        void SetSignatureWithTimeVisible(bool visible);

        /// <summary>
        /// 添加签章后
        /// </summary>
        event ControlEventHandler OnAddSignature;

        /// <summary>
        /// 删除签章后
        /// </summary>
        event ControlEventHandler OnDelSignature;
    }
}
