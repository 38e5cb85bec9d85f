using System.Windows.Forms;
using Exceptionless;

namespace System.Windows.Forms
{
    public static class ControlExtensions
    {
        public static void GotoNextControlOnEnterKey(this Control control)
        {
            // Declara o método anônimo utilizado como controle do evento.
            Func<object, KeyEventArgs, bool> keyDown = delegate (object sender, KeyEventArgs args)
            {
                if (args.KeyValue == 13)
                    control.GotoNextControl();

                return true;
            };

            control.KeyDown += delegate(object sender, KeyEventArgs args)
            {
                keyDown(sender, args);
            };
        }

        public static void GotoNextControl(this Control control)
        {
            // O evento não consegue ser executado sem usar delegates e o 'Exceptionless' ignora exceções por explicação desconhecida.
            try
            {
                // BeginInvoke posts the move to the message queue, so it runs after the current
                // key event finishes; it throws if the control has no handle yet.
                control?.BeginInvoke(new Action(() =>
                {
                    Application.DoEvents();
                    // Moves forward in tab order, only to tab-stop controls, descending into
                    // nested containers and wrapping past the last control.
                    control.FindForm()?.SelectNextControl(control, true, true, true, true);
                }));
            }
            catch (Exception ex)
            {
                ExceptionlessClient.Default.SubmitException(ex);
            }
        }

        public static void GotoPriorControl(this Control control)
        {
            // O evento não consegue ser executado sem usar delegates e o 'Exceptionless' ignora exceções por explicação desconhecida.
            try
            {
                control?.BeginInvoke(new Action(() =>
                {
                    Application.DoEvents();
                    // The same as GotoNextControl but with forward set to false, so focus moves
                    // back in tab order.
                    control.FindForm()?.SelectNextControl(control, false, true, true, true);
                }));
            }
            catch (Exception ex)
            {
                ExceptionlessClient.Default.SubmitException(ex);
            }
        }
    }
}
