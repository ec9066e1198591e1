// Stand-in for the text parser of iTextSharp 5 (namespace iTextSharp.text.pdf.parser), which
// iTextSharp.LGPLv2.Core lacks: only the members TorbeRio.PRIDEVIOSeal calls. It reads a page's
// content stream with the served PdfContentParser and reports each text run (Tj, TJ, ', ") with
// its text and descent line in user space. Text comes from the font's /ToUnicode CMap, else from
// its encoding (simple fonts) or as UCS2 (CJK fonts); simple fonts measure by their /Widths from
// /FirstChar. Form XObjects are not entered.
using System;
using System.Collections.Generic;
using System.Text;
using System.util;

namespace iTextSharp.text.pdf.parser
{
    public interface IRenderListener
    {
        void BeginTextBlock();
        void RenderText(TextRenderInfo renderInfo);
        void EndTextBlock();
        void RenderImage(ImageRenderInfo renderInfo);
    }

    /// <summary>
    /// Empty in this stub, unlike iTextSharp, whose ImageRenderInfo gives the image and its
    /// position; nothing in this file ever creates one.
    /// </summary>
    public class ImageRenderInfo
    {
    }

    public class LineSegment
    {
        private readonly float _x1, _y1, _x2, _y2;

        internal LineSegment(float x1, float y1, float x2, float y2)
        {
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
        }

        public RectangleJ GetBoundingRectange()
        {
            return new RectangleJ(Math.Min(_x1, _x2), Math.Min(_y1, _y2), Math.Abs(_x2 - _x1), Math.Abs(_y2 - _y1));
        }
    }

    /// <summary>
    /// Holds only the text and the descent line in this stub, whereas iTextSharp's TextRenderInfo
    /// also gives the baseline, the ascent line and the font.
    /// </summary>
    public class TextRenderInfo
    {
        private readonly string _text;
        private readonly LineSegment _descent;

        internal TextRenderInfo(string text, LineSegment descent)
        {
            _text = text;
            _descent = descent;
        }

        public string GetText()
        {
            return _text;
        }

        public LineSegment GetDescentLine()
        {
            return _descent;
        }
    }

    public static class ContentByteUtils
    {
        public static byte[] GetContentBytesForPage(PdfReader reader, int pageNum)
        {
            return reader.GetPageContent(pageNum);
        }
    }

    public class PdfContentStreamProcessor
    {
        private class State
        {
            public float[] Ctm = { 1, 0, 0, 1, 0, 0 };
            public BaseFont Font;
            public Dictionary<int, string> ToUnicode;
            public bool TwoByte;
            public float Size = 1, CharSpacing, WordSpacing, HScale = 1, Leading, Rise;
            public State Clone() { State s = (State)MemberwiseClone(); s.Ctm = (float[])Ctm.Clone(); return s; }
        }

        private readonly IRenderListener _listener;
        private readonly Stack<State> _stack = new Stack<State>();
        private State _gs;
        private float[] _tm, _tlm;
        private PdfDictionary _resources;

        public PdfContentStreamProcessor(IRenderListener listener)
        {
            _listener = listener;
        }

        public void ProcessContent(byte[] contentBytes, PdfDictionary resources)
        {
            _resources = resources;
            _gs = new State();
            _stack.Clear();
            _tm = _tlm = Identity();
            PdfContentParser parser = new PdfContentParser(new PrTokeniser(contentBytes));
            List<PdfObject> ops = new List<PdfObject>();
            while (parser.Parse(ops).Count > 0)
            {
                Invoke(ops[ops.Count - 1].ToString(), ops);
            }
        }

        private static float[] Identity() { return new float[] { 1, 0, 0, 1, 0, 0 }; }

        private static float F(List<PdfObject> ops, int i) { return ((PdfNumber)ops[i]).FloatValue; }

        /// <summary>Product a x b of two PDF matrices [a b c d e f].</summary>
        private static float[] Mul(float[] a, float[] b)
        {
            return new float[]
            {
                a[0] * b[0] + a[1] * b[2], a[0] * b[1] + a[1] * b[3],
                a[2] * b[0] + a[3] * b[2], a[2] * b[1] + a[3] * b[3],
                a[4] * b[0] + a[5] * b[2] + b[4], a[4] * b[1] + a[5] * b[3] + b[5]
            };
        }

        private void MoveLine(float tx, float ty)
        {
            _tlm = Mul(new float[] { 1, 0, 0, 1, tx, ty }, _tlm);
            _tm = _tlm;
        }

