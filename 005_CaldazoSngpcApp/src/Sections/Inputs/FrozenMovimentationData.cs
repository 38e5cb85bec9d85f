/*
 * Holds a frozen-movement flag and three dates that all default to DateTime.MinValue, and derives
 * whether the current and previous blocks share a last date.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Inputs
{
    public class FrozenMovimentationData
    {
        public bool IsFrozenMovimentation = false;
        public bool IsSameMovimentationBlock
        {
            get
            {
                // If neither date has been set, both are MinValue, so this returns true.
                if (this.LastDateMovimentationBlock == this.LastDatePreviousMovimentationBlock)
                {
                    return true;
                }
                return false;
            }
        }
        public DateTime MinMovimentationDate = DateTime.MinValue;
        public DateTime LastDateMovimentationBlock = DateTime.MinValue;
        public DateTime LastDatePreviousMovimentationBlock = DateTime.MinValue;
    }
}
