/*
 * Creates one shared LangHelper on first access, initialised from PDF.config under the QRCodePDF1
 * key, and returns that instance afterwards.
 */
namespace QRCodePDF1
{
    public class Consts
    {
        private static LangHelper.LangHelper _LangHelper = null;
        public static LangHelper.LangHelper LangHelper
        {
            get
            {
                if (_LangHelper == null)
                {
                    _LangHelper = new LangHelper.LangHelper();
                    _LangHelper.InitLangHelper("PDF.config", "QRCodePDF1");
                }
                return _LangHelper;
            }
        }
    }
}
