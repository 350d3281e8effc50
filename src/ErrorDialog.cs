/*
 * A resizable-free form that shows an exception's type, message and stack trace in a read-only,
 * scrollable text box, with an OK button docked below it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QNA
{
    /// <summary>
    /// 例外の型、メッセージ、スタックトレースを表示するダイアログ。
    /// </summary>
    public class ErrorDialog : Form
    {
        public ErrorDialog(Exception exception)
        {
            Text = "QNA";
            ClientSize = new Size(600, 400);

            TextBox box = new TextBox();
            box.Multiline = true;
            box.ReadOnly = true;
            box.ScrollBars = ScrollBars.Both;
            box.Dock = DockStyle.Fill;
            // The type and message come first, then a blank line, then the stack trace.
            box.Text = exception.GetType() + Environment.NewLine + exception.Message
                + Environment.NewLine + Environment.NewLine + exception.StackTrace;

            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            ok.DialogResult = DialogResult.OK;

            Controls.Add(box);
            Controls.Add(ok);
            // Enter presses OK; its DialogResult closes a modally shown dialog.
            AcceptButton = ok;
        }
    }
}
