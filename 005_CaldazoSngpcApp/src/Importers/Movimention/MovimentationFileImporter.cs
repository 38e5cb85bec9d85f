namespace Caldazo.Sngpc.App.Importers.Movimention
{
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;

    using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;
    using Caldazo.Sngpc.App.Importers.Movimention.MedicineImportation;

    /// <summary>
    /// Reads a movement file of the sales system, one bracketed line per movement, into lines of
    /// each type. Each Import replaces the lines and the tag of the file read before.
    /// </summary>
    public class MovimentationFileImporter : IFileImporter
    {
        public MovimentationFileImporter()
        {
            this.PurchaseLines = new List<PurchaseMedicineLine>();
            this.SellLines = new List<SellMedicineLine>();
            this.TransferLines = new List<TransferMedicineLine>();
            this.LostLines = new List<LostMedicineLine>();
        }

        public List<PurchaseMedicineLine> PurchaseLines { get; private set; }

        public List<SellMedicineLine> SellLines { get; private set; }

        public List<TransferMedicineLine> TransferLines { get; private set; }

        public List<LostMedicineLine> LostLines { get; private set; }

        /// <summary>
        /// MD5 of the bytes of the last file read.
        /// </summary>
        public byte[] MD5Tag { get; private set; }

        /// <summary>
        /// Blank lines are skipped; a line that can't be read throws its error and stops the file.
        /// </summary>
        public void Import(Stream stream)
        {
            this.PurchaseLines.Clear();
            this.SellLines.Clear();
            this.TransferLines.Clear();
            this.LostLines.Clear();

            MemoryStream loContent = new MemoryStream();
            stream.CopyTo(loContent);

            using (MD5 loMD5 = MD5.Create())
            {
                this.MD5Tag = loMD5.ComputeHash(loContent.ToArray());
            }

            loContent.Position = 0;

            using (StreamReader loReader = new StreamReader(loContent))
            {
                string lsText;

                while ((lsText = loReader.ReadLine()) != null)
                {
                    if (lsText.Trim().Length == 0)
                    {
                        continue;
                    }

                    MedicineLine loLine = MedicineLine.CreateByLine(new BracketLine(lsText.Trim()));

                    if (loLine is PurchaseMedicineLine)
                    {
                        this.PurchaseLines.Add((PurchaseMedicineLine)loLine);
                    }
                    else if (loLine is SellMedicineLine)
                    {
                        this.SellLines.Add((SellMedicineLine)loLine);
                    }
                    else if (loLine is TransferMedicineLine)
                    {
                        this.TransferLines.Add((TransferMedicineLine)loLine);
                    }
                    else
                    {
                        this.LostLines.Add((LostMedicineLine)loLine);
                    }
                }
            }
        }
    }
}
