/*
 * Asks for a date range and, on load, moves the end date to the day before today when it is today
 * or later, or before the start date. Setters clamp to the picker's range and getters drop the
 * time of day. With GetDateFromInternet, today is read from the Date header of a web response,
 * falling back to the local clock.
 */
using System;
using System.Configuration;
using System.Net;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.UI.Features.Shared
{
    /// <summary>
    /// Pede um período (data inicial e final). A data final sugerida é a véspera de hoje; com
    /// GetDateFromInternet, "hoje" é a data informada pelo servidor do SNGPC (cabeçalho Date da
    /// resposta), e não o relógio deste computador.
    /// </summary>
    public partial class DlgDateSelection : Form
    {
        public DlgDateSelection()
        {
            InitializeComponent();
        }

        public bool GetDateFromInternet { get; set; }

        public DateTime StartDate
        {
            get { return dtpStartDate.Value.Date; }
            set { dtpStartDate.Value = Clamp(value); }
        }

        public DateTime EndDate
        {
            get { return dtpEndDate.Value.Date; }
            set { dtpEndDate.Value = Clamp(value); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs on load, so GetDateFromInternet, StartDate and EndDate must be set before the
            // form is shown.
            var today = GetDateFromInternet ? GetInternetDate() : DateTime.Now.Date;
            // Example: start day 1, end day 20, today day 15 gives end day 14; end day 10 with
            // start day 12 also becomes day 14.
            if (EndDate >= today || EndDate < StartDate)
                EndDate = today.AddDays(-1);
        }

        /// <summary>
        /// DateTimePicker.Value throws outside its minimum and maximum, so for example
        /// DateTime.MinValue becomes DateTimePicker.MinimumDateTime.
        /// </summary>
        private static DateTime Clamp(DateTime value)
        {
            if (value < DateTimePicker.MinimumDateTime) return DateTimePicker.MinimumDateTime;
            if (value > DateTimePicker.MaximumDateTime) return DateTimePicker.MaximumDateTime;
            return value;
        }

        private static DateTime GetInternetDate()
        {
            HttpWebResponse response = null;
            try
            {
                var request = WebRequest.Create(ConfigurationManager.AppSettings["Caldazo.Psicotropicos.Lib.br.gov.anvisa.sngpc.sngpc"]);
                // Loading can wait up to this 5000 ms before falling back to the local clock.
                request.Timeout = 5000;
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // An error status still carries a response whose Date header is used; other
                // failures leave response null.
                response = ex.Response as HttpWebResponse;
            }
            catch (Exception)
            {
            }

            using (response)
            {
                DateTime date;
                if (response != null && DateTime.TryParse(response.Headers["Date"], out date))
                    return date.Date;
            }
            return DateTime.Now.Date;
        }
    }
}
