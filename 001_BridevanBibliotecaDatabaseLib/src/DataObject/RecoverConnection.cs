/*
 * Decides whether a failed statement may be retried after the database link drops. TryRecover acts
 * only on two network-error messages in a desktop process with RetryOn set and Port configured.
 * The first caller opens RecoverConnectionForm on its own STA thread, drops every connection and
 * polls the server's TCP port until it answers or the form is closed. Other callers block on
 * ManualResetEvent until that poll ends. A failed recovery sets RetryOn to false, so later errors
 * are no longer recovered.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    public class RecoverConnection
    {
        private static RecoverConnection _singleton = null;
        public static object _syncRoot = new object();

        public bool RetryOn;
        public bool ConnectionStatus;
        /// <summary>
        /// Nothing in TryRecover reads this limit; polling runs until the server answers or the
        /// form closes.
        /// </summary>
        public int RetryMax = 100;
        private bool _formOpened = false;

        private static RecoverConnectionForm _form = null;
        public ManualResetEvent ManualResetEvent = new ManualResetEvent(false);

        public static RecoverConnection Instance
        {
            get
            {
                if (_singleton == null)
                    _singleton = new RecoverConnection();

                return _singleton;
            }
        }

        private RecoverConnection() { }

        public bool TryRecover(Exception oErr)
        {
            try
            {
                // Any other error returns false at once, so Execute wraps and throws it without
                // retrying.
                if (oErr.Message.IndexOf("Error reading data from the connection") < 0 && oErr.Message.IndexOf("Unable to complete network request to host") < 0)
                {
                    return false;
                }

                // Recovery is skipped inside a web request, when RetryOn is off, or when no port
                // is set.
                if (System.Web.HttpContext.Current == null && this.RetryOn && Port > 0)
                {
                    if (!_formOpened)
                    {
                        StartTryReconnect();
                        ConnectionStatus = false;
                        // Holds waiting callers until the poll below ends.
                        this.ManualResetEvent.Reset();
                        IntelliConnection.ClearAllConnection();

                        // Closing the form clears _formOpened, which ends this loop; DoEvents
                        // keeps the calling thread's messages flowing meanwhile.
                        while (!IsDataBaseServiceOpen() && _formOpened)
                        {
                            Thread.Sleep(300);
                            Application.DoEvents();
                        }

                        // Checked once more, because the loop may have ended only because the form
                        // closed.
                        if (IsDataBaseServiceOpen())
                        {
                            ConnectionStatus = true;
                        }

                        if (_formOpened)
                        {
                            // Wait until the UI thread has created the window before closing it.
                            while (_formOpened && (_form == null || !_form.IsHandleCreated))
                            {
                                Thread.Sleep(50);
                            }

                            var form = _form;
                            if (form != null && _formOpened)
                            {
                                // BeginInvoke needs the form's window handle, which is why the
                                // loop above waits for it, and it runs Close on the form's own
                                // thread.
                                form.BeginInvoke(new Action(() =>
                                {
                                    form.Close();
                                }));
                            }

                        }

                        this.ManualResetEvent.Set();
                    }

                    // The caller that ran the poll has already set the event, so only the callers
                    // that arrived while the form was open actually wait here.
                    this.ManualResetEvent.WaitOne();

                    if (!ConnectionStatus)
                    {
                        Terminate();
                    }

                    return ConnectionStatus;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return false;
        }

        /// <summary>
        /// True when a TCP connect to IpAddress and Port succeeds; any error is written to the
        /// console and reported as false.
        /// </summary>
        public static bool IsDataBaseServiceOpen()
        {
            try
            {
                var tcpClient = new TcpClient
                {
                    ReceiveTimeout = 2000,
                    SendTimeout = 2000
                };

                try
                {
                    tcpClient.Connect(IpAddress, Port);
                    return true;
                }
                finally
                {
                    tcpClient.Close();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return false;
        }

        public static string IpAddress { get; set; }
        public static int Port { get; set; }

        private void StartTryReconnect()
        {
            _formOpened = true;

            // Windows Forms needs an STA thread; Application.Run blocks until the form closes,
            // after which the flags are cleared for the polling loop.
            var thread = new Thread(() =>
            {
                _form = new RecoverConnectionForm(this);

                Application.Run(_form);

                _formOpened = false;
                _form = null;
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void Terminate()
        {
            this.RetryOn = false;
        }
    }
}
