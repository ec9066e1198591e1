namespace Comm.Controls
{
    /// <summary>
    /// 公共控件(Comm.Controls)
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Comm.Controls.Alert
{
    /// <summary>
    /// 公共提示控件(Comm.Controls.Alert)
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
