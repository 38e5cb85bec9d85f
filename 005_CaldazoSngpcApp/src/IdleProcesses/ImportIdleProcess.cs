/*
 * Turns movement text files from the configured import folder into stored import tickets, and
 * later offers the pending tickets to subscribers grouped by movement type. On each pass, the
 * singleton's DoProcess reads every .txt file in the folder, oldest creation time first. It stores
 * one Pending ticket per line unless an identical ticket exists, deletes the files, and raises
 * OnImportPending whenever pending tickets remain. InvokeImportCallbacks, called separately or by
 * Import on request, rebuilds typed medicine lines from the pending tickets. It then fires the
 * purchase, sell, transfer and lost events in that order, and a handler can cancel the rest. The
 * stored ticket status is the state shared between the two stages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Sngpc.App.Importers.Movimention;
using Caldazo.Sngpc.App.Importers.Movimention.MedicineImportation;
using Caldazo.Sngpc.App.Messages;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    public class ImportIdleProcess : IIdleProcess
    {
        /// <summary>
        /// Handlers set Cancel to stop the later events. Setting LetItPending as well keeps the
        /// lines from being marked Canceled.
        /// </summary>
        public class ImportEventArgs<MedicineLineType> : EventArgs
            where MedicineLineType : MedicineLine
        {
            private readonly MedicineLineType[] _medicineLines;

            public ImportEventArgs(MedicineLineType[] medicineLines)
            {
                if (medicineLines == null)
                {
                    throw new ArgumentNullException("medicineLines");
                }

                this._medicineLines = medicineLines;
            }

            /// <summary>
            /// Each event gets its own args object, and only the args of the event that just fired
            /// are read afterwards, so a flag set on one type's args never carries over to another.
            /// </summary>
            public Boolean Cancel { get; set; }
            public Boolean LetItPending { get; set; }

            public MedicineLine[] MedicineLines
            {
                get
                {
                    // The typed array is returned as MedicineLine[] through array covariance, so
                    // handlers get the same array object, not a copy.
                    MedicineLine[] loMedicineLinesTmp = this._medicineLines;
                    return(loMedicineLinesTmp);
                }
            }
        }

        public event EventHandler<ImportEventArgs<PurchaseMedicineLine>> OnPurchaseImported;
        public event EventHandler<ImportEventArgs<SellMedicineLine>> OnSellImported;
        public event EventHandler<ImportEventArgs<TransferMedicineLine>> OnTransferImported;
        public event EventHandler<ImportEventArgs<LostMedicineLine>> OnLostImported; 
        /// <summary>
        /// Carries no data; raised from DoProcess on every pass while any ticket is Pending, not
        /// only after a new import.
        /// </summary>
        public event EventHandler OnImportPending;

        /// <summary>
        /// Only files with this extension in the import folder are picked up; it is passed to
        /// GetFiles behind a wildcard.
        /// </summary>
        public const string IMPORT_EXTENSION = ".txt";

        /// <summary>
        /// Created when the type is initialized; the protected constructor keeps outside code from
        /// making another instance, though subclasses still can.
        /// </summary>
        private static readonly ImportIdleProcess _instance = new ImportIdleProcess();

        protected ImportIdleProcess()
        {
        }

        public static ImportIdleProcess Instance
        {
            get
            {
                return _instance;
            }
        }

        public void DoProcess()
        {
            string strPath = AppRegistry.Instance.ImportDir;

            if ((!string.IsNullOrEmpty(strPath.Trim())) && (Directory.Exists(strPath)))
            {
                // Trailing backslashes are trimmed and one is added back, so a folder set with no
                // final backslash, one, or several names the same directory.
                DirectoryInfo oInfo = new DirectoryInfo(strPath.TrimEnd(new[] {'\\'}) + "\\");
                FileInfo[] aoFiles = oInfo.GetFiles("*" + IMPORT_EXTENSION);

                // An empty folder skips Import, but pending tickets left from earlier runs are
                // still reported below.
                if (aoFiles.Length > 0)
                {
                    Boolean lbNoTickets;
                    Exception loException;
                    // Passing false deletes the files once their tickets are stored and leaves the
                    // callbacks for a later InvokeImportCallbacks call. Import already shows
                    // errors to the user, so the out values are not used here.
                    this.Import(aoFiles, false, out lbNoTickets, out loException);
                }
            }

            VerifyPendingTickets();
        }

        public bool CanAbort
        {
            get { return true; }
        }

        public void InvokeImportCallbacks()
        {
            try
            {
                // Only tickets in Pending status are rebuilt; each ticket's stored Text is parsed
                // back into a typed MedicineLine.
                ImportMovimentationTicket[] aoPendingTickets = ImportMovimentationTicket.SelectPending();

                List<PurchaseMedicineLine> aoPurchaseLines = new List<PurchaseMedicineLine>();
                List<SellMedicineLine> aoSellMedicineLines = new List<SellMedicineLine>();
                List<TransferMedicineLine> aoTransferToStoreMedicineLines = new List<TransferMedicineLine>();
                List<LostMedicineLine> aoLostLines = new List<LostMedicineLine>();

                Dictionary<MedicineLine, ImportMovimentationTicket> aoLineMovimentationTicket = new Dictionary<MedicineLine, ImportMovimentationTicket>();

                foreach (ImportMovimentationTicket loMovimentationTicket in aoPendingTickets)
                {
                    MedicineLine loMedicineLine = MedicineLine.CreateByLine(new BracketLine(loMovimentationTicket.Text));

                    // The ticket rides along in Tag so that handlers, and the cancel pass below,
                    // can update the ticket behind each line.
                    loMedicineLine.Tag = loMovimentationTicket;
                    aoLineMovimentationTicket[loMedicineLine] = loMovimentationTicket;

                    // Each line goes into a list by its runtime type through four independent
                    // checks; a line matching none of the four types reaches no event.
                    if (loMedicineLine is PurchaseMedicineLine)
                    {
                        aoPurchaseLines.Add((PurchaseMedicineLine)loMedicineLine);
                    }
                    if (loMedicineLine is SellMedicineLine)
                    {
                        aoSellMedicineLines.Add((SellMedicineLine)loMedicineLine);
                    }
                    if (loMedicineLine is TransferMedicineLine)
                    {
                        aoTransferToStoreMedicineLines.Add((TransferMedicineLine)loMedicineLine);
                    }
                    if (loMedicineLine is LostMedicineLine)
                    {
                        aoLostLines.Add((LostMedicineLine)loMedicineLine);
                    }
                }

                // Args are built for all four types even when a list is empty, so a subscribed
                // handler is still called with an empty array.
                ImportEventArgs<PurchaseMedicineLine> loPurchaseEventArgs = new ImportEventArgs<PurchaseMedicineLine>(aoPurchaseLines.ToArray());
                ImportEventArgs<SellMedicineLine> loSellEventArgs = new ImportEventArgs<SellMedicineLine>(aoSellMedicineLines.ToArray());
                ImportEventArgs<TransferMedicineLine> loToStoreEventArgs = new ImportEventArgs<TransferMedicineLine>(aoTransferToStoreMedicineLines.ToArray());
                ImportEventArgs<LostMedicineLine> loLostEventArgs = new ImportEventArgs<LostMedicineLine>(aoLostLines.ToArray());

                Boolean lbCancel = false;
                Boolean lbLetItPending = false;

                // Events run in a fixed order: purchase, sell, transfer, lost. Example: if the
                // sell handler sets Cancel without LetItPending, the transfer and lost events
                // never fire. The cancel pass below then marks every non-Imported line of all four
                // types Canceled.
                this.InvokeOnPurchaseImported(loPurchaseEventArgs);

                lbCancel = loPurchaseEventArgs.Cancel;
                // LetItPending is read from the same args as Cancel. When a stage cancels, that
                // stage's own LetItPending decides the outcome, and values from earlier stages are
                // overwritten.
                lbLetItPending = loPurchaseEventArgs.LetItPending;

                if (!lbCancel)
                {
                    this.InvokeOnSellImported(loSellEventArgs);

                    lbCancel = loSellEventArgs.Cancel;
                    lbLetItPending = loSellEventArgs.LetItPending;
                }

                if (!lbCancel)
                {
                    this.InvokeOnTransferImported(loToStoreEventArgs);

                    lbCancel = loToStoreEventArgs.Cancel;
                    lbLetItPending = loToStoreEventArgs.LetItPending;
                }

                if (!lbCancel)
                {
                    this.InvokeOnLostImported(loLostEventArgs);

                    lbCancel = loLostEventArgs.Cancel;
                    lbLetItPending = loLostEventArgs.LetItPending;
                }

                // On a cancel, every line not Imported, in every type, is marked Canceled,
                // including types whose event never fired.
                if ((lbCancel) && (!lbLetItPending))
                {
                    foreach (PurchaseMedicineLine loMedicineLine in aoPurchaseLines)
                    {
                        // Lines whose LineStatus is Imported keep their status. Every other line
                        // has both its LineStatus and its ticket set to Canceled, and the ticket
                        // is saved with Update.
                        if (loMedicineLine.LineStatus != ImportMovimentationTicket.TicketStatus.Imported)
                        {
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Status = loMedicineLine.LineStatus =
                                ImportMovimentationTicket.TicketStatus.Canceled;
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Update();
                        }
                    }

                    foreach (SellMedicineLine loMedicineLine in aoSellMedicineLines)
                    {
                        if (loMedicineLine.LineStatus != ImportMovimentationTicket.TicketStatus.Imported)
                        {
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Status = loMedicineLine.LineStatus =
                                ImportMovimentationTicket.TicketStatus.Canceled;
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Update();
                        }
                    }

                    foreach (TransferMedicineLine loMedicineLine in aoTransferToStoreMedicineLines)
                    {
                        if (loMedicineLine.LineStatus != ImportMovimentationTicket.TicketStatus.Imported)
                        {
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Status = loMedicineLine.LineStatus =
                                ImportMovimentationTicket.TicketStatus.Canceled;
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Update();
                        }
                    }

                    foreach (LostMedicineLine loMedicineLine in aoLostLines)
                    {
                        if (loMedicineLine.LineStatus != ImportMovimentationTicket.TicketStatus.Imported)
                        {
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Status = loMedicineLine.LineStatus =
                                ImportMovimentationTicket.TicketStatus.Canceled;
                            ((ImportMovimentationTicket)loMedicineLine.Tag).Update();
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                // Any exception ends the whole pass: the full exception text is copied to the
                // clipboard and shown in a message box, and lines not yet reached get no status
                // change.
                Clipboard.SetText(exc.ToString());
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Stores tickets for the given files, then sets noTickets. noTickets is true only when no
        /// Pending ticket exists afterwards, which includes the case where every line matched an
        /// existing non-Canceled ticket and nothing older was pending.
        /// </summary>
        public void Import(FileInfo[] filesToImport, bool invokeCallbacksImmediately, out bool noTickets, out Exception ex)
        {
            noTickets = false;
            ex = null;

            try
            {
                // Files are deleted only when callbacks are deferred; with
                // invokeCallbacksImmediately true the files stay on disk.
                this.ImportToTickets(filesToImport, !invokeCallbacksImmediately);

                if (ImportMovimentationTicket.SelectPending().Length > 0)
                {
                    if (invokeCallbacksImmediately)
                    {
                        // Callbacks run when at least one Pending ticket exists, whether or not it
                        // came from these files.
                        this.InvokeImportCallbacks();
                    }
                }
                else
                {
                    noTickets = true;
                }
            }
            catch (Exception loException)
            {
                // The exception is handed back and also shown to the user. Because deletion is the
                // last step of ImportToTickets, a failure leaves every file on disk.
                ex = loException;
                MessageProvider.Instance.ShowMessage(MessageIcon.Error, loException, "Erro ao tentar importar uma linha de movimentação, segue o erro: \r\n\n\n" + loException.Message);
            }
        }

        private void InvokeOnImportPending(EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot make the call fail; the other InvokeOn methods follow the same
            // pattern.
            EventHandler loHandler = this.OnImportPending;

            if (loHandler != null)
            {
                loHandler(this, e);
            }
        }

        private void InvokeOnPurchaseImported(ImportEventArgs<PurchaseMedicineLine> e)
        {
            EventHandler<ImportEventArgs<PurchaseMedicineLine>> loHandler = this.OnPurchaseImported;

            if (loHandler != null)
            {
                loHandler(this, e);
            }
        }

        private void InvokeOnSellImported(ImportEventArgs<SellMedicineLine> e)
        {
            EventHandler<ImportEventArgs<SellMedicineLine>> loHandler = this.OnSellImported;

            if (loHandler != null)
            {
                loHandler(this, e);
            }
        }

        private void InvokeOnTransferImported(ImportEventArgs<TransferMedicineLine> e)
        {
            EventHandler<ImportEventArgs<TransferMedicineLine>> loHandler = this.OnTransferImported;

            if (loHandler != null)
            {
                loHandler(this, e);
            }
        }

        private void InvokeOnLostImported(ImportEventArgs<LostMedicineLine> e)
        {
            EventHandler<ImportEventArgs<LostMedicineLine>> loHandler = this.OnLostImported;

            if (loHandler != null)
            {
                loHandler(this, e);
            }
        }

        private void VerifyPendingTickets()
        {
            if (ImportMovimentationTicket.SelectPending().Length > 0)
            {
                this.InvokeOnImportPending(EventArgs.Empty);
            }
        }

        private void ImportToTickets(FileInfo[] filesToImport, Boolean removeFile)
        {
            // Both maps are keyed by file Name; the first loop fills them and the second reads
            // them back per file.
            Dictionary<string, List<ProductLine>> aoFileLines = new Dictionary<string, List<ProductLine>>();
            Dictionary<string, String> aoFileTags = new Dictionary<string, String>();

            // Sorts the caller's array in place by creation time, oldest first. Array.Sort is not
            // stable, so files created at the same tick have no fixed order.
            Array.Sort(filesToImport, new FileComparer());

            MovimentationFileImporter loImporter = new MovimentationFileImporter();

            // One timestamp for the whole call, so every ticket inserted here carries the same
            // Date.
            DateTime ldtNow = DateTime.Now;

            foreach (FileInfo loFile in filesToImport)
            {
                // FileShare.None opens each file exclusively. If another process still has one
                // open, FileStream throws before any ticket has been written, because all files
                // are read before the insert loop.
                using (
                Stream loFileStream = new FileStream(loFile.FullName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    aoFileLines[loFile.Name] = new List<ProductLine>();

                    loImporter.Import(loFileStream);
                    aoFileTags[loFile.Name] = ToHex(loImporter.MD5Tag);

                    // Lines are gathered by type (purchase, sell, transfer, then lost) rather than
                    // in file order, and this order sets the running number used in each hash.
                    foreach (PurchaseMedicineLine loLine in loImporter.PurchaseLines)
                    {
                        aoFileLines[loFile.Name].Add(loLine);
                    }

                    foreach (SellMedicineLine loLine in loImporter.SellLines)
                    {
                        aoFileLines[loFile.Name].Add(loLine);
                    }

                    foreach (TransferMedicineLine loLine in loImporter.TransferLines)
                    {
                        aoFileLines[loFile.Name].Add(loLine);
                    }

                    foreach (LostMedicineLine loLine in loImporter.LostLines)
                    {
                        aoFileLines[loFile.Name].Add(loLine);
                    }
                }
            }

            // The importer's MD5Tag is kept for each file during the read loop, so every file's
            // hashes use the value from its own import.
            foreach (FileInfo loFile in filesToImport)
            {
                // The count restarts for each file, so line numbers count within one file.
                Int32 liLineCount = 0;

                foreach (ProductLine loLine in aoFileLines[loFile.Name])
                {
                    liLineCount++;

                    // Hash input is the line number, then the file tag, then the line text, joined
                    // with no separator; for example, the third line gives "3" + tag + text. Two
                    // identical lines at different positions therefore get different hashes and
                    // both become tickets.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(liLineCount);
                    sb.Append(aoFileTags[loFile.Name]);
                    sb.Append(loLine.Line);

                    MD5CryptoServiceProvider loCrypto = new MD5CryptoServiceProvider();
                    // The MD5 of the ASCII bytes becomes a 32-character uppercase hex string
                    // through ToHex; the ASCII encoder turns characters outside ASCII into '?'
                    // before hashing.
                    String lsHashCoded = ToHex(loCrypto.ComputeHash(new MemoryStream(Encoding.ASCII.GetBytes(sb.ToString()))));

                    ImportMovimentationTicket loMovimentationTicket = new ImportMovimentationTicket();

                    loMovimentationTicket.Date = ldtNow;
                    loMovimentationTicket.Text = loLine.Line.ToString();
                    loMovimentationTicket.Filename = loFile.Name;
                    // New tickets start as Pending, which is the status SelectPending later picks
                    // up.
                    loMovimentationTicket.Status = ImportMovimentationTicket.TicketStatus.Pending;
                    loMovimentationTicket.MD5Hash = lsHashCoded;

                    Boolean lbFound = false;

                    // A ticket counts as a duplicate only when both the hash and the text match. A
                    // matched Canceled ticket goes back to Pending and is offered again.
                    foreach (ImportMovimentationTicket t in ImportMovimentationTicket.SelectByMD5(lsHashCoded))
                    {
                        if (t.Text == loMovimentationTicket.Text)
                        {
                            // A match blocks insertion whatever its status, and an Imported match
                            // stays Imported, so re-reading an already imported line adds nothing.
                            lbFound = true;
                            if (t.Status == ImportMovimentationTicket.TicketStatus.Canceled)
                            {
                                t.Status = ImportMovimentationTicket.TicketStatus.Pending;
                                t.Update();
                            }
                        }
                    }

                    if (!lbFound)
                    {
                        loMovimentationTicket.Insert();
                    }
                }
            }

            // Deletion runs only after every file's tickets are stored; the existence check skips
            // files already removed.
            if (removeFile)
            {
                foreach (FileInfo loFile in filesToImport)
                {
                    if (File.Exists(loFile.FullName))
                    {
                        File.Delete(loFile.FullName);
                    }
                }
            }
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits; for example, 10 becomes "0A" and 255 becomes
        /// "FF".
        /// </summary>
        private static String ToHex(Byte[] Input)
        {
            StringBuilder sb = new StringBuilder();

            foreach (Byte b in Input)
            {
                sb.Append(b.ToString("X2"));
            }

            return sb.ToString();
        }

        private class FileComparer : IComparer<FileInfo>
        {
            #region IComparer<FileInfo> Members

            public int Compare(FileInfo x, FileInfo y)
            {
                return x.CreationTime.Ticks.CompareTo(y.CreationTime.Ticks);
            }

            #endregion IComparer<FileInfo> Members
        }

        private class MedicineLineSorter<MedicineChildType> : IComparer<MedicineChildType>
            where MedicineChildType : MedicineLine
        {
            #region IComparer<MedicineChildType> Members

            public int Compare(MedicineChildType x, MedicineChildType y)
            {
                return y.OperationDate.Ticks.CompareTo(x.OperationDate.Ticks);
            }

            #endregion IComparer<MedicineChildType> Members
        }
    }
}
