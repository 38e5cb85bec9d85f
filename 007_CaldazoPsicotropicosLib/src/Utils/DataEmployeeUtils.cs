/*
 * Returns the first row that ViewEmployeeDrugstore.SelectAll yields, or the type's default when it
 * yields none.
 */
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Utils
{
    public class DataEmployeeUtils
    {
        public static ViewEmployeeDrugstore GetAnyEmployee()
        {
            return ViewEmployeeDrugstore.SelectAll().FirstOrDefault();
        }
    }
}
