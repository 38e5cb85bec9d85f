/*
 * Holds one shared numeric list identifier as a public constant; the constructor does nothing.
 */
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class Constants
    {
        public const int ANTIBIOTIC_LIST_ID = 585;

        public Constants()
        {
        }
    }
}
