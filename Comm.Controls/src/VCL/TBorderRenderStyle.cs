using System.ComponentModel;
using System.Drawing;

namespace Comm.Controls.VCL
{
    /// <summary>
    /// 边框绘制样式：线的颜色、宽度及显示哪几条边
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TBorderRenderStyle
    {
        /// <summary>
        /// 线的颜色
        /// </summary>
        public Color LineColor { get; set; } = SystemColors.ControlDark;

        /// <summary>
        /// 线的宽度
        /// </summary>
        public float LineWidth { get; set; } = 1F;

        /// <summary>
        /// 显示上边
        /// </summary>
        public bool ShowTopLine { get; set; } = true;

        /// <summary>
        /// 显示下边
        /// </summary>
        public bool ShowBottomLine { get; set; } = true;

        /// <summary>
        /// 显示左边
        /// </summary>
        public bool ShowLeftLine { get; set; } = true;

        /// <summary>
        /// 显示右边
        /// </summary>
        public bool ShowRightLine { get; set; } = true;
    }
}