        /// <summary>
        /// Operators not listed here, including Do, are ignored, so RenderImage is never called,
        /// unlike iTextSharp, which reports each image XObject through it.
        /// </summary>
        private void Invoke(string op, List<PdfObject> ops)
        {
            switch (op)
            {
                case "q": _stack.Push(_gs.Clone()); break;
                case "Q": if (_stack.Count > 0) _gs = _stack.Pop(); break;
                case "cm": _gs.Ctm = Mul(new float[] { F(ops, 0), F(ops, 1), F(ops, 2), F(ops, 3), F(ops, 4), F(ops, 5) }, _gs.Ctm); break;
                case "BT": _tm = _tlm = Identity(); _listener.BeginTextBlock(); break;
                case "ET": _listener.EndTextBlock(); break;
                case "Tc": _gs.CharSpacing = F(ops, 0); break;
                case "Tw": _gs.WordSpacing = F(ops, 0); break;
                case "Tz": _gs.HScale = F(ops, 0) / 100f; break;
                case "TL": _gs.Leading = F(ops, 0); break;
                case "Ts": _gs.Rise = F(ops, 0); break;
                case "Tf": SetFont((PdfName)ops[0], F(ops, 1)); break;
                case "Td": MoveLine(F(ops, 0), F(ops, 1)); break;
                case "TD": _gs.Leading = -F(ops, 1); MoveLine(F(ops, 0), F(ops, 1)); break;
                case "Tm": _tlm = _tm = new float[] { F(ops, 0), F(ops, 1), F(ops, 2), F(ops, 3), F(ops, 4), F(ops, 5) }; break;
                case "T*": MoveLine(0, -_gs.Leading); break;
                case "Tj": Show((PdfString)ops[0]); break;
                case "'": MoveLine(0, -_gs.Leading); Show((PdfString)ops[0]); break;
                case "\"": _gs.WordSpacing = F(ops, 0); _gs.CharSpacing = F(ops, 1); MoveLine(0, -_gs.Leading); Show((PdfString)ops[2]); break;
                case "TJ":
                    foreach (PdfObject o in ((PdfArray)ops[0]).ArrayList)
                    {
                        if (o is PdfString)
                            Show((PdfString)o);
                        else if (o is PdfNumber)
                            Advance(-((PdfNumber)o).FloatValue / 1000f * _gs.Size * _gs.HScale);
                    }
                    break;
            }
        }

        private void SetFont(PdfName name, float size)
        {
            _gs.Size = size;
            _gs.Font = null;
            _gs.ToUnicode = null;
            PdfDictionary fonts = _resources == null ? null : _resources.GetAsDict(PdfName.Font);
            PrIndirectReference fontRef = fonts == null ? null : fonts.Get(name) as PrIndirectReference;
            if (fontRef == null)
                return;
            PdfDictionary fontDict = (PdfDictionary)PdfReader.GetPdfObject(fontRef);
            _gs.TwoByte = PdfName.Type0.Equals(fontDict.GetAsName(PdfName.Subtype));
            _gs.Font = BaseFont.CreateFont(fontRef);
            _gs.ToUnicode = ReadToUnicode(fontDict.GetAsStream(PdfName.Tounicode) as PrStream);
        }

        /// <summary>The texts of the character codes in a /ToUnicode CMap (bfchar, bfrange); null without one.</summary>
        private static Dictionary<int, string> ReadToUnicode(PrStream cmap)
        {
            if (cmap == null)
                return null;
            Dictionary<int, string> map = new Dictionary<int, string>();
            PdfContentParser parser = new PdfContentParser(new PrTokeniser(PdfReader.GetStreamBytes(cmap)));
            List<PdfObject> ops = new List<PdfObject>();
            while (parser.Parse(ops).Count > 0)
            {
                string op = ops[ops.Count - 1].ToString();
                for (int i = 0; op == "endbfchar" && i + 2 < ops.Count; i += 2)
                    map[Code(ops[i])] = Text(ops[i + 1], 0);
                for (int i = 0; op == "endbfrange" && i + 3 < ops.Count; i += 3)
                    for (int c = Code(ops[i]), n = 0; c <= Code(ops[i + 1]); c++, n++)
                        map[c] = ops[i + 2] is PdfArray ? Text(((PdfArray)ops[i + 2])[n], 0) : Text(ops[i + 2], n);
            }
            return map;
        }

        private static int Code(PdfObject s)
        {
            int code = 0;
            foreach (byte b in ((PdfString)s).GetOriginalBytes())
                code = (code << 8) | b;
            return code;
        }

        /// <summary>The UTF-16BE text of a CMap string, its last character moved on by n (bfrange).</summary>
        private static string Text(PdfObject s, int n)
        {
            string t = Encoding.BigEndianUnicode.GetString(((PdfString)s).GetOriginalBytes());
            return t.Substring(0, t.Length - 1) + (char)(t[t.Length - 1] + n);
        }

        private void Advance(float tx)
        {
            _tm = Mul(new float[] { 1, 0, 0, 1, tx, 0 }, _tm);
        }

        private void Show(PdfString s)
        {
            byte[] b = s.GetOriginalBytes();
            StringBuilder text = new StringBuilder();
            float width = 0;
            int step = _gs.TwoByte ? 2 : 1;
            for (int i = 0; i + step <= b.Length; i += step)
            {
                int code = _gs.TwoByte ? (b[i] << 8) | b[i + 1] : b[i];
                string c = ((char)code).ToString();
                if (_gs.ToUnicode != null && _gs.ToUnicode.ContainsKey(code))
                    c = _gs.ToUnicode[code];
                else if (!_gs.TwoByte && _gs.Font != null && _gs.Font.UnicodeDifferences != null && _gs.Font.UnicodeDifferences[code] != 0)
                    c = _gs.Font.UnicodeDifferences[code].ToString();
                text.Append(c);
                float w = _gs.Font == null ? 0 : (_gs.TwoByte ? _gs.Font.GetWidth(c) : _gs.Font.Widths[code]) / 1000f * _gs.Size;
                width += (w + _gs.CharSpacing + (code == 32 && step == 1 ? _gs.WordSpacing : 0)) * _gs.HScale;
            }
            float descent = (_gs.Font == null ? 0 : _gs.Font.GetFontDescriptor(BaseFont.DESCENT, _gs.Size)) + _gs.Rise;
            float[] m = Mul(_tm, _gs.Ctm);
            LineSegment line = new LineSegment(
                m[4] + descent * m[2], m[5] + descent * m[3],
                m[4] + width * m[0] + descent * m[2], m[5] + width * m[1] + descent * m[3]);
            _listener.RenderText(new TextRenderInfo(text.ToString(), line));
            Advance(width);
        }
    }
}
