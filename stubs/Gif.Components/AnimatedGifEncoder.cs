// Stand-in for Gif.Components.AnimatedGifEncoder (the NGif library): only the members that
// TorbeRio.PRIDEVIOInk calls. It writes the added frame as a GIF file with System.Drawing; a
// single frame has no repeat count or delay to keep. The transparent colour is not written: Mono's
// GDI+ saves it as black, so the background stays as drawn.
using System.Drawing;
using System.Drawing.Imaging;

namespace Gif.Components
{
    public class AnimatedGifEncoder
    {
        private string _file;
        private Bitmap _frame;

        public void SetRepeat(int iter)
        {
        }

        public void SetDelay(int ms)
        {
        }

        public void SetTransparent(Color c)
        {
        }

        public bool Start(string file)
        {
            _file = file;
            return file != null;
        }

        /// <summary>
        /// Keeps the frame; a single-frame GIF is written by Finish.
        /// </summary>
        public bool AddFrame(Image im)
        {
            if (im == null || _file == null)
                return false;
            _frame = new Bitmap(im);
            return true;
        }

        public bool Finish()
        {
            if (_frame == null)
                return false;
            try
            {
                _frame.Save(_file, ImageFormat.Gif);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                _frame.Dispose();
                _frame = null;
            }
        }
    }
}
