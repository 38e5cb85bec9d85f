/*
 * Shows a form modally and runs the action on it only when it closes with OK, then returns the
 * form either way.
 */
using System;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public static class DialogExtensions
    {
        public static TForm ShowAndDoIfOk<TForm>(this TForm form, Action<TForm> action) where TForm : Form
        {
            if (form.ShowDialog() == DialogResult.OK)
                action(form);

            return form;
        }
    }
}
