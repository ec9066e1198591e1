using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Comm.Library;

namespace LangHelper
{
    /// <summary>
    /// 界面文字：从配置文件中某一节点(&lt;节点名&gt;&lt;add key="" value=""/&gt;&lt;/节点名&gt;，位于根元素下)读取，
    /// 控件的键为“窗体名_控件名”。没有的键保留原文字。
    /// </summary>
    public class LangHelper
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        /// <summary>
        /// 读取文字，相对路径以程序目录为准
        /// </summary>
        public void InitLangHelper(string fileName, string sectionName)
        {
            _texts.Clear();
            try
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                if (!File.Exists(file))
                    return;
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                foreach (XmlElement add in doc.SelectNodes("/*/" + sectionName + "/add"))
                {
                    _texts[add.GetAttribute("key")] = add.GetAttribute("value");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("读取界面文字出错：" + fileName, ex);
            }
        }

        /// <summary>
        /// 键存在时把文字换成配置的值；返回(换后的)文字
        /// </summary>
        public string GetValueByKey(string key, ref string text)
        {
            if (_texts.TryGetValue(key, out string value))
                text = value;
            return text;
        }

        /// <summary>
        /// 按“窗体名_控件名”设置控件及其子控件的文字
        /// </summary>
        public void GetControls(string formName, Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (_texts.TryGetValue(formName + "_" + child.Name, out string value))
                    child.Text = value;
                GetControls(formName, child);
            }
        }
    }
}
