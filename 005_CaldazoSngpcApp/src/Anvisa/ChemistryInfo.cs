/*
 * Mutable, serializable record for a chemistry product: CNPJ, name, DCB, manufacture group,
 * numeric length with its measure unit, sequence, product class and a list of suppliers.
 * ParseLength fills both Length and MeasureType from a single text value. Clone produces a copy
 * whose supplier list can be changed without touching the original's list.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    using System;

    [Serializable]
    public class ChemistryInfo : ICloneable
    {
        private int _mintProductClass;
        private string mstrCnpj;
        private string mstrDcb;
        private string mstrManGroup;
        private decimal mdblLen;
        private System.Collections.Generic.List<SupplierInfo> mobjSuppliers;
        private ChemistryMeasureType mobjMeasureType;
        private long mlngSequence;
        private string mstrName;

        public ChemistryInfo()
        {
            // The supplier list is created here and the Suppliers property has no setter, so
            // callers always add to or remove from this same instance.
            mobjSuppliers = new System.Collections.Generic.List<SupplierInfo>();
        }

        public System.Collections.Generic.List<SupplierInfo> Suppliers
        {
            get { return mobjSuppliers; }
        }

        public string Cnpj
        {
            get { return mstrCnpj; }
            set { mstrCnpj = value; }
        }

        public string Name
        {
            get { return mstrName; }
            set { mstrName = value; }
        }

        public string Dcb
        {
            get { return mstrDcb; }
            set { mstrDcb = value; }
        }

        public string ManufactureGroup
        {
            get { return mstrManGroup; }
            set { mstrManGroup = value; }
        }

        public decimal Length
        {
            get { return mdblLen; }
            set { mdblLen = value; }
        }

        public ChemistryMeasureType MeasureType
        {
            get { return mobjMeasureType; }
            set { mobjMeasureType = value; }
        }

        public long Sequence
        {
            get { return mlngSequence; }
            set { mlngSequence = value; }
        }

        public int ProductClass
        {
            get { return _mintProductClass; }
            set { _mintProductClass = value; }
        }

        /// <summary>
        /// The unit comes from the trimmed, upper-cased suffix. "ML" gives Mililitro, otherwise a
        /// final "G" gives Grama, and anything else gives Unidade. A null input throws at Trim.
        /// </summary>
        public void ParseLength(string input)
        {
            if (input.Trim().ToUpper().EndsWith("ML"))
                this.MeasureType = ChemistryMeasureType.Mililitro;
            else if (input.Trim().ToUpper().EndsWith("G"))
                this.MeasureType = ChemistryMeasureType.Grama;
            else
                this.MeasureType = ChemistryMeasureType.Unidade;

            // Only digits and punctuation are kept, so "2,5 ml" becomes "2,5". Convert.ToDecimal
            // then parses that with the current culture. If no digits remain, the empty string
            // causes a FormatException.
            System.Text.StringBuilder len = new System.Text.StringBuilder();
            foreach (char c in input)
            {
                if (Char.IsNumber(c) || Char.IsPunctuation(c))
                    len.Append(c);
            }

            this.Length = Convert.ToDecimal(len.ToString());
        }

        #region ICloneable Members

        public object Clone()
        {
            ChemistryInfo newObj = new ChemistryInfo();
            newObj.mstrCnpj = this.mstrCnpj;
            newObj.mstrName = this.mstrName;
            newObj.mstrDcb = this.mstrDcb;
            newObj.mstrManGroup = this.mstrManGroup;
            newObj.mdblLen = this.mdblLen;
            newObj.mobjMeasureType = this.mobjMeasureType;
            // The list itself is new, but it holds the same SupplierInfo references. Editing a
            // supplier object is therefore visible through both copies.
            newObj.mobjSuppliers = new System.Collections.Generic.List<SupplierInfo>(mobjSuppliers);
            return newObj;
        }

        #endregion
    }
}
