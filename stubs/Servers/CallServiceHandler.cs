// Stand-in for the maker's support-call web service (Caldazo.Sngpc.App.CallService.CallService,
// SOAP 1.1). It keeps each call in its folder as "<id>.txt": the customer's e-mail, licence id,
// status (the maker's codes: 0 waiting, 2 answered and waiting for the customer, 11 and above
// finished), title, then the answers. GetCustomerCalls(email, licenseId) returns that customer's
// open calls. Open and Answer are the support staff's side (the maker's call page).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Stubs.Servers
{
    public class CallServiceHandler : IServiceHandler
    {
        public const string PATH = "/ws/CallService.asmx";
        public const int ANSWERED = 2;
        private const int FINISHED = 11;

        private readonly object _lock = new object();

        public CallServiceHandler(string dir)
        {
            Dir = dir;
            Directory.CreateDirectory(Dir);
        }

        public string Dir { get; private set; }

        public bool Handles(string path)
        {
            return path.EndsWith(PATH, StringComparison.OrdinalIgnoreCase);
        }

        public void Handle(HttpListenerContext context)
        {
            var call = new DataSetSoap(context);
            if (call.Operation != "GetCustomerCalls")
            {
                call.Unknown(context);
                return;
            }

            var table = new DataTable("Table");
            table.Columns.Add("id", typeof(long));
            table.Columns.Add("status", typeof(int));
            table.Columns.Add("title", typeof(string));
            lock (_lock)
            {
                foreach (var file in Directory.GetFiles(Dir, "*.txt").OrderBy(x => x))
                {
                    var lines = File.ReadAllLines(file, Encoding.UTF8);
                    var status = int.Parse(lines[2]);
                    if (lines[0] == call.Text("email") && lines[1] == call.Text("licenseId") && status < FINISHED)
                        table.Rows.Add(long.Parse(Path.GetFileNameWithoutExtension(file)), status, lines[3]);
                }
            }

            var dataSet = new DataSet("NewDataSet");
            dataSet.Tables.Add(table);
            call.Answer(context, dataSet);
        }

        /// <summary>
        /// Opens a call for that customer, waiting for the support staff; returns its id.
        /// </summary>
        public long Open(string email, long licenseId, string title)
        {
            lock (_lock)
            {
                var id = Directory.GetFiles(Dir, "*.txt").Select(x => long.Parse(Path.GetFileNameWithoutExtension(x))).DefaultIfEmpty(0).Max() + 1;
                File.WriteAllLines(Path.Combine(Dir, id + ".txt"), new[] { email, licenseId.ToString(CultureInfo.InvariantCulture), "0", title }, Encoding.UTF8);
                return id;
            }
        }

        /// <summary>
        /// The support staff's answer: kept with the call, which now waits for the customer.
        /// </summary>
        public void Answer(long id, string answer)
        {
            lock (_lock)
            {
                var file = Path.Combine(Dir, id + ".txt");
                var lines = new List<string>(File.ReadAllLines(file, Encoding.UTF8)) { answer };
                lines[2] = ANSWERED.ToString(CultureInfo.InvariantCulture);
                File.WriteAllLines(file, lines, Encoding.UTF8);
            }
        }
    }
}
