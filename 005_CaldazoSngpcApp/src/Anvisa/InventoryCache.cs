/*
 * Keeps a local cache of manufacture groups in step with the Anvisa inventory and exposes it as
 * medicine and chemistry lists. Synchronize starts from cached groups that have expired or were
 * validated against a different movimentation date. It keeps only those with non-input movements
 * in the requested interval, adds a batch of groups never synchronized, and asks the web service
 * for their current lengths. Answers are matched back by a lowercase-number@register key, using
 * the registry for medicines and the DCB for chemistry. Import runs this under a static lock and
 * then reads the cache back into info arrays.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    using System;
    using System.Collections.Generic;
    using Caldazo.Psicotropicos.Lib.DataObjects;

    public partial class InventoryCache
    {
        public const int DAYS_TO_EXPIRE_AFTER_VERIFICATION_DATE = 5;
        /// <summary>
        /// Days added to the current time for a group's ExpirationDate after the service returns
        /// its length; once that time passes, GetManGroupsToSynchronize picks the group again.
        /// </summary>
        public const int DAYS_TO_EXPIRE_AFTER_MOVIMENTATION_DATE = 3;
        /// <summary>
        /// Upper bound passed to SelectItemsNotSynchronized, so one Synchronize adds at most this
        /// many never-synchronized groups to its work list.
        /// </summary>
        public const int LENGTH_TO_SYNCHRONIZE_THE_MOST = 100;
        private readonly WebAnvisa _mobjWebAnvisa;
        
        public InventoryCache(WebAnvisa webAnvisa)
        {
            // Every synchronization logs in and queries through this service, so a null one is
            // refused at construction.
            if ((webAnvisa == null))
            {
                throw new ArgumentNullException("webAnvisa");
            }

            this._mobjWebAnvisa = webAnvisa;
        }

        /// <summary>
        /// Appends to the caller's list rather than replacing it, adding cached groups whose
        /// ExpirationDate has passed or whose LastValidationDate differs from the service's last
        /// valid movimentation date.
        /// </summary>
        private void GetManGroupsToSynchronize(List<ManufactureGroup> manGroupList)
        {
            this._mobjWebAnvisa.DoLogin(Singleton.CurrentDrugstore.Instance.Email, Singleton.CurrentDrugstore.Instance.Password, Singleton.CurrentDrugstore.Instance.Cnpj, true, true);
            DateTime lastValidMovimentationDate = this._mobjWebAnvisa.GetLastValidMovimentationDate();
            List<ManufactureGroup> cachedManGroupList = ManufactureGroup.SelectAll();
            foreach (ManufactureGroup cacheManGroup in cachedManGroupList)
            {
                // Any mismatch counts, not only an older date, so a group whose expiration is
                // still days away is picked if it was validated against another date.
                if ((cacheManGroup.ExpirationDate <= DateTime.Now || cacheManGroup.LastValidationDate != lastValidMovimentationDate))
                {
                    manGroupList.Add(cacheManGroup);

                }
            }
        }

        /// <summary>
        /// Sorts the groups by product kind into four deduplicated lists: manufacture-group numbers
        /// and NumbersOnly registries for medicines, and numbers and NumbersOnly DCB codes for
        /// chemistry. It then hands them to ImportInventoryForValidation, which fills the three
        /// outputs. Products that are neither kind go into no list.
        /// </summary>
        private void ImportRelevantInventoryData(List<ManufactureGroup> manGroupList, out ChemistryInfo[] chemistryInfo, out MedicineInfo[] medicineInfo, out DateTime inventoryDate)
        {
            List<string> chemManGroupList = new List<string>();
            List<string> regMsList = new List<string>();
            List<string> medManGroupList = new List<string>();
            List<string> dcbList = new List<string>();
            foreach (ManufactureGroup manGroup in manGroupList)
            {
                Product objProduct = new Product(manGroup.ProductId, null);
                string manGroupNumber = manGroup.Number.Trim();
                if (objProduct.IsMedicine)
                {
                    string regMs = StringExtensions.NumbersOnly(objProduct.RegisterMS);
                    if (!regMsList.Contains(regMs))
                    {
                        regMsList.Add(regMs);
                    }

                    if (!medManGroupList.Contains(manGroupNumber))
                    {
                        medManGroupList.Add(manGroupNumber);
                    }
                }
                else if (objProduct.IsChemistry)
                {
                    string dcb = StringExtensions.NumbersOnly(objProduct.CodeDCB);
                    if (!dcbList.Contains(dcb))
                    {
                        dcbList.Add(dcb);
                    }

                    if (!chemManGroupList.Contains(manGroupNumber))
                    {
                        chemManGroupList.Add(manGroupNumber);
                    }
                }
            }

            this.ImportInventoryForValidation(medManGroupList, chemManGroupList, regMsList, dcbList, out inventoryDate, out chemistryInfo, out medicineInfo);
        }

        /// <summary>
        /// Collects the distinct manufacture group ids moved between the two dates in the medicine
        /// and chemistry views. OperationType 1 goes to the input list and every other value to the
        /// others list, so an id with both kinds of movement lands in both. Despite the local
        /// names, these lists hold ManufactureGroupId values.
        /// </summary>
        private void GetManGroupIdsFromInterval(out List<long> inputManGroupList, out List<long> othersManGroupList, DateTime startDate, DateTime endDate)
        {
            List<long> otherProductIdList = new List<long>();
            List<long> inputProductIdList = new List<long>();
            List<ViewMedicine> medViewList = ViewMedicine.SelectByInterval(startDate, endDate);
            List<ViewChemistry> chemViewList = ViewChemistry.SelectByInterval(startDate, endDate);
            foreach (ViewMedicine medView in medViewList)
            {
                if ((medView.OperationType == 1))
                {
                    if (!inputProductIdList.Contains(medView.ManufactureGroupId))
                    {
                        inputProductIdList.Add(medView.ManufactureGroupId);
                    }
                }
                else
                {
                    if (!otherProductIdList.Contains(medView.ManufactureGroupId))
                    {
                        otherProductIdList.Add(medView.ManufactureGroupId);
                    }
                }
            }

            foreach (ViewChemistry chemView in chemViewList)
            {
                if ((chemView.OperationType == 1))
                {
                    if (!inputProductIdList.Contains(chemView.ManufactureGroupID))
                    {
                        inputProductIdList.Add(chemView.ManufactureGroupID);
                    }
                }
                else
                {
                    if (!otherProductIdList.Contains(chemView.ManufactureGroupID))
                    {
                        otherProductIdList.Add(chemView.ManufactureGroupID);
                    }
                }
            }

            inputManGroupList = inputProductIdList;
            othersManGroupList = otherProductIdList;
        }

        /// <summary>
        /// Only a returned item whose key matches a local group changes anything. Items for unknown
        /// groups are ignored, and groups missing from the answer keep their old dates and stay
        /// stale.
        /// </summary>
        private void UpdateLocalInventory(DateTime inventoryDate, MedicineInfo[] medicines, ChemistryInfo[] chemistries, Dictionary<string, ManufactureGroup> medManGroupMap, Dictionary<string, List<ManufactureGroup>> chemManGroupMap)
        {
            foreach (MedicineInfo medicine in medicines)
            {
                // Example: number ' AB12 ' with registry R gives 'ab12@' followed by CleanDots(R),
                // the same text Synchronize built from the local group and its product.
                string manGroupKey = string.Format("{0}@{1}", medicine.ManufactureGroup.ToLower().Trim(), WebAnvisa.CleanDots(medicine.RegisterMs));
                if (medManGroupMap.ContainsKey(manGroupKey))
                {
                    ManufactureGroup medManGroup = medManGroupMap[manGroupKey];
                    medManGroup.ProductLengthAnvisa = medicine.Length;
                    medManGroup.ExpirationDate = DateTime.Now.AddDays(DAYS_TO_EXPIRE_AFTER_MOVIMENTATION_DATE);
                    medManGroup.LastValidationDate = inventoryDate;
                    this.UpdateCacheManGroup(medManGroup);
                }
            }

            foreach (ChemistryInfo chemistry in chemistries)
            {
                string manGroupKey = string.Format("{0}@{1}", chemistry.ManufactureGroup.ToLower().Trim(), WebAnvisa.CleanDots(chemistry.Dcb));
                if (chemManGroupMap.ContainsKey(manGroupKey))
                {
                    // A chemistry key can cover several cached groups with the same number and
                    // DCB, and each receives the same length and dates.
                    foreach (ManufactureGroup chemManGroup in chemManGroupMap[manGroupKey])
                    {
                        chemManGroup.ProductLengthAnvisa = chemistry.Length;
                        chemManGroup.ExpirationDate = DateTime.Now.AddDays(DAYS_TO_EXPIRE_AFTER_MOVIMENTATION_DATE);
                        chemManGroup.LastValidationDate = inventoryDate;
                        this.UpdateCacheManGroup(chemManGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Invoke runs the save on the main form's thread and waits for it, passing the group as
        /// sender. With no main form nothing is saved, although the group was already changed in
        /// memory.
        /// </summary>
        private void UpdateCacheManGroup(ManufactureGroup objMedManGroup)
        {
            if ((FrmMain.MainForm != null))
            {
                FrmMain.MainForm.Invoke(new EventHandler((sender, e) =>
                {
                    ManufactureGroup.SaveCache(((ManufactureGroup)(sender)));
                }), objMedManGroup, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds the work list from stale groups, narrows it to those with non-input movements in
        /// the interval, and tops it up with unsynchronized groups. It then keys the groups,
        /// queries the service, applies the answer and returns the service's inventory date.
        /// </summary>
        public DateTime Synchronize(DateTime movimentationStartDate, DateTime movimentationEndDate)
        {
            List<ManufactureGroup> manGroupList = new List<ManufactureGroup>();
            this.GetManGroupsToSynchronize(manGroupList);
            List<long> inputProductIdList;
            List<long> othersProductIdList;
            this.GetManGroupIdsFromInterval(out inputProductIdList, out othersProductIdList, movimentationStartDate, movimentationEndDate);
            List<ManufactureGroup> removeManGroupList = new List<ManufactureGroup>();
            // Removals are gathered first and applied in a second loop, because a List cannot be
            // changed while foreach enumerates it.
            foreach (ManufactureGroup manGroup in manGroupList)
            {
                if (!othersProductIdList.Contains(manGroup.Id))
                {
                    removeManGroupList.Add(manGroup);
                }
            }

            foreach (ManufactureGroup manGroup in removeManGroupList)
            {
                manGroupList.Remove(manGroup);
            }

            foreach (ManufactureGroup manGroup in ManufactureGroup.SelectItemsNotSynchronized(LENGTH_TO_SYNCHRONIZE_THE_MOST))
            {
                // Keeps a group that is both stale and unsynchronized from being queried and
                // updated twice; the check uses ManufactureGroup's equality.
                if (!manGroupList.Contains(manGroup))
                {
                    manGroupList.Add(manGroup);
                }
            }

            Dictionary<string, ManufactureGroup> medManGroupMap = new Dictionary<string, ManufactureGroup>();
            Dictionary<string, List<ManufactureGroup>> chemManGroupMap = new Dictionary<string, List<ManufactureGroup>>();
            foreach (ManufactureGroup manGroup in manGroupList)
            {
                Product objProduct = new Product(manGroup.ProductId, null);
                if (objProduct.IsMedicine)
                {
                    string manGroupKey = string.Format("{0}@{1}", manGroup.Number.ToLower().Trim(), WebAnvisa.CleanDots(objProduct.RegisterMS));
                    // One group per medicine key: a later group with the same number and registry
                    // replaces the earlier one in the map.
                    medManGroupMap[manGroupKey] = manGroup;
                }
                else if (objProduct.IsChemistry)
                {
                    string manGroupKey = string.Format("{0}@{1}", manGroup.Number.ToLower().Trim(), WebAnvisa.CleanDots(objProduct.CodeDCB));
                    if (!chemManGroupMap.ContainsKey(manGroupKey))
                    {
                        chemManGroupMap[manGroupKey] = new List<ManufactureGroup>();
                    }

                    chemManGroupMap[manGroupKey].Add(manGroup);
                }
            }

            ChemistryInfo[] chemistryInfo;
            MedicineInfo[] medicineInfo;
            DateTime inventoryDate;
            this.ImportRelevantInventoryData(manGroupList, out chemistryInfo, out medicineInfo, out inventoryDate);
            this.UpdateLocalInventory(inventoryDate, medicineInfo, chemistryInfo, medManGroupMap, chemManGroupMap);
            return inventoryDate;
        }

        /// <summary>
        /// Synchronizes first, then converts every cached group, not only the refreshed ones, into
        /// MedicineInfo or ChemistryInfo. Groups whose product is neither kind are skipped.
        /// </summary>
        public void Import(out DateTime inventoryDate, out MedicineInfo[] medicines, out ChemistryInfo[] chemistries, DateTime startDate, DateTime endDate)
        {
            // The lock object is static, so Import calls from any InventoryCache instance run one
            // at a time.
            lock(gobjSyncObject)
            {
                inventoryDate = this.Synchronize(startDate, endDate);
                List<MedicineInfo> medicineInfos = new List<MedicineInfo>();
                List<ChemistryInfo> chemistryInfos = new List<ChemistryInfo>();
                foreach (ManufactureGroup manGroup in ManufactureGroup.SelectAll())
                {
                    Product objProduct = new Product(manGroup.ProductId, null);
                    if (objProduct.IsMedicine)
                    {
                        // Length is the cached ProductLengthAnvisa passed through Convert.ToInt32,
                        // so it reflects the last successful synchronization of that group.
                        MedicineInfo medicineInfo = new MedicineInfo { Length = Convert.ToInt32(manGroup.ProductLengthAnvisa), ManufactureGroup = manGroup.Number.Trim(), Name = objProduct.Name, RegisterMs = WebAnvisa.CleanDots(objProduct.RegisterMS) };
                        medicineInfos.Add(medicineInfo);
                    }
                    else if (objProduct.IsChemistry)
                    {
                        ManufactureGroupChemistry manGroupChem = new ManufactureGroupChemistry(manGroup.Id);
                        // Chemistry entries reread the group as ManufactureGroupChemistry for its
                        // length and measure type. The DCB is copied without CleanDots, unlike the
                        // medicine registry above.
                        ChemistryInfo chemistryInfo = new ChemistryInfo { Length = manGroupChem.ProductLengthAnvisa, ManufactureGroup = manGroupChem.Number.Trim(), Name = objProduct.Name, Dcb = objProduct.CodeDCB, MeasureType = ((ChemistryMeasureType)(manGroupChem.MeasureType)) };
                        chemistryInfos.Add(chemistryInfo);
                    }
                }

                medicines = medicineInfos.ToArray();
                chemistries = chemistryInfos.ToArray();
            }
        }

        static private readonly object gobjSyncObject = new object();
    }
}
