using Caldazo.Psicotropicos.Lib.Utils;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Movimentation : PsicoDataObject
    {
        public Movimentation() : base("MOVIMENTATION")
        {
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                return new[] {"id"};
            }
        }
        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new[] {"id"};
            }
        }
        public override DataObject CreateNew()
        {
            return new Movimentation();
        }

        /// <summary>
        /// Permite atualizar o inventário anterior com base na data passada.
        /// Esta rotina deve ser utilizada após o lançamento de um inventário para fazer com que
        /// todas as movimentações passem a contar a partir daquela data. Pois, os usuários podem
        /// lançar o inventário em qualquer data passada, mas as movimentações anteriores são
        /// tomadas com base no primeiro inventário lançado, isso para manter uma coerência dos
        /// dados.
        /// </summary>
        public static void FixPreviousMovimentation()
        {
            var d = Inventory.SelectDateFromFirstInventory();
            DataInventoryUtils.UpdatePreviousInventory(d);
        }
    }
}
