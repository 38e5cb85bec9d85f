/*
 * Returns a decimal count for a group id at a date.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine
{
    public interface IStockModel
    {
        Decimal GetCount(Int64 manGroupId, DateTime date);
    }
}
