using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Comm.Controls.VCL
{
    /// <summary>
    /// 按BorderRenderStyle绘制边线的面板
    /// </summary>
    public class PanelEx : Panel
    {
        private TBorderRenderStyle _borderRenderStyle = new TBorderRenderStyle();

        /// <summary>
        /// 边框绘制样式
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TBorderRenderStyle BorderRenderStyle
        {
            get { return _borderRenderStyle; }
            set
            {
                _borderRenderStyle = value ?? new TBorderRenderStyle();
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TBorderRenderStyle style = _borderRenderStyle;
            float half = style.LineWidth / 2;
            float right = ClientSize.Width - half;
            float bottom = ClientSize.Height - half;
            using (Pen pen = new Pen(style.LineColor, style.LineWidth))
            {
                if (style.ShowTopLine)
                    e.Graphics.DrawLine(pen, 0, half, ClientSize.Width, half);
                if (style.ShowBottomLine)
                    e.Graphics.DrawLine(pen, 0, bottom, ClientSize.Width, bottom);
                if (style.ShowLeftLine)
                    e.Graphics.DrawLine(pen, half, 0, half, ClientSize.Height);
                if (style.ShowRightLine)
                    e.Graphics.DrawLine(pen, right, 0, right, ClientSize.Height);
            }
        }
    }
}
