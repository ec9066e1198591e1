// Stand-in for Aspose.Words.Drawing: an inline picture (Shape) holding its image bytes.
using System.IO;

namespace Aspose.Words.Drawing
{
    public class Shape : Node
    {
        public override NodeType NodeType => NodeType.Shape;

        public ImageData ImageData { get; private set; } = new ImageData();

        public bool IsImage => ImageData.ImageBytes != null;

        /// <summary>
        /// Size in points.
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        internal override void CopyParts(bool children)
        {
            ImageData = new ImageData { ImageBytes = ImageData.ImageBytes };
        }
    }

    public class ImageData
    {
        public byte[] ImageBytes { get; set; }

        /// <summary>
        /// Takes the whole stream's content as the new image.
        /// </summary>
        public void SetImage(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            if (stream.CanSeek)
                stream.Position = 0;
            stream.CopyTo(ms);
            ImageBytes = ms.ToArray();
        }
    }
}
