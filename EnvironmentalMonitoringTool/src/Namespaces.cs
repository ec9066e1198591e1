namespace EnvironmentalMonitoringTool.Control
{
    /// <summary>
    /// 环境检测的控件(EnvironmentalMonitoringTool.Control)
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace EnvironmentalMonitoringTool.Model
{
    /// <summary>
    /// 环境检测的模型(EnvironmentalMonitoringTool.Model)
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
