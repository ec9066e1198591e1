// Stand-in for Gif.Components.AnimatedGifEncoder (the NGif library): only the members that
// TorbeRio.PRIDEVIOInk calls. It writes the added frame as a GIF file with System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;

namespace Gif.Components
{
    public class AnimatedGifEncoder
    {
        private string _file;
        private Bitmap _frame;
        private Color _transparent = Color.Empty;
        private int _repeat = -1;
        private int _delay;

        public void SetRepeat(int iter)
        {
            _repeat = iter;
        }

        public void SetDelay(int ms)
        {
            _delay = ms;
        }

        public void SetTransparent(Color c)
        {
            _transparent = c;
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
            if (!_transparent.IsEmpty)
                _frame.MakeTransparent(_transparent);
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
