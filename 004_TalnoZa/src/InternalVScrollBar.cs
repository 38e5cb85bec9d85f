/*
 * A vertical scroll bar that takes over the Up, Down, PageUp, PageDown and Enter keys. When one of
 * them arrives as a key-down message, it raises the matching event and keeps the message from the
 * base class, so the bar's own keyboard scrolling never happens for those keys. Every other
 * message, including other keys and mouse input, goes to VScrollBar unchanged. An owning control
 * subscribes to the events and decides itself how to scroll or confirm.
 */
using System.Windows.Forms;

namespace TalnoZa
{
    /// <summary>
    /// Componente de scroll interno usado pelos demais.
    /// Atua de forma silenciosa sendo apenas o coração dos scrolls dos componentes.
    /// </summary>
    public class InternalVScrollBar : VScrollBar
    {

        /// <summary>
        /// Evento usado quando a tecla up é pressionada
        /// </summary>
        public event System.EventHandler KeyUpPressed;

        /// <summary>
        /// Evento usado quando a tecla down é pressionada
        /// </summary>
        public event System.EventHandler KeyDownPressed;

        /// <summary>
        /// Evento usado quando a tecla pageup é pressionada
        /// </summary>
        public event System.EventHandler KeyPageUpPressed;

        /// <summary>
        /// Evento usado quando a tecla pagedown é pressionada
        /// </summary>
        public event System.EventHandler KeyPageDownPressed;

        /// <summary>
        /// Evento usado quando a tecla enter é pressionada
        /// </summary>
        public event System.EventHandler KeyEnterPressed;

        /// <summary>
        /// Runs for every window message the bar receives; only key-down messages are examined.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Set once this override has handled the message; it decides whether base.WndProc runs
            // at the end.
            bool blnTrap = false;
            Win32.WindowMessages Msg = (Win32.WindowMessages)m.Msg;
            if (Msg == Win32.WindowMessages.WM_KEYDOWN)
            {
                // For a key-down message WParam holds the virtual-key code, which is cast to Keys
                // to choose the case.
                switch ((System.Windows.Forms.Keys)(int)m.WParam)
                {
                    case System.Windows.Forms.Keys.Up:
                        if (KeyUpPressed != null)
                        {
                            //dispara o evento
                            KeyUpPressed(this, System.EventArgs.Empty);
                        }
                        // The key is swallowed even when no handler is attached, so pressing Up on
                        // a bar with no subscriber does nothing at all.
                        blnTrap = true;
                        break;
                    case System.Windows.Forms.Keys.Down:
                        if (KeyDownPressed != null)
                        {
                            //dispara o evento
                            KeyDownPressed(this, System.EventArgs.Empty);
                        }
                        blnTrap = true;
                        break;
                    case System.Windows.Forms.Keys.PageUp:
                        if (KeyPageUpPressed != null)
                        {
                            //dispara o evento
                            KeyPageUpPressed(this, System.EventArgs.Empty);
                        }
                        blnTrap = true;
                        break;
                    case System.Windows.Forms.Keys.PageDown:
                        if (KeyPageDownPressed != null)
                        {
                            //dispara o evento
                            KeyPageDownPressed(this, System.EventArgs.Empty);
                        }
                        blnTrap = true;
                        break;
                    case System.Windows.Forms.Keys.Enter:
                        if (KeyEnterPressed != null)
                        {
                            //dispara o evento
                            KeyEnterPressed(this, System.EventArgs.Empty);
                        }
                        blnTrap = true;
                        break;

                }
            }

            // Only untrapped messages reach VScrollBar. If trapped keys were passed on as well,
            // the bar would change its own Value in addition to raising the event.
            if (!blnTrap)
                base.WndProc(ref m);
        }

    }
}
