// Stand-in for the maker's product web service (Caldazo.Sngpc.App.PsicoWebService.Psicotropicos,
// SOAP 1.1): the participative base of chemistries and medicines that the program's product
// update reads. It serves what its folder holds: "chemistries.txt" (one "code_dcb;name" a line)
// and "medicines.txt" (one "register_ms;name;manufacture_name" a line); the chemistries that a
// program sends back are kept in "collaborations/<collaborator id>.txt".
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Stubs.Servers
{
    public class ProductsHandler : IServiceHandler
    {
        public const string PATH = "/ws/Psicotropicos.asmx";

        private static readonly string[] ChemistryColumns = { "code_dcb", "name" };
        private static readonly string[] MedicineColumns = { "register_ms", "name", "manufacture_name" };
        private readonly object _lock = new object();

        public ProductsHandler(string dir)
        {
            Dir = dir;
            Directory.CreateDirectory(Path.Combine(Dir, "collaborations"));
        }

        public string Dir { get; private set; }

        public bool Handles(string path)
        {
            return path.EndsWith(PATH, StringComparison.OrdinalIgnoreCase);
        }

        public void Handle(HttpListenerContext context)
        {
            var call = new DataSetSoap(context);
            switch (call.Operation)
            {
                case "GetChemistryCount":
                    call.Answer(context, (long) Lines("chemistries.txt").Count);
                    break;
                case "GetMedicineCount":
                    call.Answer(context, (long) Lines("medicines.txt").Count);
                    break;
                case "GetChemistryList":
                    call.Answer(context, Page("chemistries.txt", ChemistryColumns, call.Number("offset"), call.Number("limit")));
                    break;
                case "GetMedicineList":
                    call.Answer(context, Page("medicines.txt", MedicineColumns, call.Number("offset"), call.Number("limit")));
                    break;
                case "UpdateChemistryList":
                    call.Answer(context, Collaborate(call.DataSet("chemistries"), call.Number("collaboratorId")));
                    break;
                default:
                    call.Unknown(context);
                    break;
            }
        }

        private List<string[]> Lines(string file)
        {
            var path = Path.Combine(Dir, file);
            lock (_lock)
            {
                return File.Exists(path)
                    ? File.ReadAllLines(path, Encoding.UTF8).Where(x => x.Trim().Length > 0).Select(x => x.Split(';')).ToList()
                    : new List<string[]>();
            }
        }

        /// <summary>
        /// The lines from offset on, at most limit of them; past the end, an empty table.
        /// </summary>
        private DataSet Page(string file, string[] columns, long offset, long limit)
        {
            var table = new DataTable("Table");
            foreach (var column in columns)
                table.Columns.Add(column, typeof(string));
            foreach (var line in Lines(file).Skip((int) offset).Take((int) limit))
                table.Rows.Add(columns.Select((x, i) => i < line.Length ? (object) line[i].Trim() : "").ToArray());

            var dataSet = new DataSet("NewDataSet");
            dataSet.Tables.Add(table);
            return dataSet;
        }

        /// <summary>
        /// Keeps the chemistries sent (code_dcb;name) under the collaborator; one without an id
        /// (0) gets the next free one. Answers with the collaborator's id.
        /// </summary>
        private long Collaborate(DataSet chemistries, long collaboratorId)
        {
            lock (_lock)
            {
                var dir = Path.Combine(Dir, "collaborations");
                if (collaboratorId <= 0)
                    collaboratorId = Directory.GetFiles(dir, "*.txt").Select(x => long.Parse(Path.GetFileNameWithoutExtension(x))).DefaultIfEmpty(0).Max() + 1;

                var rows = chemistries.Tables.Count == 0 ? new string[0]
                    : chemistries.Tables[0].Rows.Cast<DataRow>().Select(x => Convert.ToString(x["code_dcb"]).Trim() + ";" + Convert.ToString(x["name"]).Trim()).ToArray();
                File.AppendAllLines(Path.Combine(dir, collaboratorId + ".txt"), rows, Encoding.UTF8);
                return collaboratorId;
            }
        }
    }
}
