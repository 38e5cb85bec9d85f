/*
 * Describes one conflict attached to a ChemistryInfo. It carries a key, a description, the
 * suggested CNPJs and an EditFields value naming which field, length or supplier CNPJ, is
 * concerned. Apart from ChemInfo, every member is a plain settable property.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    using System;

    public class ConflictInfo
    {
        private string description;
        private string key;
        private ConflictFields editFields;
        private string[] suggestedCnpjs;
        private ChemistryInfo chemInfo;

        /// <summary>
        /// The chemistry entry is required and cannot be replaced later. Passing null throws
        /// ArgumentNullException, so ChemInfo is never null.
        /// </summary>
        public ConflictInfo(ChemistryInfo chemInfo)
        {
            if (chemInfo == null)
                throw new ArgumentNullException("chemInfo");
            this.chemInfo = chemInfo;
        }

        public ChemistryInfo ChemInfo
        {
            get
            {
                return this.chemInfo;
            }
        }

        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        public ConflictFields EditFields
        {
            get
            {
                return this.editFields;
            }
            set
            {
                this.editFields = value;
            }
        }

        /// <summary>
        /// The array is stored and returned as given, without copying, and it stays null until it
        /// is set.
        /// </summary>
        public string[] SuggestedCnpjs
        {
            get
            {
                return this.suggestedCnpjs;
            }
            set
            {
                this.suggestedCnpjs = value;
            }
        }

        public enum ConflictFields
        {
            Length = 1,
            SupplierCnpj = 2
        }
    }
}
