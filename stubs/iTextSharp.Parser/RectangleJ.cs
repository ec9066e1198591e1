// Stand-in for System.util.RectangleJ of iTextSharp 5, which iTextSharp.LGPLv2.Core lacks:
// a rectangle in PDF user space (X, Y is the lower-left corner).
namespace System.util
{
    public class RectangleJ
    {
        public RectangleJ(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// Grows this rectangle to the union with r.
        /// </summary>
        public void Add(RectangleJ r)
        {
            float x1 = Math.Min(X, r.X), y1 = Math.Min(Y, r.Y);
            float x2 = Math.Max(X + Width, r.X + r.Width), y2 = Math.Max(Y + Height, r.Y + r.Height);
            X = x1;
            Y = y1;
            Width = x2 - x1;
            Height = y2 - y1;
        }
    }
}
