/*
 * Serializable holder pairing a supplier's name with its Cnpj; the constructor sets both, and the
 * properties can replace them later.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    using System;
    
    [Serializable]
    public class SupplierInfo
    {
        private string mstrName;
        private string mstrCnpj;
        
        public string Name
        {
            get
            {
                return this.mstrName;
            }
            set
            {
                this.mstrName = value;
            }
        }
        
        public string Cnpj
        {
            get
            {
                return this.mstrCnpj;
            }
            set
            {
                this.mstrCnpj = value;
            }
        }
        
        /// <summary>
        /// Stores the values as given, null or empty included.
        /// </summary>
        public SupplierInfo(string name, string cnpj)
        {
            this.mstrName = name;
            this.mstrCnpj = cnpj;
        }
    }
}
