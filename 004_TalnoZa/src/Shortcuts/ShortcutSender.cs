/*
 * Walks a WinForms control tree to route keyboard shortcuts and to toggle shortcut hints on
 * controls that implement IShortcutControl. Each method recurses into ordinary containers but
 * stops at an IShortcutControl, leaving that control's children to it. Send and Show skip hidden
 * controls. Hide visits them too, so hints are cleared even on controls that have since been
 * hidden.
 */
namespace TalnoZa.Shortcuts
{
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    public static class ShortcutSender
    {
        /// <summary>
        /// Every visible IShortcutControl found receives the same event, so more than one may react
        /// to a single key press.
        /// </summary>
        public static void Send(object sender, KeyEventArgs e, ICollection objControlsList)
        {
            foreach (Control objControl in objControlsList)
            {
                if (!objControl.Visible)
                    continue;

                if (objControl is IShortcutControl)
                    ((IShortcutControl)objControl).SolveShortcut(sender, e);
                else
                    Send(sender, e, objControl.Controls);
            }
        }

        public static void Show(Control objOwnerControl)
        {
            foreach (Control objControl in objOwnerControl.Controls)
            {
                if (!objControl.Visible)
                    continue;

                if (objControl is IShortcutControl)
                {
                    // Hints are shown only for controls whose top-left corner lies within the
                    // owner's own bounds in client coordinates; a control at a negative location,
                    // for example, is skipped.
                    var rc = new Rectangle(Point.Empty, objOwnerControl.Size);
                    if (rc.Contains(objControl.Location))
                        ((IShortcutControl)objControl).ShowShortcuts();
                }
                else
                    ShortcutSender.Show(objControl);
            }
        }

        public static void Hide(Control ownerControl)
        {
            foreach (Control objControl in ownerControl.Controls)
            {
                if (objControl is IShortcutControl)
                {
                    // Uses the same bounds test as Show, so hints are hidden only on controls that
                    // Show would have reached.
                    var rc = new Rectangle(Point.Empty, ownerControl.Size);
                    if (rc.Contains(objControl.Location))
                        ((IShortcutControl)objControl).HideShortcuts();
                }
                else
                    ShortcutSender.Hide(objControl);
            }
        }
    }
}
