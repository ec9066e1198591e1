using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Security.Tests
{
    /// <summary>
    /// Answers the modal boxes that the code under test opens (MessageBox and dialogs) from a
    /// WinForms timer on the test thread, so a headless run never blocks, and records their texts.
    /// By default each box is closed; an answer may instead set its DialogResult or fill it in.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };

        /// <summary>The message of each MessageBox (or the caption of each other dialog) seen.</summary>
        public readonly List<string> Messages = new List<string>();

        public Dialogs(Action<Form> answer = null)
        {
            _timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    if (answer != null)
                        answer(form);
                    else
                        form.Close();
                }
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
