/*
 * Equality comparer that treats two medicines as equal when IsSimilarSimple says so. Hash codes
 * come from each object's own GetHashCode.
 */
using System.Collections.Generic;
using Caldazo.Sngpc.App.Anvisa;

namespace Caldazo.Sngpc.App.Anvisa
{
    public partial class WebAnvisa
    {
        internal class SimpleMedicineInfoComparer : IEqualityComparer<MedicineInfo>
        {
            public bool Equals(MedicineInfo x, MedicineInfo y)
            {
                return x.IsSimilarSimple(y);
            }

            public int GetHashCode(MedicineInfo obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
