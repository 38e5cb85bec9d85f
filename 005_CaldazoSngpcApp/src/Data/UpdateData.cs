/*
 * Synchronises the local product catalogue with a remote web service, one run at a time, on a
 * thread-pool thread while an UpdateInfoForm shows progress. The public starters check and set a
 * static running flag, open the form and queue a worker. The worker pages through the remote list
 * and inserts products missing locally; for active ingredients it also sends local-only rows back
 * in batches. On completion, error or cancellation the worker schedules the form's disposal, drops
 * its reference and clears the flag. The collaborator ID returned by the service is kept in a text
 * file in the user directory.
 */
using System;
using System.Data;
using System.Threading;
using Caldazo.Sngpc.App.PsicoWebService;
using System.Globalization;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Sngpc.App.Data
{
    class UpdateData
    {
        private UpdateInfoForm mobjUpdateInfoForm;
        /// <summary>
        /// Static, so it is shared by every instance and by both update kinds: a chemistry run
        /// blocks a medicine run and the other way round.
        /// </summary>
        private static bool mblnIsRunning = false;
        private const string CSTR_COLLABORATOR_FILE = "Collaborator.txt";
        
        #region Injections
        [Inject]
        private IFileSystemService _fileSystemService;
        #endregion

        #region constructors
        public UpdateData()
        {
            // Fills the [Inject] field that CollaboratorID depends on.
            IoC.I.Solve(this);
        }
        #endregion
 
        #region Properties
        /// <summary>
        /// Returns 0 when the file is missing or its first line is empty. An empty file also yields
        /// 0, because ReadLine returns null and Convert.ToInt64 maps null to 0. A non-numeric line
        /// throws FormatException.
        /// </summary>
        private long CollaboratorID
        {
            get
            {
                long lngReturn = 0;
                var file = _fileSystemService.GetUserFile(CSTR_COLLABORATOR_FILE, createDirIfNotExists:true).FullName;
                if (System.IO.File.Exists(file))
                {
                    System.IO.StreamReader objFile = new System.IO.StreamReader(file);
                    string strItem = objFile.ReadLine();
                    if (strItem != "")
                    {
                        lngReturn = Convert.ToInt64(strItem);
                    }
                    objFile.Close();
                }
                return lngReturn;
            }
            set
            {
                // Overwrites the file (append is false) with the number in invariant culture, so
                // the getter reads it back the same way on any locale.
                System.IO.StreamWriter objFile = new System.IO.StreamWriter(_fileSystemService.GetUserFile(CSTR_COLLABORATOR_FILE,createDirIfNotExists:true).FullName, false);
                objFile.WriteLine(value.ToString(CultureInfo.InvariantCulture));
                objFile.Close();

            }
        }
        #endregion

        #region public methods
        public bool UpdateChemistryData()
        {
            // Returns false without doing anything while a run is active; true means the worker
            // was queued, not that the update succeeded.
            if (mblnIsRunning)
            {
                return false;
            }
            else
            {
                mblnIsRunning = true;
                this.mobjUpdateInfoForm = new UpdateInfoForm();
                // The form is shown on the caller's thread before the worker is queued, because
                // the worker calls SetMessage on it straight away.
                this.mobjUpdateInfoForm.Show();
                ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateChemistryDataProc));
                return true;
            }
        }
        /// <summary>
        /// Same start-up sequence as UpdateChemistryData, but it queues UpdateMedicineDataProc.
        /// </summary>
        public bool UpdateMedicineData()
        {
            if (mblnIsRunning)
            {
                return false;
            }
            else
            {
                mblnIsRunning = true;
                this.mobjUpdateInfoForm = new UpdateInfoForm();
                this.mobjUpdateInfoForm.Show();
                ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateMedicineDataProc));
                return true;
            }

        } 
        #endregion
        #region private methods
        private void UpdateChemistryDataProc(object objStatus)
        {
            long lngCount = 0;
            bool blnError = false;
            // Local active-ingredient products are loaded once into memory. Rows are removed from
            // this in-memory copy as the remote list matches them, leaving only local-only entries
            // for the upload phase.
            DataSet objLocalDS = Caldazo.Psicotropicos.Lib.DataObjects.Product.SelectAllChemistry();
            // Every new active ingredient is filed under the "Outros" manufacturer, which is
            // looked up by name with a limit of one and created when absent.
            System.Collections.Generic.List<Caldazo.Psicotropicos.Lib.DataObjects.Manufacture> objManufatures = Caldazo.Psicotropicos.Lib.DataObjects.Manufacture.SelectWhere("name", "Outros", 0, 1);
            Caldazo.Psicotropicos.Lib.DataObjects.Manufacture objManufacture = null;
            if (objManufatures.Count == 1)
            {
                objManufacture = objManufatures[0];
            }
            else
            {
                objManufacture = new Caldazo.Psicotropicos.Lib.DataObjects.Manufacture();
                objManufacture.Name = "Outros";
                objManufacture.Insert();
            }
            try
            {
                this.mobjUpdateInfoForm.SetMessage("Aguarde.Conectando com a internet...");
                Caldazo.Sngpc.App.PsicoWebService.Psicotropicos objUpdateMaster = new Caldazo.Sngpc.App.PsicoWebService.Psicotropicos();
                
                long lngTotal = objUpdateMaster.GetChemistryCount();
                this.mobjUpdateInfoForm.SetProgressMaximum((int)lngTotal);
                this.mobjUpdateInfoForm.SetMessage("Gerando lista de atualização...");
                // lngCount doubles as the page offset: after a full first page of 300 rows it is
                // 300, so the next request starts there. The loop ends when the service returns an
                // empty table.
                DataSet objUpdateDS = objUpdateMaster.GetChemistryList(lngCount, 300, 0);
                this.mobjUpdateInfoForm.SetMessage("Atualização em andamento...");
                while (objUpdateDS.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow objRow in objUpdateDS.Tables[0].Rows)
                    {
                        // The post-increment reports the count before this row, so the first row
                        // shows 0.
                        this.mobjUpdateInfoForm.SetProgressValue((int)lngCount++);
                        // Single quotes are doubled to escape them inside the DataTable filter
                        // expression, so a code such as O'X becomes O''X.
                        DataRow[] arrRows = objLocalDS.Tables[0].Select("code_dcb = '" + objRow["code_dcb"].ToString().Replace("'", "''") + "'");
                        if (arrRows.Length == 0)
                        {
                            Caldazo.Psicotropicos.Lib.DataObjects.Product objProduct = new Caldazo.Psicotropicos.Lib.DataObjects.Product();
                            objProduct.ManufactureId = objManufacture.Id;
                            objProduct.Name = objRow["name"].ToString();
                            objProduct.ProductType = 1L;
                            // A mesma classe que a atualização de medicamentos dá.
                            objProduct.ProductClass = 0;
                            objProduct.CodeDCB = objRow["code_dcb"].ToString();
                            objProduct.Insert();
                        }
                        else
                        {
                            // Only the first match is removed, so a duplicated local code keeps
                            // one row, which is later sent back as local-only.
                            objLocalDS.Tables[0].Rows.Remove(arrRows[0]);

                        }
                        // Pauses 50 ms per row, so a 300-row page takes at least 15 seconds.
                        System.Threading.Thread.Sleep(50);
                    }
                    // Cancellation is checked once per page, after all of that page's rows are
                    // processed, and it ends the run with no upload phase.
                    if (this.mobjUpdateInfoForm.Cancel)
                    {
                        this.mobjUpdateInfoForm.SetMessage("A atualização foi finalizada prematuramente");
                        this.mobjUpdateInfoForm.DisposeTimer(TimeSpan.FromSeconds((double)5));
                        this.mobjUpdateInfoForm = null;
                        mblnIsRunning = false;
                        return;
                    }
                    objUpdateDS = objUpdateMaster.GetChemistryList(lngCount, 300, 0);
                }
                // The rows still in objLocalDS exist locally but were never matched by the server.
                lngCount = objLocalDS.Tables[0].Rows.Count;
                this.mobjUpdateInfoForm.SetProgressMaximum((int)lngCount);
                this.mobjUpdateInfoForm.SetMessage("Enviando novos registros para base de dados participativa...");
                // Clone copies the table schema, so local rows can be imported into a batch table
                // of the same shape.
                DataSet objCollabData = objLocalDS.Clone();
                objCollabData.Tables[0].Rows.Clear();
                lngCount = 0;
                foreach (DataRow objRow in objLocalDS.Tables[0].Rows)
                {
                    objCollabData.Tables[0].ImportRow(objRow);
                    lngCount++;
                    // Sends in batches of ten: with 23 leftovers, calls go out at 10 and 20, and
                    // the remaining 3 go in the final call below. Each call passes the stored
                    // collaborator ID and stores the one the service returns.
                    if (lngCount % 10 == 0)
                    {
                        CollaboratorID = objUpdateMaster.UpdateChemistryList(objCollabData, this.CollaboratorID);
                        objCollabData.Tables[0].Rows.Clear();
                    }
                    this.mobjUpdateInfoForm.SetProgressValue((int)lngCount);
                }
                if (objCollabData.Tables[0].Rows.Count > 0)
                {
                    CollaboratorID = objUpdateMaster.UpdateChemistryList(objCollabData, this.CollaboratorID);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Any failure while fetching, inserting or uploading lands here; products inserted
                // before the error stay inserted.
                this.mobjUpdateInfoForm.SetMessage("Ocorreu um erro na atualização");
                blnError = true;
            }
            if (!blnError)
            {
                this.mobjUpdateInfoForm.SetMessage("A atualização foi feita com sucesso");
            }
            // Reached on both success and error. The form closes after five seconds and the shared
            // flag is released, so another update can start.
            this.mobjUpdateInfoForm.DisposeTimer(TimeSpan.FromSeconds((double)5));
            this.mobjUpdateInfoForm = null;
            mblnIsRunning = false;
        }

        private void UpdateMedicineDataProc(object objStatus)
        {
            long lngCount = 0;
            bool blnError = false;
            // Unlike the chemistry run, this has no upload phase, so the pruned local copy serves
            // only to skip registrations already known.
            DataSet objLocalDS = Caldazo.Psicotropicos.Lib.DataObjects.Product.SelectAllMedicine();
            try
            {
                this.mobjUpdateInfoForm.SetMessage("Aguarde.Conectando com a internet...");
                Caldazo.Sngpc.App.PsicoWebService.Psicotropicos objUpdateMaster = new Caldazo.Sngpc.App.PsicoWebService.Psicotropicos();
                long lngTotal = objUpdateMaster.GetMedicineCount();
                this.mobjUpdateInfoForm.SetProgressMaximum((int)lngTotal);
                this.mobjUpdateInfoForm.SetMessage("Gerando lista de atualização...");
                // Medicine pages hold 10 rows, offset by lngCount as in the chemistry run.
                DataSet objUpdateDS = objUpdateMaster.GetMedicineList(lngCount, 10, 0);
                this.mobjUpdateInfoForm.SetMessage("Atualização em andamento...");
                while (objUpdateDS.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow objRow in objUpdateDS.Tables[0].Rows)
                    {
                        this.mobjUpdateInfoForm.SetProgressValue((int)lngCount++);
                        // The manufacturer is resolved per row by name and created the first time
                        // it is seen, so later rows from the same maker reuse it.
                        System.Collections.Generic.List<Caldazo.Psicotropicos.Lib.DataObjects.Manufacture> objManufatures = Caldazo.Psicotropicos.Lib.DataObjects.Manufacture.SelectWhere("name", objRow["manufacture_name"].ToString(), 0, 1);
                        Caldazo.Psicotropicos.Lib.DataObjects.Manufacture objManufacture = null;
                        if (objManufatures.Count == 1)
                        {
                            objManufacture = objManufatures[0];
                        }
                        else
                        {
                            objManufacture = new Caldazo.Psicotropicos.Lib.DataObjects.Manufacture();
                            objManufacture.Name = objRow["manufacture_name"].ToString();
                            objManufacture.Insert();
                        }
                        // Matches on register_ms, escaping quotes as in the chemistry run.
                        DataRow[] arrRows = objLocalDS.Tables[0].Select("register_ms = '" + objRow["register_ms"].ToString().Replace("'", "''") + "'");
                        if (arrRows.Length == 0)
                        {
                            Caldazo.Psicotropicos.Lib.DataObjects.Product objProduct = new Caldazo.Psicotropicos.Lib.DataObjects.Product();
                            objProduct.ManufactureId = objManufacture.Id;
                            objProduct.Name = objRow["name"].ToString();
                            objProduct.ProductType = 0L;
                            // A classe que a correção do início (Product.CorrectNullProductClasses) daria.
                            objProduct.ProductClass = 0;
                            objProduct.RegisterMS = objRow["register_ms"].ToString();
                            objProduct.Insert();
                        }
                        else
                        {
                            objLocalDS.Tables[0].Rows.Remove(arrRows[0]);
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                    if (this.mobjUpdateInfoForm.Cancel)
                    {
                        this.mobjUpdateInfoForm.SetMessage("A atualização foi finalizada prematuramente");
                        this.mobjUpdateInfoForm.DisposeTimer(TimeSpan.FromSeconds((double)5));
                        this.mobjUpdateInfoForm = null;
                        mblnIsRunning = false;
                        return;
                    }
                    objUpdateDS = objUpdateMaster.GetMedicineList(lngCount, 10, 0);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                this.mobjUpdateInfoForm.SetMessage("Ocorreu um erro na atualização");
                blnError = true;
            }
            if (!blnError)
            {
                this.mobjUpdateInfoForm.SetMessage("A atualização foi feita com sucesso");
            }
            this.mobjUpdateInfoForm.DisposeTimer(TimeSpan.FromSeconds((double)5));
            this.mobjUpdateInfoForm = null;
            mblnIsRunning = false; 
        } 
        #endregion
    }
}
